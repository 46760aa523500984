/*
 * On click, subtracts the stored upgrade cost of the selected car from the stored total player
 * score and saves the result.
 */
using UnityEngine;

public class PurchaseUpgrade : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	void OnClick(){
		

		int overAllScore= PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore);
		// A score of 500 with a cost of 1200 stores -700.
		overAllScore = overAllScore - PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.selectedCarUpgradeCost);
		
		PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore,overAllScore);


	}
	
}

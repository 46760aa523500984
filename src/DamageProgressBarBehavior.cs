/*
 * Each frame, once a showroom selector exists, fills this progress bar with the selected car
 * original's damage as a fraction of maxDamageValue.
 */
using UnityEngine;


public class DamageProgressBarBehavior : MonoBehaviour 
{	
    public float maxDamageValue;

	void Update () 
	{
        if (ShowroomSelector.instance != null)
        {
            float progressValue = ShowroomSelector.instance.GetSelectedPlayer.GetComponent<CarStats>().damage;
            // A damage of 30 with maxDamageValue 60 fills the bar to 0.5.
            GetComponent<UIProgressBar>().value = progressValue / maxDamageValue;
        }

	}
	
}

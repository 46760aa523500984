/*
 * Each frame, once a showroom selector exists, fills this progress bar with the selected car
 * original's speed divided by maxSpeedValue.
 */
using UnityEngine;

public class ProgressBarBehavior : MonoBehaviour {
    public float maxSpeedValue;
    // Update is called once per frame
	void Update () {
        if (ShowroomSelector.instance != null)
        {
            float progressValue = ShowroomSelector.instance.GetSelectedPlayer.GetComponent<CarStats>().speed;
            // A speed of 150 against maxSpeedValue 200 fills the bar to 0.75.
            GetComponent<UIProgressBar>().value = progressValue/maxSpeedValue;
        }
	}
	
}

/*
 * Each frame, once a showroom selector exists, writes the selected car original's speed followed
 * by " km/h" into this label.
 */
using UnityEngine;

public class CarSpeedLabelBehavior : MonoBehaviour {

    void Update()
    {
        if (ShowroomSelector.instance != null)
        {
            float labelValue = ShowroomSelector.instance.GetSelectedPlayer.GetComponent<CarStats>().speed;
            GetComponent<UILabel>().text = labelValue.ToString() + " km/h";
        }
    }
}

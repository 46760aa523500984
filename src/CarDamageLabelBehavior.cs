/*
 * Each frame, once a showroom selector exists, shows the damage stat of the selected car's
 * original on this object's label.
 */
using UnityEngine;

public class CarDamageLabelBehavior : MonoBehaviour {

    void Update()
    {
        if (ShowroomSelector.instance != null)
        {
            float labelValue = ShowroomSelector.instance.GetSelectedPlayer.GetComponent<CarStats>().damage;
            GetComponent<UILabel>().text = labelValue.ToString();
        }
    }
}

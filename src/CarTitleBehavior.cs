/*
 * Holds references to name and pro title objects; Update does nothing.
 */
using UnityEngine;

public class CarTitleBehavior : MonoBehaviour {
    
    public GameObject nameTitle;
    public GameObject proTitle;

	void Update () {
                       
	}
}

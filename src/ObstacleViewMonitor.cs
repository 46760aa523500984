using UnityEngine;

/// <summary>
/// No behaviour yet; it can serve as a marker component.
/// </summary>
public class ObstacleViewMonitor : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

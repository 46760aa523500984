using UnityEngine;

public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Per-level setup entries: level info with player and target spawn points.
    /// </summary>
    public LevelPrefs[] levels;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

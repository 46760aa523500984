/*
 * On click, moves the showroom selection forward, or backward when previous is set.
 */
using UnityEngine;

public class SelectShowObject : MonoBehaviour {

    public bool previous;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnClick()
    {
        ShowroomSelector.instance.FocusNext(!previous);

    }

}

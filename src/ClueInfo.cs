/*
 * Stores a description string on a GameObject for other code to read; its Start and Update are
 * empty.
 */
using UnityEngine;

public class ClueInfo : MonoBehaviour 
{
    public string description;


	void Start ()
    {
	
	}
	
	void Update () 
    {
	
	}
}

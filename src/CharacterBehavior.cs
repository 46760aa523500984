/*
 * A component whose Start and Update hooks are empty, so adding it changes nothing at runtime.
 */
using UnityEngine;

public class CharacterBehavior : MonoBehaviour {

	void Start () 
	{
	 
	}
	
	void Update () 
	{
	 
	}
}

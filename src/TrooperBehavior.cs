/*
 * Sets the Animator's Aim bool once at Start when aim is on, and its Idle bool otherwise; Update
 * is empty.
 */
using UnityEngine;

public class TrooperBehavior : MonoBehaviour 
{
    public bool aim;
    private Animator _animator;

	void Start ()
    {
        _animator = GetComponent<Animator>();	

        if (aim) 
        {
            _animator.SetBool("Aim", true);
        }
        else 
        {
            _animator.SetBool("Idle", true);
        }
	}
	
	void Update () 
    {
	
	}
}

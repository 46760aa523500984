/*
 * Copies the speed field into the Animator's Speed parameter every frame, so a SetSpeed call shows
 * on the next Update.
 */
using UnityEngine;

public class DriverBehavior : MonoBehaviour {

    public float speed;
    private Animator _animator;
    

    void Start()
    {
        _animator = GetComponent<Animator>();
    }

    void Update()
    {
        _animator.SetFloat("Speed", speed);
    }

    public void SetSpeed(float value) 
    {
        speed = value;
    }
}

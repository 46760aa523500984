/*
 * Each physics step copies the raw steering axis into VirtualInput and sets vertical to throttle
 * minus brake, so holding both gives 0. Fire1 and Jump presses set the Right and Left buttons.
 */
using UnityEngine;

public class KeyboardController: MonoBehaviour
{
    public string throttleAxis = "Throttle";
	public string brakeAxis = "Brake";
	public string steerAxis = "Horizontal";


	void FixedUpdate()
	{
        float throttle = Input.GetAxisRaw(throttleAxis);
        float brake = Input.GetAxisRaw(brakeAxis);
        float steer = Input.GetAxisRaw(steerAxis);

        float vertical = throttle - brake;

        VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, steer);
        VirtualInput.SetAxis(VirtualInput.Axis.Vertical, vertical);

        VirtualInput.SetButton(VirtualInput.Button.Right, Input.GetButtonDown("Fire1"));
        VirtualInput.SetButton(VirtualInput.Button.Left, Input.GetButtonDown("Jump"));
    
        
       
	}
}

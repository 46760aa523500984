/*
 * Each physics step writes the keyboard axes into VirtualInput, with vertical as throttle minus
 * brake, then lets the on-screen NGUI buttons override them. SwitchSiren and SwitchView flip their
 * button's held state on each call.
 */
using UnityEngine;

public class VirtualController : MonoBehaviour {

    public NGUIPressListener gasButton;
    public NGUIPressListener breakButton;
    public NGUIPressListener steerLeftButton;
    public NGUIPressListener steerRightButton;

    public string throttleAxis = "Throttle";
    public string brakeAxis = "Brake";
    public string steerAxis = "Horizontal";

	
	void Start () 
	{
	}

	void FixedUpdate()
	{
        float throttle = Input.GetAxisRaw(throttleAxis);
        float brake = Input.GetAxisRaw(brakeAxis);
        float steer = Input.GetAxisRaw(steerAxis);

        float vertical = throttle - brake;

        VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, steer);
        VirtualInput.SetAxis(VirtualInput.Axis.Vertical, vertical);
        
        // Runs after the keyboard values are written, so a held button replaces them and a
        // released one leaves them unchanged.
        UpdateVerticalAxis(gasButton.pressed, breakButton.pressed);
        UpdateHorizontalAxis(steerRightButton.pressed, steerLeftButton.pressed);
	}

	private void UpdateVerticalAxis(bool positive, bool negative)
	{
		var vertical = VirtualInput.GetAxis(VirtualInput.Axis.Vertical);
		if (positive)
		{
			vertical = 1;
		}
		// Checked last, so holding both buttons yields -1: brake wins over gas, and left wins over
		// right.
		if (negative)
		{
			vertical = -1;
		}
        
		VirtualInput.SetAxis(VirtualInput.Axis.Vertical, vertical);
	}

	private void UpdateHorizontalAxis(bool positive, bool negative)
	{
		var horizontal = VirtualInput.GetAxis(VirtualInput.Axis.Horizontal);
		if (positive)
		{
			horizontal = 1;
		}
		if (negative)
		{
			horizontal = -1;
		}
		VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, horizontal);
	}

	public void SwitchSiren()
	{
		VirtualInput.SetButton(VirtualInput.Button.Siren, !VirtualInput.GetButton(VirtualInput.Button.Siren));
	}

    public void SwitchView()
    {
        VirtualInput.SetButton(VirtualInput.Button.FirstPersonView, !VirtualInput.GetButton(VirtualInput.Button.FirstPersonView));
    }
}


/// <summary>
/// Tells a MovementButton whether a press writes +1 or -1.
/// </summary>
public enum DirectionSign
{
	Positive,
	Negative
}

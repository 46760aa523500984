/*
 * Drives one VirtualInput axis from an NGUI press: pressing writes +1 or -1 according to sign, and
 * releasing hands the axis back to the Unity input axis named after the same enum value.
 */
using UnityEngine;

public class MovementButton : MonoBehaviour {

	public VirtualInput.Axis movementAxis;
	public DirectionSign sign;

	private void OnPress(bool isPressed)
	{
		if (isPressed)
		{
			switch (sign)
			{
				case DirectionSign.Positive:
					VirtualInput.SetAxis(movementAxis, 1);
					break;
				case DirectionSign.Negative:
					VirtualInput.SetAxis(movementAxis, -1);
					break;
			}
		}
		else
		{
			VirtualInput.SetAxis(movementAxis, Input.GetAxis(movementAxis.ToString()));
		}
	}
}

/// <summary>
/// Fourteen camera modes numbered 0 to 13, with FreeLook as 0; reordering members changes every
/// later value.
/// </summary>
public enum GoatCameraMode
{
	FreeLook,
	ThirdPersonClose,
	ThirdPersonCloseRight,
	ThirdPersonCloseLeft,
	ThirdPersonMedium,
	ThirdPersonFar,
	ThirdPersonVeryFar,
	TopDown,
	TopDownClose,
	TopDownTowage,
	FrontViewClose,
	FrontViewMedium,
	FrontViewFar,
	ClueClose
}

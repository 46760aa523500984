using UnityEngine;

/// <summary>
/// Keeps whether its NGUI widget is held pressed.
/// </summary>
public class NGUIPressListener : MonoBehaviour
{
    public bool pressed;

    public void OnPress(bool isPressed)
    {
        pressed = isPressed;
    }
}

using UnityEngine;

/// <summary>
/// Turns NGUI button press colors into virtual steering and tilt axes.
/// </summary>
public class JoystickAndButtonController : MonoBehaviour
{
    public UIButton leftButton;
    public UIButton rightButton;

    /*---For tilting horizontal, vertical-----*/
    public UIButton forwardButton;
    public UIButton backwardButton;
    /*---(End of) For tilting horizontal, vertical-----*/

    void FixedUpdate()
    {
        float rightActivated = 0.0f;
        float leftActivated = 0.0f;

        /*---For tilting horizontal, vertical-----*/
        float forwardActivated = 0.0f;
        float backwardActivated = 0.0f;
        /*---(End of) For tilting horizontal, vertical-----*/
        if (rightButton != null && rightButton.GetComponent<UITexture>().color == rightButton.pressed)
        {
            rightActivated = 1.0f;
        }

        if (leftButton != null && leftButton.GetComponent<UITexture>().color == leftButton.pressed)
        {
            leftActivated = 1.0f;
        }

        /*---For tilting horizontal, vertical-----*/
        if (forwardButton != null && forwardButton.GetComponent<UITexture>().color == forwardButton.pressed)
        {
            forwardActivated = 1.0f;
        }

        if (backwardButton != null && backwardButton.GetComponent<UITexture>().color == backwardButton.pressed)
        {
            backwardActivated = 1.0f;
        }
        /*---(End of) For tilting horizontal, vertical-----*/

        if (leftButton != null && rightButton != null)
        {
            // Both held gives 0; right alone gives +1, left alone -1.
            VirtualInput.SetAxis(VirtualInput.Axis.Horizontal, rightActivated - leftActivated);
        }

        /*---For tilting horizontal, vertical-----*/
        if (forwardButton != null && backwardButton != null)
        {
            // Forward gives -1 and backward +1 here.
            VirtualInput.SetAxis(VirtualInput.Axis.Vertical, backwardActivated - forwardActivated);
        }
        /*---(End of) For tilting horizontal, vertical-----*/
    }
}

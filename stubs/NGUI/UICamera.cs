// Stand-in for NGUI's UICamera (outside library): the UI event camera. Only the id of the touch
// being handled is kept; the host sets it (negative ids are the mouse, as in NGUI).
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static int currentTouchID = -1;
}

/*
 * On-screen joystick. A press starts dragging and records the NGUI touch id; each frame, the touch
 * with that id, or the mouse, is mapped into the back widget's local space, and the thumb follows
 * it within a circle. axis reports that offset divided by the radius, so each component stays
 * between -1 and 1, and a release recentres the thumb and zeroes axis.
 */
using UnityEngine;

public class TouchJoystick : MonoBehaviour 
{
    public UIWidget back;
    public UIWidget thumb;
	public Vector2 axis { get; private set; }

	private Vector2 centerPoint;
	private Vector2 size;
	private bool thumbDrag;
	private float radius;
	private int touchID;

	void Start ()
	{
		axis = new Vector2();
		size = new Vector2(back.width, back.height);
        // The radius is half the back widget's width; its height is not used.
        radius = size.x / 2.0f;
	}

 
	void Update () 
	{
		if (thumbDrag)
		{
			// A touch id that no current touch has, such as the mouse's negative id, makes it follow
			// the mouse position.
			Vector2 screenPos = Input.mousePosition;
			for (int i = 0; i < Input.touchCount; i++)
				if (Input.GetTouch(i).fingerId == touchID)
					screenPos = Input.GetTouch(i).position;
			var mousePos = GetRelativeMousePosition(screenPos);

			var len = mousePos.magnitude;

			// Points outside the circle are pulled onto its edge: with radius 50, a pointer at
			// (80, 60) has length 100, is scaled by 0.5 to (40, 30), and gives axis (0.8, 0.6).
			if (len > radius)
			{
				mousePos *= radius / len;
			}

			thumb.transform.localPosition = mousePos;

            axis = new Vector2(mousePos.x/radius, mousePos.y/radius);
			DebugHUD.Log("Joystick", "Joystick > axis: "+axis.ToString("F2")+", mouse: "+ mousePos+", touchID: " +touchID);
		}
		
	}

	public void OnThumbPress()
	{
		thumbDrag = true;
		touchID = UICamera.currentTouchID;
	}

    public void OnThumbRelease()
    {
        thumbDrag = false;
        thumb.transform.localPosition = Vector3.zero;
        axis = Vector2.zero;
        DebugHUD.Log("Joystick", "axis: "+ axis.ToString("F2"));
    }

	private Vector3 GetRelativeMousePosition(Vector2 screenPos)
	{
		// Uses the camera that renders this object's layer, so the conversion matches the UI's own
		// coordinates.
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		var worldMousePos = cam.ScreenToWorldPoint(screenPos);
		var localMousePos = back.transform.worldToLocalMatrix.MultiplyPoint3x4(worldMousePos);
		return localMousePos;
	}
}

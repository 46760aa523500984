using UnityEngine;

/// <summary>
/// Sits on the main camera's parent rig. Each LateUpdate it places the rig by mode, as an offset
/// in the target's yaw frame, and looks at the target. FreeLook leaves the rig where it is.
/// </summary>
public class GoatCamera : MonoBehaviour
{
    public Transform target;
    public GoatCameraMode mode;
    public bool smoothCamera;
    public float smoothSpeed = 5;

    void LateUpdate()
    {
        if (!target)
            return;

        if (mode != GoatCameraMode.FreeLook)
        {
            Quaternion yaw = Quaternion.Euler(0, target.eulerAngles.y, 0);
            Vector3 place = target.position + yaw * GetOffset(mode);

            transform.position = smoothCamera
                ? Vector3.Lerp(transform.position, place, smoothSpeed * Time.deltaTime)
                : place;
        }

        transform.LookAt(target);
    }

    /// <summary>
    /// x to the right, y up, z forward of the target.
    /// </summary>
    static Vector3 GetOffset(GoatCameraMode mode)
    {
        switch (mode)
        {
            case GoatCameraMode.ThirdPersonCloseRight: return new Vector3(4, 2, -3);
            case GoatCameraMode.ThirdPersonCloseLeft: return new Vector3(-4, 2, -3);
            case GoatCameraMode.ThirdPersonMedium: return new Vector3(0, 5, -10);
            case GoatCameraMode.ThirdPersonFar: return new Vector3(0, 7, -15);
            case GoatCameraMode.ThirdPersonVeryFar: return new Vector3(0, 10, -22);
            case GoatCameraMode.TopDown: return new Vector3(0, 30, 0);
            case GoatCameraMode.TopDownClose: return new Vector3(0, 15, 0);
            case GoatCameraMode.TopDownTowage: return new Vector3(0, 40, 0);
            case GoatCameraMode.FrontViewClose: return new Vector3(0, 2, 6);
            case GoatCameraMode.FrontViewMedium: return new Vector3(0, 3, 10);
            case GoatCameraMode.FrontViewFar: return new Vector3(0, 5, 15);
            case GoatCameraMode.ClueClose: return new Vector3(0, 2, -3);
            // FreeLook never asks for an offset.
            case GoatCameraMode.ThirdPersonClose:
            default:
                return new Vector3(0, 3, -6);
        }
    }
}

// Stand-in for the NJG MiniMap library's NJGMiniMap (outside library): the mini map view that
// follows a target. Each LateUpdate it stands over the target's x/z at its own height and, when
// rotateWithPlayer is set, turns with the target's yaw.
using UnityEngine;

public class NJGMiniMap : MonoBehaviour
{
    public Transform target;
    public bool rotateWithPlayer;

    void LateUpdate()
    {
        if (target == null)
            return;

        Vector3 targetPosition = target.position;
        transform.position = new Vector3(targetPosition.x, transform.position.y, targetPosition.z);

        if (rotateWithPlayer)
        {
            Vector3 angles = transform.eulerAngles;
            transform.eulerAngles = new Vector3(angles.x, target.eulerAngles.y, angles.z);
        }
    }
}

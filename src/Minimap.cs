/*
 * Makes this object follow its target across the horizontal plane, copying the target's x, z and
 * yaw while keeping its own height, pitch and roll.
 */
using UnityEngine;

public class Minimap : MonoBehaviour {
    public Transform target;

    void Start()
    {

    }

    void LateUpdate()
    {
        // LateUpdate runs after every Update, so this uses the target's pose for the current
        // frame.
        Vector3 targetPos = new Vector3(target.position.x, transform.position.y, target.position.z);
        Quaternion targetRot = Quaternion.Euler(transform.rotation.eulerAngles.x, target.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
        transform.position = targetPos;
        transform.rotation = targetRot;
    }
}

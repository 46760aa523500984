using UnityEngine;

/// <summary>
/// A marker of the investigation and observation screens; stays on its target while it exists.
/// </summary>
public class Marker3D : MonoBehaviour
{
    public Transform targetTransform;

    void LateUpdate()
    {
        if (targetTransform != null)
        {
            transform.position = targetTransform.position;
        }
    }
}

// Stand-in for the A* Pathfinding Project's AstarAI (outside library): while enabled it walks its
// object straight toward targetPosition (no navigation mesh) over x/z, keeping its height, at
// `speed` units per second, facing the way it goes, and stops within endReachedDistance.
using UnityEngine;

public class AstarAI : MonoBehaviour
{
    public Vector3 targetPosition;
    public float speed = 3f;
    public float endReachedDistance = 0.2f;

    void Update()
    {
        Vector3 position = transform.position;
        Vector3 toTarget = new Vector3(targetPosition.x - position.x, 0f, targetPosition.z - position.z);
        float distance = toTarget.magnitude;

        if (distance <= endReachedDistance)
            return;

        Vector3 direction = toTarget / distance;
        float step = Mathf.Min(speed * Time.deltaTime, distance);
        transform.position = position + direction * step;
        transform.rotation = Quaternion.LookRotation(direction);
    }
}

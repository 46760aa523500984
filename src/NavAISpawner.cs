using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// While active, keeps up to maxSpawnAmount traffic objects on a ring around spawnCenter (its own
/// transform when none is set). Those left farther than 1.5 times maxRadius are removed.
/// </summary>
public class NavAISpawner : MonoBehaviour
{
    public Transform prefab;
    public Transform spawnCenter;

    public int maxSpawnAmount = 10;
    public float minRadius = 30;
    public float maxRadius = 80;

    private List<Transform> _spawned = new List<Transform>();

    void Update()
    {
        Vector3 center = spawnCenter != null ? spawnCenter.position : transform.position;

        for (int i = _spawned.Count - 1; i >= 0; i--)
        {
            Transform spawned = _spawned[i];

            if (spawned == null)
            {
                _spawned.RemoveAt(i);
            }
            else if (Vector3.Distance(spawned.position, center) > maxRadius * 1.5f)
            {
                Destroy(spawned.gameObject);
                _spawned.RemoveAt(i);
            }
        }

        if (prefab == null)
            return;

        while (_spawned.Count < maxSpawnAmount)
        {
            _spawned.Add(Spawn(center));
        }
    }

    /// <summary>
    /// An instance at a random point of the ring, at the centre's height, under no parent.
    /// </summary>
    Transform Spawn(Vector3 center)
    {
        float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
        float radius = Random.Range(minRadius, maxRadius);
        Vector3 position = center + new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * radius;

        GameObject spawned = (GameObject)Instantiate(prefab.gameObject, position, Quaternion.identity);
        return spawned.transform;
    }

    public void DespawnAll()
    {
        foreach (Transform spawned in _spawned)
        {
            if (spawned != null)
            {
                Destroy(spawned.gameObject);
            }
        }

        _spawned.Clear();
        Debug.Log("NavAISpawner > despawned all");
    }
}

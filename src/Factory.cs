using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level scene's spawn areas by SpawnType. Spawns the level's vehicles and targets on them and
/// removes what it spawned on Dispose.
/// </summary>
public class Factory : MonoBehaviour
{
    public SpawnEntry[] spawnAreas;

    private List<Transform> _spawned = new List<Transform>();

    /// <summary>
    /// An instance of prefab on the area of that type, or null if either is missing.
    /// </summary>
    public Transform SpawnByType(Transform prefab, SpawnType type)
    {
        Transform area = GetSpawnAreaByType(type);

        if (prefab == null || area == null)
        {
            Debug.LogError("Factory > cannot spawn " + type + ": " + (prefab == null ? "no prefab" : "no spawn area"));
            return null;
        }

        GameObject spawned = (GameObject)Instantiate(prefab.gameObject, area.position, area.rotation);
        _spawned.Add(spawned.transform);

        Debug.Log("Factory > spawned " + spawned.name + " at " + type);
        return spawned.transform;
    }

    public Transform GetSpawnAreaByType(SpawnType type)
    {
        return SpawnEntry.Find(spawnAreas, type);
    }

    public bool IsSpawnTypeExist(SpawnType type)
    {
        return GetSpawnAreaByType(type) != null;
    }

    public void Dispose()
    {
        // Objects destroyed meanwhile (a caught runner, a replaced vehicle) compare equal to null.
        foreach (Transform spawned in _spawned)
        {
            if (spawned != null)
            {
                Destroy(spawned.gameObject);
            }
        }

        _spawned.Clear();
        Debug.Log("Factory > disposed");
    }
}

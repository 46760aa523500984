using UnityEngine;

/// <summary>
/// A Transform by SpawnType: a prefab in SpawnKeeper, a spawn area in Factory.
/// </summary>
[System.Serializable]
public class SpawnEntry
{
    public SpawnType type;
    public Transform transform;

    /// <summary>
    /// The Transform of the first entry of that type, or null if there is none.
    /// </summary>
    public static Transform Find(SpawnEntry[] entries, SpawnType type)
    {
        if (entries == null)
            return null;

        foreach (SpawnEntry entry in entries)
        {
            if (entry.type == type)
            {
                return entry.transform;
            }
        }

        return null;
    }
}

using UnityEngine;

/// <summary>
/// A Transform by SpawnType: a prefab in SpawnKeeper, a spawn area in Factory.
/// </summary>
[System.Serializable]
public class SpawnEntry
{
    public SpawnType type;
    public Transform transform;
}

using UnityEngine;

/// <summary>
/// The vehicle and target prefabs by SpawnType, and the ones selected for spawning.
/// </summary>
public class SpawnKeeper : MonoBehaviour
{
    public SpawnEntry[] players;
    public SpawnEntry[] targets;

    private SpawnType _playerType;
    private SpawnType _targetType;

    public void SelectPlayerByType(SpawnType type)
    {
        _playerType = type;
        Debug.Log("SpawnKeeper > player selected: " + type);
    }

    public void SelectTargetByType(SpawnType type)
    {
        _targetType = type;
        Debug.Log("SpawnKeeper > target selected: " + type);
    }

    /// <summary>
    /// The prefab of the selected player type, or null if there is none.
    /// </summary>
    public Transform GetPlayer
    {
        get { return SpawnEntry.Find(players, _playerType); }
    }

    public SpawnType GetPlayerType
    {
        get { return _playerType; }
    }

    /// <summary>
    /// The prefab of the selected target type, or null if there is none.
    /// </summary>
    public Transform GetTarget
    {
        get { return SpawnEntry.Find(targets, _targetType); }
    }
}

using UnityEngine;

/// <summary>
/// A cutscene prefab by its CutsceneType.
/// </summary>
[System.Serializable]
public class CutsceneInfo
{
    public CutsceneType type;
    public Transform cutscene;
}

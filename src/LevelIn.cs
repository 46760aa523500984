using System;
using UnityEngine;

/// <summary>
/// One level's input, like LevelOut: its info, the vehicle and target prefabs, the intro cutscene
/// prefab (or none), the incident prefab and the backup types that answer it.
/// </summary>
[Serializable]
public class LevelIn
{
    public LevelInfo info;

    public SpawnKeeper spawnController;

    /// <summary>
    /// A prefab carrying a CinemaDirector.Cutscene, or null for no intro.
    /// </summary>
    public Transform cutscene;

    public Transform target;

    public SpawnType[] correctAnswer;

    public void Select()
    {
        info.complete = SaveLoader.LoadLevelStatus(info.id) == CourseStatus.complete;
    }

    public void Dispose()
    {
        spawnController.SelectPlayerByType(SpawnType.Unknown);
    }
}

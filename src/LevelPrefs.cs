/*
 * A serializable level entry linking a LevelInfo to its player and target spawn points.
 */
using UnityEngine;

[System.Serializable]
public class LevelPrefs {

    public LevelInfo info;

    public GameObject PlayerSpawnPoint;

    public GameObject TargetSpawnPoint;
}

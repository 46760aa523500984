/*
 * Holds the output side of every level, plus scene references for spawners and lighting.
 * SelectLevelOutput must succeed before GenerateSpawnByType, GetCurrentLevel or Dispose are used,
 * because they all work on the level it stores.
 */
using UnityEngine;

public class LevelOutController : MonoBehaviour
{
    public LevelOut[] levels;

    public NavAISpawner pedestrianSpawner;

    public NavAISpawner carSpawner;

    public Light directionalLight;

    public TimeOfDay[] timeOfDay;

    LevelOut _currentLevel;

    /// <summary>
    /// Matches by id: the first match becomes current and sets the lighting, while no match returns
    /// false and leaves the current level unchanged.
    /// </summary>
    public bool SelectLevelOutput(LevelInfo info)
    {
        foreach (LevelOut output in levels) {
            if (output.info.id == info.id) {
                _currentLevel = output;
                SelectTimeOfDay(_currentLevel.info.id);
                return true;
            }
        }

        return false;
    }

    public Transform GenerateSpawnByType(Transform spawn, SpawnType type)
    {
        return _currentLevel.factory.SpawnByType(spawn, type);
    }

    public LevelOut GetCurrentLevel {
        get{
            return _currentLevel;
        }
    }

    void SelectTimeOfDay(int levelId)
    { 
        TimeOfDayType todType = TimeOfDayType.daytime;

        // 1-6 day
        if(levelId >= 0 && levelId <= 5)
            todType = TimeOfDayType.daytime;
        // 7-12 evening
        else if(levelId >= 6 && levelId <= 11)
            todType = TimeOfDayType.evening;
        else 
            todType = TimeOfDayType.daytime;

        // Every entry of the chosen type is applied in array order, so the last matching entry
        // wins.
        foreach(TimeOfDay tod in timeOfDay){
            if(tod.type == todType){
                RenderSettings.ambientSkyColor = tod.ambientLightColor;
                RenderSettings.fogColor = tod.fogColor;
                RenderSettings.skybox = tod.skyBox;
                directionalLight.color = tod.directionLightColor;
            }
        }
    }

    public void Dispose()
    {
        _currentLevel.factory.Dispose();
    }
}

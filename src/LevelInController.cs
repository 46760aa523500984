/*
 * Holds the level list and the selected level, which SetCurrentLevel picks by id.
 */
using UnityEngine;

public class LevelInController : MonoBehaviour
{
    public LevelIn[] levels;
    LevelIn _currentLevel;

    void Start()
    {
          
    }

    void Update()
    {
        
    }

    /// <summary>
    /// Selects the first level whose id matches and calls Select on it; an unknown id keeps the
    /// previous selection, which stays null until some id matches.
    /// </summary>
    public void SetCurrentLevel(int id) 
    {
        foreach (var level in levels) 
        {
            if (level.info.id == id) 
            {
                _currentLevel = level;
                _currentLevel.Select();
                return;
            }
        }
    }

    public LevelIn GetCurrentLevel() 
    {
        return _currentLevel;
    }

    public void Dispose() 
    {
        _currentLevel.Dispose();
    }
}

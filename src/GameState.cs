/*
 * Runs a level. Entering loads the current level's scene; once that scene is loaded, it finds the
 * scene's LevelOutController, hands both controllers to the GameManager and subscribes to its end
 * and restart events. Restart, next level and return to menu each dispose the GameManager before
 * loading another scene or switching state. Restart and next level unsubscribe first, so the
 * following OnLevelWasLoaded subscribes only once. Pause is a local flag that flips between the
 * pause screen and the HUD.
 */
using UnityEngine;
using System.Xml.Serialization;

public class GameState : StateBase
{
    public GameObject player { get; private set; }
    public LevelInController levelIn;
    public LevelOutController levelOut;
    private bool _pause;


    private void Awake() 
    {
        if (GameRoot.instance == null) return;

        if (GameRoot.Sound.isMusicEnabled && Application.isEditor)
        {
            
        }
    }

    public override void EnterState()
    {
        base.EnterState();

        Application.LoadLevel(levelIn.GetCurrentLevel().info.scene);
        
    }

    void OnLevelWasLoaded(int level)
    {
        // Only the current level's scene counts; other scene loads reaching this component are
        // ignored.
        if (level == levelIn.GetCurrentLevel().info.scene)
        {
            // A freshly loaded level starts unpaused.
            _pause = false;

            levelOut = (LevelOutController)FindObjectOfType(typeof(LevelOutController));


            GameRoot.Game.LoadGame(levelIn, levelOut);

            GameRoot.Game.onGameEnd += HandleonGameEnd;
            GameRoot.Game.onGameRestart += OnRestartLevel;
        }
    }

    void HandleonGameEnd()
    {
        Debug.Log("GameState > game ended");
    }

    void OnDisable()
    {
        // GameRoot.SetState deactivates this object when another state takes over, which
        // unsubscribes here; the check skips this when no root instance exists.
        if (GameRoot.instance != null)
        {
            GameRoot.Game.onGameEnd -= HandleonGameEnd;
            GameRoot.Game.onGameRestart -= OnRestartLevel;
        }
    }

    public void OnRestartLevel()
    {
        GameRoot.Game.onGameEnd -= HandleonGameEnd;
        GameRoot.Game.onGameRestart -= OnRestartLevel;
        GameRoot.Game.Dispose();
        
        // Reloading the loaded scene index runs OnLevelWasLoaded again, which subscribes afresh.
        Application.LoadLevel(Application.loadedLevel);
    }

    public void OnReturnToMenu()
    {
        GameRoot.Sound.Stop();
        GameRoot.Game.Dispose();
        GameRoot.SetStateByType(StateEnum.MenuState);

    }

    public void OnNextLevel()
    {
        // The current level moves to the next id before any check, so the controller already
        // points at it even when the checks send the player to the menu; an id with no matching
        // level leaves the previous one selected.
        int prevLevel = levelIn.GetCurrentLevel().info.id;

        int nextLevelId = prevLevel + 1;

        levelIn.SetCurrentLevel(nextLevelId);   

        // Ids past 11, the ids 199, 299 and 399, an unopened next level, and leaving level 5 while
        // level 399 is not complete all return to the menu instead of loading.
        if (nextLevelId > 11) 
        {
            OnReturnToMenu();
            return;
        }

        if (prevLevel == 5 && (SaveLoader.LoadLevelStatus(399) != CourseStatus.complete)) 
        {
            OnReturnToMenu();
            return;
        }

        if (nextLevelId == 199 || nextLevelId == 299 || nextLevelId == 399)
        {
            OnReturnToMenu();
            return;
        }

        if (SaveLoader.LoadLevelStatus(nextLevelId) == CourseStatus.notOpened) 
        {
            OnReturnToMenu();
            return;
        }

        // A next level in a different scene is loaded directly, and one sharing the loaded scene
        // is restarted through OnRestartLevel. For example, moving from id 3 to an opened id 4 in
        // another scene loads that scene.
        if (levelIn.GetCurrentLevel().info.scene != Application.loadedLevel)
        {
            GameRoot.Game.onGameEnd -= HandleonGameEnd;
            GameRoot.Game.onGameRestart -= OnRestartLevel;
            GameRoot.Game.Dispose();
            Application.LoadLevel(levelIn.GetCurrentLevel().info.scene);
        }
        else 
        {
            OnRestartLevel();
        }
        
    }

    
    public void OnPause()
    {
        // Flips the flag, shows the matching screen, then passes the new state to the GameManager.
        _pause = !_pause;

        if (_pause)
        {
            GameRoot.Game.ShowPause();
        }

        else
        {
            GameRoot.Game.ShowGameHUD(); 
        }

        GameRoot.Game.TogglePause(_pause);
    }
}

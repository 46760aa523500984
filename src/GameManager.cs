using UnityEngine;

/// <summary>
/// Runs a level: keeps the level controllers, player and target, hands the current LevelState
/// its update each frame, and switches the game screens and HUD. Kept under the GameRoot.
/// </summary>
public class GameManager : MonoBehaviour
{
    public LevelInController levelIn;
    public LevelOutController levelOut;

    public Transform player;
    public Transform target;
    public Transform minimap;

    public GameUI uiManager;

    public bool gameLoaded;
    public bool gameStarted;

    public event System.Action onGameEnd;
    public event System.Action onGameRestart;

    public LevelState currentState { get; private set; }
    private bool _loadRequested;

    /// <summary>
    /// The Preload is created on the next frame: WeatherManager.instance is set in Start, which
    /// comes after OnLevelWasLoaded.
    /// </summary>
    public void LoadGame(LevelInController levelIn, LevelOutController levelOut)
    {
        this.levelIn = levelIn;
        this.levelOut = levelOut;
        _loadRequested = true;

        Debug.Log("GameManager > load game requested");
    }

    void Update()
    {
        if (_loadRequested)
        {
            _loadRequested = false;
            currentState = new Preload(this);
        }
        else if (currentState != null)
        {
            currentState = currentState.UpdateState(this);
        }
    }

    public void GameLoaded()
    {
        gameLoaded = true;
        Debug.Log("GameManager > game loaded");
    }

    public void SetPlayer(Transform player)
    {
        this.player = player;
        GameRoot.SetPlayer(player.gameObject);
    }

    public void SetTarget(Transform target)
    {
        this.target = target;
        Debug.Log("GameManager > set target: " + target);
    }

    /// <summary>
    /// Ends the level: the current state is dropped, flags and references cleared and game time
    /// restored.
    /// </summary>
    public void Dispose()
    {
        var ev = onGameEnd;
        if (ev != null)
            ev();

        currentState = null;
        _loadRequested = false;

        gameLoaded = false;
        gameStarted = false;
        player = null;
        target = null;
        // Preload parents the level's map under the persistent HUD, so it goes with the level.
        if (minimap != null)
            Destroy(minimap.gameObject);
        minimap = null;

        Time.timeScale = 1;
        ShowEmptyScreen();

        Debug.Log("GameManager > game disposed");
    }

    public void TogglePause(bool pause)
    {
        Time.timeScale = pause ? 0 : 1;
    }

    #region Screens

    public void ShowEmptyScreen()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Empty);
    }

    public void ShowBriefing()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Briefing);
    }

    public void ShowGameHUD()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.GameScreen);
    }

    public void ShowPause()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Pause);
    }

    public void ShowGameOver()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.GameOverScreen);
    }

    public void ShowInvestigationScreen()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Investigation);
    }

    public void ShowObservationScreen()
    {
        uiManager.ToggleScreen(ToggleUIObjectsEnum.Observation);
    }

    #endregion

    #region HUD

    public void SetFailReason(string reason)
    {
        uiManager.failReasonLabel.text = reason;
    }

    public void UpdateHealth(float hitPoints)
    {
        uiManager.healthLabel.text = hitPoints.ToString("F0");
    }

    public void UpdateTimer(string time)
    {
        uiManager.timerLabel.text = time;
    }

    public void UpdateSpeedometer(string speed)
    {
        uiManager.speedLabel.text = speed;
    }

    public void UpdateDistanceometer(string distance)
    {
        uiManager.distanceLabel.text = distance;
    }

    public void SwitchOutlawWarning(bool on)
    {
        uiManager.outlawWarning.SetActive(on);
    }

    public void SwitchOutlawCounter(bool on)
    {
        uiManager.outlawCounter.SetActive(on);
    }

    public void SetOutlawCounter(string time)
    {
        uiManager.outlawCounterLabel.text = time;
    }

    #endregion

    #region Buttons

    /// <summary>
    /// The briefing's start button; Briefing goes on once gameStarted is set.
    /// </summary>
    public void OnStartPressed()
    {
        gameStarted = true;
        Debug.Log("GameManager > start pressed");
    }

    /// <summary>
    /// The restart button of the game screens; GameState reloads the level.
    /// </summary>
    public void OnRestartPressed()
    {
        Debug.Log("GameManager > restart pressed");

        var ev = onGameRestart;
        if (ev != null)
            ev();
    }

    #endregion
}

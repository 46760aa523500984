/*
 * Runs the opening timed drive toward the target. The constructor sets up HUD, minimap, camera,
 * timers and traffic, shows mission-start ads and subscribes to score events. Each UpdateState
 * call checks damage, then time, then the checkpoint flag, and otherwise refreshes the HUD and
 * ticks both timers. A Checkpoint score leads to InvestigationCutscene, while damage or time-out
 * lead to Failure. Each of these follows Dispose, which clears timers, flags and event
 * subscriptions.
 */
using UnityEngine;

public class Freeride : LevelState
{
    /// <summary>
    /// Cached at construction and used for the health readout, while the speed and distance
    /// readouts read input.player instead.
    /// </summary>
    Transform _player;

    Timer _CBChatterTimer;

    Timer _freeRideTimer;

    Timer _outlawTimer;

    bool _checkpointReached;

    bool _timeUp;

    public Freeride(GameManager input)
    {
        input.ShowGameHUD();
        _player = input.player;

        SetUpMinimapMarkers(input);
        SetUpCamera (_player);
        SetUpChatterTimer();
        SetUpLevelTimer(input);
        SetupNavigationAI(input);

        GameRoot.Ads.ShowMissionStartAds();
        
        ScoreController.instance.scoreIncEvent += OnCheckpointReached;

        Debug.Log("FreeRide > loaded");
    }

    public override void Init ()
    {
        base.Init ();
    }

    public override LevelState UpdateState(GameManager input)
    {
        // Damage is checked before time and checkpoint, so a wreck on the checkpoint frame still
        // fails.
        if(input.player.GetComponent<Truck>().HitPoints <= 0)
        {
            Dispose();
            input.SetFailReason("You took too much damage");
            return new Failure(input);
        }

        if(_timeUp){
            Dispose();
            input.SetFailReason("Time is up");
            return new Failure(input);
        }

        if(_checkpointReached){ 
            Dispose();
            return new InvestigationCutscene (input);
        }

        //отрисовка HUD
        input.UpdateHealth(_player.GetComponent<Truck>().HitPoints);
        input.UpdateTimer(Timer.TimeStatusInString(_freeRideTimer.GetTimeRest));

        float currentSpeed = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
        // Same readout as BackupRide: absolute speed times 3.6 with no decimals, so a velo of 10
        // shows "36".
        input.UpdateSpeedometer((currentSpeed* 3.6f).ToString("F0"));

        float distance = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
        input.UpdateDistanceometer(distance.ToString("F0"));

        input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

        //exe timer
        _CBChatterTimer.Tick ();

        //Level timer
        _freeRideTimer.Tick();

        return this;
    }

    /// <summary>
    /// Runs when the chatter timer's limit of 30 runs out and replaces that timer with a new one,
    /// so the ambient sound repeats.
    /// </summary>
    void PlayAmbientSound()
    {
        GameRoot.Sound.PlayAmbient();
        SetUpChatterTimer();
    }

    void SetUpChatterTimer()
    {
        _CBChatterTimer = new Timer();
        _CBChatterTimer.StartTimer();
        _CBChatterTimer.SetTimeLimit = 30f;
        _CBChatterTimer.onTimeUp += PlayAmbientSound;
    }

    /// <summary>
    /// The limit comes from LevelInfo.timeLimit, which is 120 unless the level sets another value;
    /// expiry sets _timeUp.
    /// </summary>
    void SetUpLevelTimer(GameManager input)
    {
        _freeRideTimer = new Timer();
        _freeRideTimer.StartTimer();
        _freeRideTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
        _freeRideTimer.onTimeUp += LevelTimeIsUp;
    }

    Timer SetUpTimer(float limit, System.Action callback)
    {
        var timer = new Timer();
        timer.StartTimer();
        timer.SetTimeLimit = limit;

        return timer;
    }

    void SetupNavigationAI(GameManager input)
    {
        input.levelOut.carSpawner.gameObject.SetActive(true);

        // The traffic cap depends on difficulty: Easy 7, Medium 12, Hard 15, and any other value
        // keeps 10. With LevelInfo's default of Medium, 12 are allowed.
        int traffic = 10;
        switch(input.levelIn.GetCurrentLevel().info.difficult){
            case DifficultType.Easy:
                traffic = 7;
                break;
            case DifficultType.Medium:
                traffic = 12;
                break;
            case DifficultType.Hard:
                traffic = 15;
                break;
        }
        input.levelOut.carSpawner.maxSpawnAmount = traffic;
        // Spawning is centred on the player, so traffic follows the vehicle.
        input.levelOut.carSpawner.spawnCenter = input.player;
    }

    void SetupTrafficOutlawMonitor(GameManager input)
    {
        TrafficOutlawMonitor.instance.target = input.player;
        TrafficOutlawMonitor.instance.AddExceptionArea(input.target.GetComponent<Collider>());
        TrafficOutlawMonitor.instance.AddExceptionArea(input.levelOut.GetCurrentLevel.factory.GetSpawnAreaByType(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType).GetComponent<Collider>());

        TrafficOutlawMonitor.instance.StartOutlawEvent += StartPlayerIsOutlaw;
        TrafficOutlawMonitor.instance.CountdownOutlawEvent += CountdownStayPlayerIsOutlaw;
        TrafficOutlawMonitor.instance.OutlawEvent += StayOutlawScorePenalty;
        TrafficOutlawMonitor.instance.BackToEvent += StopPlayerOutlaw;
    }

    void StartPlayerIsOutlaw()
    {
        GameRoot.Game.SwitchOutlawWarning(true);
        GameRoot.Game.SwitchOutlawCounter(true);
    }

    void CountdownStayPlayerIsOutlaw(float period)
    {
        GameRoot.Game.SetOutlawCounter(Timer.TimeStatusInString(period));
    }

    /// <summary>
    /// Hides the countdown and subtracts 50 points tagged TrafficOutlaw.
    /// </summary>
    void StayOutlawScorePenalty()
    {
        GameRoot.Game.SwitchOutlawCounter(false);
        var outlawData = new ScoringData(50, ScoringObjectType.TrafficOutlaw);
        ScoreController.instance.SubsPoints(outlawData);
    }

    void StopPlayerOutlaw()
    {
        GameRoot.Game.SwitchOutlawWarning(false);
        GameRoot.Game.SwitchOutlawCounter(false);
    }

    void LevelTimeIsUp()
    {
        _timeUp = true;
    }

    void SetUpCamera(Transform target)
    {
        //Camera
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonClose;
    }

    void SetUpMinimapMarkers(GameManager input)
    {
        // The map is built here; BackupRide only retargets the minimap and reuses it.
        input.minimap.gameObject.SetActive(true);
        NJGMap.instance.GenerateMap();
        NJGMap.instance.miniMap.target = input.player;
        NJGMap.instance.miniMap.rotateWithPlayer = true;
        input.target.GetComponent<NJGMapItem>().type = 2;
        input.player.GetComponent<NJGMapItem>().type = 1;
    }

    public void OnCheckpointReached(ScoringObjectType scoreType)
    {
        // Only Checkpoint score events matter, and the flag is read on the next UpdateState.
        if(scoreType == ScoringObjectType.Checkpoint)
            _checkpointReached = true;
    }

    protected override void Dispose()
    {
        // Stores this ride's elapsed time as the total, replacing any earlier value; BackupRide
        // later adds its own time to it.
        PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.timeSpent, _freeRideTimer.GetCurrentTime);

        _CBChatterTimer = null;
        _freeRideTimer = null;
        _player = null;
        _checkpointReached = false;
        _timeUp = false;

        TrafficOutlawMonitor.instance.OutlawEvent -= StayOutlawScorePenalty;
        TrafficOutlawMonitor.instance.BackToEvent -= StopPlayerOutlaw;

        // Removing this keeps a later Checkpoint score from setting the flag on this finished
        // state.
        ScoreController.instance.scoreIncEvent -= OnCheckpointReached;

        StopPlayerOutlaw();
    }
}

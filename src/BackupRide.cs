/*
 * Runs the timed drive to the target in the vehicle spawned for the player, and picks the next
 * state once the target checkpoint is reached. The constructor sets up HUD, camera, minimap,
 * target, timers and traffic, and subscribes to score events. Each UpdateState call checks damage,
 * then time, then the checkpoint flag, and otherwise refreshes the HUD and ticks both timers.
 * Timer callbacks and the score event only set flags, which the next UpdateState acts on. Every
 * exit path calls Dispose, which adds the elapsed time to a stored total and drops the score
 * subscription.
 */
using UnityEngine;

public class BackupRide : LevelState
{
    /// <summary>
    /// Set by OnCheckpointReached from the score event and read only in UpdateState.
    /// </summary>
    bool _checkpointReached;

    /// <summary>
    /// Replaced by a fresh timer each time it runs out, so the ambient sound repeats.
    /// </summary>
    Timer _CBChatterTimer;

    Timer _backupRideTimer;

    bool _timeUp;

    public BackupRide(GameManager input)
    {
        input.ShowGameHUD();

        // Runs before SetUpCameraMode, which overrides the mode chosen here for most vehicle
        // types.
        SetUpCamera (input.player);
        SetUpCameraMode(input);
        SetUpMinimapMarkers(input);
        EnableTargetCheckpoint(input);
        SetUpChatterTimer();
        SetUpLevelTimer(input);
        SetupNavigationAI(input);

        // Removed again in Dispose, and every transition out of this state goes through Dispose.
        ScoreController.instance.scoreIncEvent += OnCheckpointReached;

        // Turns back on the touch controller that the cutscene switched off while the driver
        // walked to the vehicle.
        input.player.GetComponent<MobileControllerAdapter>().enabled = true;

        Debug.Log("BackupRide > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
    }

    public override void Init ()
    {
        base.Init ();
    }

    public override LevelState UpdateState(GameManager input)
    {
        // The checks run in a fixed order: damage, then time, then checkpoint. If health reaches 0
        // in the same frame the checkpoint is reached, the ride still fails.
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

        if(_checkpointReached) 
        {
            // Stays Empty when the vehicle type is correct but has no case below, such as
            // AmbulanceCar or ManagerCar; Empty never leaves itself.
            LevelState nextMission = new Empty ();
            if(IsBackupCorrect(input))
            {
                // PeopleMover and Bus end the level at once, while the other listed types start a
                // follow-up mission state.
                switch(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType)
                {
                    case SpawnType.FireCar:
                        nextMission = new Extinguish(input);
                        break;
                    case SpawnType.PlaneMover:
                        nextMission = new Towage(input);
                        break;
                    case SpawnType.PeopleMover:
                        nextMission = new Success(input);
                        break;
                    case SpawnType.Bus:
                        nextMission = new Success(input);
                        break;
                    case SpawnType.SecurityCar:
                        nextMission = new Chase(input);
                        break;
                }
            }
            else
            {
                input.SetFailReason("Sorry, but you cant help here");
                nextMission = new Failure(input);
            }

            Dispose();
            return nextMission;
        }

        //otrisovka HUD
        input.UpdateHealth(input.player.GetComponent<Truck>().HitPoints);
        input.UpdateTimer(Timer.TimeStatusInString(_backupRideTimer.GetTimeRest));

        // Taking the absolute value keeps the reading positive when reversing. It is multiplied by
        // 3.6, the metres-per-second to kilometres-per-hour factor, and shown without decimals, so
        // a velo of -12.5 becomes "45".
        float currentSpeed = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
        input.UpdateSpeedometer((currentSpeed* 3.6f).ToString("F0"));

        // This is the straight-line distance in world units, height difference included, rounded
        // to whole units.
        float distance = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
        input.UpdateDistanceometer(distance.ToString("F0"));

        input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

        _CBChatterTimer.Tick ();
        _backupRideTimer.Tick();

        return this;
    }

    /// <summary>
    /// Switches on only the first child of the target that has a CollectableDestruction component.
    /// Later children are left as they are, and a target with no children is untouched.
    /// </summary>
    void EnableTargetCheckpoint(GameManager input)
    {
        if (input.target.transform.childCount > 0) {
            for (int i = 0; i < input.target.childCount; i++) {
                var child = input.target.GetChild (i);
                if (child.GetComponent<CollectableDestruction>() != null) {
                    child.GetComponent<CollectableDestruction>().Switch(true);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// True when the current vehicle type appears in the level's correctAnswer list; an empty list
    /// makes every vehicle wrong.
    /// </summary>
    bool IsBackupCorrect(GameManager input)
    {
        var correctBackup = input.levelIn.GetCurrentLevel().correctAnswer;
        foreach(SpawnType type in correctBackup){
            if(type == input.levelIn.GetCurrentLevel().spawnController.GetPlayerType){
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds a new timer on each call instead of restarting the old one. PlayAmbientSound calls
    /// this again, replacing the expired timer and its handler.
    /// </summary>
    void SetUpChatterTimer()
    {
        _CBChatterTimer = new Timer();
        _CBChatterTimer.StartTimer();
        _CBChatterTimer.SetTimeLimit = 30f;
        _CBChatterTimer.onTimeUp += PlayAmbientSound;
    }

    void SetUpLevelTimer(GameManager input)
    {
        _backupRideTimer = new Timer();
        _backupRideTimer.StartTimer();
        _backupRideTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
        _backupRideTimer.onTimeUp += LevelTimeIsUp;
    }

    void PlayAmbientSound()
    {
        GameRoot.Sound.PlayAmbient();
        SetUpChatterTimer();
    }

    void LevelTimeIsUp()
    {
        _timeUp = true;
    }

    /// <summary>
    /// Sets defaults on the GoatCamera held by the main camera's parent: no smoothing, follow the
    /// given target, far third-person view.
    /// </summary>
    void SetUpCamera(Transform target)
    {
        //Camera
        Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
        Camera.main.transform.parent.GetComponent<GoatCamera>().smoothCamera = false;
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
    }

    /// <summary>
    /// Bus has no case here, so it keeps the ThirdPersonFar mode that SetUpCamera set.
    /// </summary>
    void SetUpCameraMode(GameManager input)
    {
        switch( input.levelIn.GetCurrentLevel().spawnController.GetPlayerType) {
            case SpawnType.SecurityCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonClose;
                break;
            case SpawnType.ManagerCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonClose;
                break;
            case SpawnType.AmbulanceCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
            case SpawnType.PeopleMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonMedium;
                break;
            case SpawnType.PlaneMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
            case SpawnType.FireCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
        }
    }

    /// <summary>
    /// Points the minimap at the player and sets the marker types of the target and the player; the
    /// cutscene had set the player's type to 0.
    /// </summary>
    void SetUpMinimapMarkers(GameManager input)
    {
        NJGMap.instance.miniMap.target = input.player;
        input.target.GetComponent<NJGMapItem>().type = 2;
        input.player.GetComponent<NJGMapItem>().type = 1;
    }

    void SetupNavigationAI(GameManager input)
    {
        // Traffic spawning is centred on the player; unlike Freeride, maxSpawnAmount keeps its
        // current value.
        input.levelOut.carSpawner.gameObject.SetActive(true);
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
    /// Hides the countdown and takes 50 points from the score, tagged TrafficOutlaw.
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

    public void OnCheckpointReached(ScoringObjectType scoreType)
    {
        if(scoreType == ScoringObjectType.Checkpoint)
            _checkpointReached = true;
    }

    protected override void Dispose()
    {
        // Adds this ride's elapsed time to the stored total, so a stored 95 plus a current time of
        // 40 saves 135.
        var time = PlayerPrefsExt.GetFloat(PlayerPrefsExt.PrefKeys.timeSpent);
        PlayerPrefsExt.SetFloat(PlayerPrefsExt.PrefKeys.timeSpent, time + _backupRideTimer.GetCurrentTime);
        _timeUp = false;
        ScoreController.instance.scoreIncEvent -= OnCheckpointReached;
        StopPlayerOutlaw();
    }
}

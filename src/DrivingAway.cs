/*
 * Runs the driving-away stage of a level as a LevelState. The constructor sets things up in order:
 * it takes a vehicle found under the current target as the new player, hands it external control,
 * points the camera at it, spawns a new target and turns on that target's checkpoint. It also
 * marks both on the minimap and starts a level timer. Each UpdateState call checks for damage,
 * time-up or a reached checkpoint and, if one is found, returns Failure or Success after Dispose.
 * Otherwise it refreshes the HUD and ticks the timer. The score event and the timer callback only
 * set flags, and UpdateState reads them.
 */
using UnityEngine;

public class DrivingAway : LevelState
{

    #region Fields

    /// <summary>
    /// Set only by OnCheckpointReached and never cleared, so once it is true the next UpdateState
    /// leaves for Success, unless damage or time-up is checked first and wins.
    /// </summary>
    private bool _checkpointReached;
    /// <summary>
    /// Created in SetUpLevelTimer and ticked once at the end of each UpdateState; its onTimeUp
    /// callback sets _timeUp.
    /// </summary>
    private Timer _driveAwayTimer;

    /// <summary>
    /// Является ли время вышедшим
    /// </summary>
    private bool _timeUp;
    #endregion

    public DrivingAway(GameManager input)
    {
        input.ShowGameHUD();
        // DisableOldMarkers must run before SetupPlayer and SetupTarget, because it clears the
        // marker type on whatever objects are player and target at that moment;
        // SetUpMinimapMarkers later marks the new pair.
        DisableOldMarkers(input);
        // SetupPlayer must come before SetupTarget, because it looks for the new player among the
        // children of the current target, and SetupTarget replaces input.target.
        SetupPlayer(input);
        SetUpCamera(input.player);
        // SetUpCamera sets ThirdPersonFar first, then SetUpCameraMode overrides the mode by player
        // spawn type, so swapping these two calls changes the final camera mode.
        SetUpCameraMode(input);
        SetupTarget(input);
        SetUpMinimapMarkers(input);
        // Runs after SetupTarget so the checkpoint is switched on under the newly spawned target,
        // not the old one.
        EnableTargetCheckpoint(input);
        SetUpLevelTimer(input);

        // The ScoreController singleton keeps this handler until Dispose removes it, and every
        // exit path in UpdateState calls Dispose.
        ScoreController.instance.scoreIncEvent += OnCheckpointReached;

        Debug.Log("DrivingAway > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Checks run in a fixed priority: destroyed truck, then time-up, then checkpoint. If the
    /// checkpoint and time-up happen in the same frame, the result is Failure.
    /// </summary>
    public override LevelState UpdateState(GameManager input)
    {
        // Если трак разрушен - то на экран поражения
        if (input.player.GetComponent<Truck>().HitPoints <= 0)
        {
            Dispose();
            input.SetFailReason("You took too much damage");
            return new Failure(input);
        }

        // Если время вышло, то на экран поражения
        if (_timeUp)
        {
            input.SetFailReason("Time is up");
            LevelState goNext = new Failure(input);
            Dispose();
            return goNext;
        }

        // Перейти к экрану победы
        if (_checkpointReached)
        {
            // Переход на экран победы
            LevelState goNext = new Success(input);
            Dispose();
            return goNext;
        }

        // The HUD is only refreshed on frames that stay in this state.
        input.UpdateHealth(input.player.GetComponent<Truck>().HitPoints);
        input.UpdateTimer(Timer.TimeStatusInString(_driveAwayTimer.GetTimeRest));

        // Abs makes reversing show as positive. The factor 3.6 is the metres-per-second to
        // kilometres-per-hour ratio; for example a velo of -12.5 gives 45 and is shown as "45".
        float speed = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
        input.UpdateSpeedometer((speed * 3.6f).ToString("F0"));

        // Straight-line distance between target and player in world units, shown without decimals;
        // 123.6 shows as "124".
        float distance = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
        input.UpdateDistanceometer(distance.ToString("F0"));

        input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

        // Ticking last means a time-up raised during this tick is only acted on by the next
        // UpdateState call.
        _driveAwayTimer.Tick();
        return this;
    }

    /// <summary>
    /// Установка триггера уровня с скриптом Destroy в режим активности
    /// </summary>
    /// <param name="input">Ссылка на игровой менеджер</param>
    private void EnableTargetCheckpoint(GameManager input)
    {
        // Only direct children of the target are searched, and only the first child with
        // CollectableDestruction is switched on.
        if (input.target.transform.childCount > 0)
        {
            for (int i = 0; i < input.target.childCount; i++)
            {
                Transform childTransform = input.target.GetChild(i);
                if (childTransform.GetComponent<CollectableDestruction>() != null)
                {
                    childTransform.GetComponent<CollectableDestruction>().Switch(true);
                    break;
                }
            }
        }
    }

    #region Values Setup Methods

    /// <summary>
    /// The limit comes from the current level's info; LevelTimeIsUp only raises the flag that
    /// UpdateState polls.
    /// </summary>
    private void SetUpLevelTimer(GameManager input)
    {
        _driveAwayTimer = new Timer();
        _driveAwayTimer.StartTimer();
        _driveAwayTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
        _driveAwayTimer.onTimeUp += LevelTimeIsUp;
    }

    private void LevelTimeIsUp()
    {
        _timeUp = true;
    }

    private void SetUpCamera(Transform target)
    {
        Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
        Camera.main.transform.parent.GetComponent<GoatCamera>().smoothCamera = false;
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
    }

    private void SetUpCameraMode(GameManager input)
    {
        // Player types not listed keep the ThirdPersonFar mode set by SetUpCamera; for example
        // SecurityCar becomes ThirdPersonMedium and FireCar ThirdPersonVeryFar.
        switch (input.levelIn.GetCurrentLevel().spawnController.GetPlayerType)
        {
            case SpawnType.SecurityCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonMedium;
                break;
            case SpawnType.ManagerCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonClose;
                break;
            case SpawnType.AmbulanceCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
            case SpawnType.PeopleMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
            case SpawnType.PlaneMover:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonFar;
                break;
            case SpawnType.FireCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonVeryFar;
                break;
        }
    }

    private void DisableOldMarkers(GameManager input)
    {
        // Resets the marker type to 0 on the player and target as they stand before the
        // constructor replaces them.
        input.player.GetComponent<NJGMapItem>().type = 0;
        input.target.GetComponent<NJGMapItem>().type = 0;
    }
    
    private void SetUpMinimapMarkers(GameManager input)
    {
        // The minimap follows the player; the new target gets type 2 and the player type 1.
        NJGMap.instance.miniMap.target = input.player;
        input.target.GetComponent<NJGMapItem>().type = 2;
        input.player.GetComponent<NJGMapItem>().type = 1;
    }
    
    private void SetupPlayer(GameManager input)
    {
        // Takes the first direct child of the target that has a Drivetrain; if none has one,
        // SetPlayer is not called and input.player stays as it was.
        for (int i = 0; i < input.target.childCount; i++)
        {
            Transform child = input.target.GetChild(i);

            // if Drive Train is exist
            if (child.GetComponent<Drivetrain>() != null)
            {
                input.SetPlayer(child);
                break;
            }
        }

        // Detaching from the target's hierarchy lets the vehicle move on its own instead of with
        // its former parent.
        input.player.parent = null;
        // set up outer controller
        input.player.GetComponent<Truck>().enabled = true;
        // CarDynamics is switched to an external controller and MobileControllerAdapter is enabled
        // to drive it. MobileCarController is then removed; Unity carries out Object.Destroy at
        // the end of the frame.
        input.player.GetComponent<CarDynamics>().controller = CarDynamics.Controller.external;
        // Включение внешнего управления отстыковкой
        input.player.GetComponent<MobileControllerAdapter>().enabled = true;
        // remove default controller
        Object.Destroy(input.player.GetComponent<MobileCarController>());
    }

    private void SetupTarget(GameManager input)
    {
        // Asks the spawn controller to pick a MoveTarget, builds it through levelOut, and stores
        // the result as the game's target.
        SpawnType type = SpawnType.MoveTarget;
        input.levelIn.GetCurrentLevel().spawnController.SelectTargetByType(type);
        Transform selectedObject = input.levelOut.GenerateSpawnByType(input.levelIn.GetCurrentLevel().spawnController.GetTarget, type);
        input.SetTarget(selectedObject);
    }
    
    private void SetupNavigationAI(GameManager input)
    {
        // Centres the pedestrian and car spawners on the player.
        input.levelOut.pedestrianSpawner.spawnCenter = input.player;
        input.levelOut.carSpawner.spawnCenter = input.player;
    }
    
    private void SetupTrafficOutlawMonitor(GameManager input)
    {
        // The monitor follows the player and ignores the target's collider and the collider of the
        // player's spawn area; its four events drive the warning, the countdown, the penalty and
        // the reset.
        TrafficOutlawMonitor.instance.target = input.player;
        TrafficOutlawMonitor.instance.AddExceptionArea(input.target.GetComponent<Collider>());
        TrafficOutlawMonitor.instance.AddExceptionArea(input.levelOut.GetCurrentLevel.factory.GetSpawnAreaByType(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType).GetComponent<Collider>());
        TrafficOutlawMonitor.instance.StartOutlawEvent += StartPlayerIsOutlaw;
        TrafficOutlawMonitor.instance.CountdownOutlawEvent += CountdownStayPlayerIsOutlaw;
        TrafficOutlawMonitor.instance.OutlawEvent += StayOutlawScorePenalty;
        TrafficOutlawMonitor.instance.BackToEvent += StopPlayerOutlaw;
    }

    /// <summary>
    /// Старт событие нахождения игрока в запретной зоне
    /// </summary>
    private void StartPlayerIsOutlaw()
    {
        GameRoot.Game.SwitchOutlawWarning(true);
        GameRoot.Game.SwitchOutlawCounter(true);
    }

    private void CountdownStayPlayerIsOutlaw(float period)
    {
        GameRoot.Game.SetOutlawCounter(Timer.TimeStatusInString(period));
    }

    private void StayOutlawScorePenalty()
    {
        // The counter is hidden but the warning stays on until BackToEvent calls StopPlayerOutlaw.
        // Each call deducts 50 points of type TrafficOutlaw.
        GameRoot.Game.SwitchOutlawCounter(false);

        ScoringData penalty = new ScoringData(50, ScoringObjectType.TrafficOutlaw);
        ScoreController.instance.SubsPoints(penalty);
    }

    private void StopPlayerOutlaw()
    {
        GameRoot.Game.SwitchOutlawWarning(false);
        GameRoot.Game.SwitchOutlawCounter(false);
    }

    #endregion

    /// <summary>
    /// Обработчик события достижения чекпоинта.
    /// </summary>
    /// <param name="scoreType">Тип нахождения чекпоинта</param>
    public void OnCheckpointReached(ScoringObjectType scoreType)
    {
        // Score increases of any other type are ignored.
        if (scoreType == ScoringObjectType.Checkpoint)
        {
            _checkpointReached = true;
        }
    }
    
    /// <summary>
    /// Dispose leaves the score event and hides the outlaw warning and counter.
    /// </summary>
    protected override void Dispose()
    {
        ScoreController.instance.scoreIncEvent -= OnCheckpointReached;
        StopPlayerOutlaw();
    }
}

/*
 * Runs a towing stage of a level as a LevelState with the current player vehicle. The constructor
 * shows the HUD, aims the camera by player type, spawns a new MoveTarget and turns on its
 * checkpoint. It also marks player and target on the minimap, starts the level timer, clears car
 * traffic and listens for score events. Each UpdateState call fails on a destroyed truck or
 * time-up, succeeds once a checkpoint score arrives, and otherwise updates health, timer, speed
 * and distance before ticking the timer. The score event and the timer callback only set flags,
 * and UpdateState reads them.
 */
using UnityEngine;

public class Towage : LevelState
{

    #region Fields

    /// <summary>
    /// Raised by OnCheckpointReached and never cleared, so the next UpdateState goes to Success
    /// unless a failure check comes first.
    /// </summary>
    private bool _checkpointReached;
    private Timer _towageTimer;

    /// <summary>
    /// Является ли время вышедшим
    /// </summary>
    private bool _timeUp;
    #endregion

    public Towage(GameManager input)
    {
        input.ShowGameHUD();
        // The player is not replaced here, so the camera follows the existing player;
        // SetUpCameraMode runs next and overrides the TopDownTowage mode for listed types.
        SetUpCamera(input.player);
        SetUpCameraMode(input);
        // Clears the old target's marker before SetupTarget swaps it out; the player's marker is
        // set again by SetUpMinimapMarkers.
        DisableOldMarkers(input);
        SetupTarget(input);
        SetUpMinimapMarkers(input);
        // Needs the target chosen by SetupTarget, because it arms the checkpoint under that
        // object.
        EnableTargetCheckpoint(input);
        SetUpLevelTimer(input);
        // Removes every spawned car and deactivates the car spawner for the rest of the stage.
        SetupNavigationAI(input);

        // Singleton subscription; each failure and success path calls Dispose, which removes it.
        ScoreController.instance.scoreIncEvent += OnCheckpointReached;
        
        Debug.Log("Towage > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Priority is damage, then time-up, then checkpoint, so reaching the checkpoint on the frame
    /// time runs out still counts as Failure.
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

        input.UpdateHealth(input.player.GetComponent<Truck>().HitPoints);
        input.UpdateTimer(Timer.TimeStatusInString(_towageTimer.GetTimeRest));

        // A velo of 20 or -20 gives 72, shown as "72"; 3.6 is the metres-per-second to
        // kilometres-per-hour ratio.
        float speed = Mathf.Abs(input.player.GetComponent<Drivetrain>().velo);
        input.UpdateSpeedometer((speed * 3.6f).ToString("F0"));

        float distance = Mathf.Abs(Vector3.Distance(input.target.position, input.player.position));
        input.UpdateDistanceometer(distance.ToString("F0"));

        input.uiManager.SwitchSteerArrows(SettingsController.instance.virtualInput);

        // Ticked after the HUD update, so a time-up raised here is handled on the following call.
        _towageTimer.Tick();
        return this;
    }

    /// <summary>
    /// Установка триггера уровня с скриптом Destroy в режим активности
    /// </summary>
    /// <param name="input">Ссылка на игровой менеджер</param>
    private void EnableTargetCheckpoint(GameManager input)
    {
        // Only the first direct child with CollectableDestruction is switched on; deeper children
        // are not searched.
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
    /// The limit is read from the current level's info; the callback only sets _timeUp.
    /// </summary>
    private void SetUpLevelTimer(GameManager input)
    {
        _towageTimer = new Timer();
        _towageTimer.StartTimer();
        _towageTimer.SetTimeLimit = input.levelIn.GetCurrentLevel().info.timeLimit;
        _towageTimer.onTimeUp += LevelTimeIsUp;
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
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDownTowage;
    }

    /// <summary>
    /// Установка режима изначальной позиции камеры
    /// </summary>
    /// <param name="input">Ссылка на игровой менеджер</param>
    private void SetUpCameraMode(GameManager input)
    {
        // PlaneMover gets the same TopDownTowage view as SetUpCamera; unlisted types keep that
        // view as well.
        switch(input.levelIn.GetCurrentLevel().spawnController.GetPlayerType)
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
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDownTowage;
                break;
            case SpawnType.FireCar:
                Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.ThirdPersonVeryFar;
                break;
        }
    }
    
    private void SetUpMinimapMarkers(GameManager input)
    {
        // The minimap follows the player; the target is given type 2 and the player type 1, after
        // DisableOldMarkers set both to 0.
        NJGMap.instance.miniMap.target = input.player;
        input.target.GetComponent<NJGMapItem>().type = 2;
        input.player.GetComponent<NJGMapItem>().type = 1;
    }
    
    private void DisableOldMarkers(GameManager input)
    {
        input.target.GetComponent<NJGMapItem>().type = 0;
        input.player.GetComponent<NJGMapItem>().type = 0;
    }
    
    private void SetupTarget(GameManager input)
    {
        // Selects a MoveTarget in the spawn controller, creates it through levelOut and makes it
        // the game's target.
        SpawnType type = SpawnType.MoveTarget;
        input.levelIn.GetCurrentLevel().spawnController.SelectTargetByType(type);
        Transform selectedObject = input.levelOut.GenerateSpawnByType(input.levelIn.GetCurrentLevel().spawnController.GetTarget, type);
        input.SetTarget(selectedObject);
    }
    
    private void SetupNavigationAI(GameManager input)
    {
        input.levelOut.carSpawner.DespawnAll();
        input.levelOut.carSpawner.gameObject.SetActive(false);
    }
    
    private void SetupTrafficOutlawMonitor(GameManager input)
    {
        // Excludes the target's collider and the player's spawn area collider from monitoring, and
        // hooks the four outlaw events to the handlers below.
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
        // Hides the countdown but keeps the warning until BackToEvent, and deducts 50
        // TrafficOutlaw points on each call.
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
        // Only Checkpoint scores end the stage; any other score type leaves the flag unchanged.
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

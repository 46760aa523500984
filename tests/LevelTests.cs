/*
 * Plays levels end to end on the GameTest harness: Start, then Briefing(n), then input and waits.
 * Progress is read as the LevelState string, the active UI screen, the GoatCamera rig and saved
 * prefs. Investigate and RideBackup chain the shared steps, so each test begins from the point its
 * branch needs: driving to the checkpoint and waiting into the investigation, then choosing a
 * backup vehicle and driving it. Theories pair level numbers with their expected traffic, end
 * state or next scene. Some tests change prefab or level data after Start and before or right
 * after Briefing, so the level runs with those values.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Every path through a level, played as the start program plays it.</summary>
public class LevelTests : GameTest
{
    /// <summary>
    /// The rig is looked up on every read, so it is found again after a restart or reload.
    /// </summary>
    static GoatCamera Rig { get { return Object.FindObjectOfType<GoatCamera>(); } }
    /// <summary>
    /// Names must match exactly, so spawned copies are counted under their "(Clone)" names.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    static void Investigate(int level)
    {
        Briefing(level);
        DriveToCheckpoint();
        // Three seconds lets the step-out after the checkpoint reach the Investigation state.
        Wait(3);
    }

    /// <summary>Chooses the backup, waits for the walk to it and drives it to the checkpoint.</summary>
    static void RideBackup(string vehicle)
    {
        Click(vehicle);
        Wait(2.5f);
        Input.SetAxis("Throttle", 1);
        Wait(3);
        // The throttle is let go before the last half second, so later steps start with no
        // throttle held.
        Input.SetAxis("Throttle", 0);
        Wait(0.5f);
    }

    [Fact]
    public void LoadingALevelPreparesTheCityAndBriefs()
    {
        Start();
        Briefing(7);
        // Level 7 is loaded into scene 3.
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal("Briefing", LevelState);
        Assert.Equal(ToggleUIObjectsEnum.Briefing, Screen(Game.uiManager));
        Assert.Equal(new Color(0.15f, 0.15f, 0.25f), RenderSettings.fogColor);
        Assert.Equal(new Color(1, 0.55f, 0.3f), Object.FindObjectOfType<Light>().color);
        // The player is a ManagerCar at the origin, and the target is a FireIncident at (3, 0,
        // 60).
        Assert.Equal(("ManagerCar(Clone)", Vector3.zero), (Game.player.name, Game.player.position));
        Assert.Equal(("FireIncident(Clone)", new Vector3(3, 0, 60)), (Game.target.name, Game.target.position));
        Weather weather = Object.FindObjectOfType<Weather>();
        Assert.True(weather.type == WeatherType.Fog && weather.effect.activeSelf);
        // The map is placed under the first screen's stateOn object.
        Assert.Equal(Game.uiManager.Screens[0].stateOn.transform, NJGMap.instance.transform.parent);
        // The car spawner is off during the briefing.
        Assert.False(Object.FindObjectOfType<LevelOutController>().carSpawner.gameObject.activeSelf);
        Assert.Equal((GoatCameraMode.TopDown, Game.target), (Rig.mode, Rig.target));
        Wait(1);
        // A second later the level is still in Briefing: it waits for the start press.
        Assert.Equal("Briefing", LevelState);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(0, 7)]
    [InlineData(3, 12)]
    [InlineData(7, 15)]
    public void FreerideShowsTheHudAndKeepsTrafficByDifficulty(int level, int traffic)
    {
        Start();
        Briefing(level);
        Game.OnStartPressed();
        Wait(2.5f);
        Input.SetAxis("Throttle", 1);
        Wait(1);
        Assert.Equal("Freeride", LevelState);
        GameUI hud = Game.uiManager;
        Assert.Equal(("100", "1:58"), (hud.healthLabel.text, hud.timerLabel.text));
        // The speed label shows the drivetrain's velo times 3.6, rounded to a whole number by F0.
        Assert.Equal((Game.player.GetComponent<Drivetrain>().velo * 3.6f).ToString("F0"), hud.speedLabel.text);
        Assert.NotEqual("0", hud.speedLabel.text);
        Assert.Equal(Vector3.Distance(Game.player.position, Game.target.position).ToString("F0"), hud.distanceLabel.text);
        // Traffic count by level: 7 cars at level 0, 12 at level 3 and 15 at level 7.
        Assert.Equal(traffic, Count("TrafficCar(Clone)"));
        Assert.Equal(Game.player.position, Object.FindObjectOfType<Weather>().transform.position);
    }

    [Theory]
    [InlineData(false, "Time is up")]
    [InlineData(true, "You took too much damage")]
    public void FreerideFails(bool crash, string reason)
    {
        Start();
        // The hit points are lowered on the SpawnKeeper's first player before the briefing, so the
        // truck the level spawns has 5.
        Object.FindObjectOfType<SpawnKeeper>().players[0].transform.GetComponent<Truck>().maxHitPoints = 5;
        Briefing(0);
        // A one-second limit makes the idle case time out, while 120 seconds leaves the crash case
        // time to hit the wall.
        Game.levelIn.GetCurrentLevel().info.timeLimit = crash ? 120 : 1;
        Game.OnStartPressed();
        Wait(2.5f);
        // The wall stands across the path at z = 25, so full throttle drives into it.
        Build.Box("Wall", null, new Vector3(0, 0, 25), new Vector3(10, 3, 1));
        Input.SetAxis("Throttle", crash ? 1 : 0);
        Wait(3);
        Assert.Equal("Failure", LevelState);
        Assert.Equal(reason, Game.uiManager.failReasonLabel.text);
    }

    [Fact]
    public void InvestigationMarksCluesAndEndsWithTheBackupChoice()
    {
        Start();
        Briefing(0);
        DriveToCheckpoint();
        // The incident is on the right, so the driver steps out on the right.
        Assert.Equal(GoatCameraMode.ThirdPersonCloseRight, Rig.mode);
        // The rig's target lies at a greater x than the car, on its right.
        Assert.True(Rig.target.position.x > Game.player.position.x);
        Wait(3);
        Assert.Equal(("Investigation", ToggleUIObjectsEnum.Investigation), (LevelState, Screen(Game.uiManager)));
        // Traffic is cleared for the investigation, and one clue marker is shown.
        Assert.Equal(0, Count("TrafficCar(Clone)"));
        Assert.Equal(1, Count("Marker"));
        Click("Marker");
        Assert.Equal("The engine is flooded, but it will start", Game.uiManager.description.text);
        Assert.Equal((GoatCameraMode.ClueClose, "Clue"), (Rig.mode, Rig.target.name));
        // A second click on the marker closes the description and returns the rig to the top-down
        // view of the target.
        Click("Marker");
        Assert.False(Game.uiManager.description.gameObject.activeSelf);
        Assert.Equal((GoatCameraMode.TopDown, Game.target), (Rig.mode, Rig.target));
        Click("PlaneMover");
        Wait(0.1f);
        Assert.Equal("BackupRideCutscene", LevelState);
        // Choosing a backup removes the markers.
        Assert.Equal(0, Count("Marker"));
    }

    [Theory]
    [InlineData(0, "DrivingAwayCutscene")]
    [InlineData(6, "Success")]
    [InlineData(1, "Failure")]
    public void DrivingAwayYourself(int level, string state)
    {
        Start();
        Investigate(level);
        Click("ManagerCar");
        Wait(0.1f);
        Assert.Equal(state, LevelState);
        // Only the failing row has a fail reason; the others leave the label empty.
        Assert.Equal(state == "Failure" ? "Sorry, but you cant help here" : "", Game.uiManager.failReasonLabel.text);
        // Only level 0 goes on to the driving-away phase.
        if (level != 0)
            return;
        Wait(3);
        // The player is now the StalledCar, unparented, driven by the external controller, without
        // MobileCarController, and with a new target at (4, 0, 120).
        Assert.Equal(("DrivingAway", "StalledCar", null), (LevelState, Game.player.name, Game.player.parent));
        Assert.Equal(CarDynamics.Controller.external, Game.player.GetComponent<CarDynamics>().controller);
        Assert.Null(Game.player.GetComponent<MobileCarController>());
        Assert.Equal(new Vector3(4, 0, 120), Game.target.position);
        Input.SetAxis("Throttle", 1);
        Wait(5);
        Assert.Equal("Success", LevelState);
    }

    [Fact]
    public void BackupRideWithTheWrongVehicleFailsAtTheCheckpoint()
    {
        Start();
        Investigate(1);
        Click("PeopleMover");
        Wait(1);
        // The backup vehicle becomes the player at (4, 0, 10).
        Assert.Equal(("PeopleMover(Clone)", new Vector3(4, 0, 10)), (Game.player.name, Game.player.position));
        // The investigating driver stays; a second one walks to the new vehicle.
        Assert.Equal(2, Count("Driver(Clone)"));
        Wait(1.5f);
        Assert.Equal("BackupRide", LevelState);
        // The checkpoint's collider is enabled for the backup ride.
        Assert.True(Game.target.Find("Checkpoint").GetComponent<Collider>().enabled);
        Input.SetAxis("Throttle", 1);
        Wait(3.5f);
        Assert.Equal(("Failure", ToggleUIObjectsEnum.GameOverScreen), (LevelState, Screen(Game.uiManager)));
        Assert.Equal("Sorry, but you cant help here", Game.uiManager.failReasonLabel.text);
        AudioSource sound = GameRoot.Sound.GetComponent<AudioSource>();
        // The failure plays the "Fail" clip.
        Assert.Equal((true, "Fail"), (sound.isPlaying, sound.clip.name));
    }

    [Fact]
    public void PassengersSucceedAndTheTimeOfBothRidesIsSpent()
    {
        Start();
        Investigate(4);
        // The time spent so far is saved after the investigation.
        float freeride = float.Parse(Pref(PlayerPrefsExt.PrefKeys.timeSpent));
        RideBackup("PeopleMover");
        Assert.Equal(("Success", ToggleUIObjectsEnum.Dashboard), (LevelState, Screen(Game.uiManager)));
        // The backup ride adds between 2.5 and 5 seconds to the saved time.
        Assert.InRange(float.Parse(Pref(PlayerPrefsExt.PrefKeys.timeSpent)) - freeride, 2.5f, 5);
        Assert.Equal("Points: 200", Commands.Find("MissionPoints").GetComponent<UILabel>().text);
        Assert.Equal("200", Pref(PlayerPrefsExt.PrefKeys.totalPlayerScore));
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(4));
        // Finishing level 4 completes it and opens level 5.
        Assert.Equal(CourseStatus.opened, SaveLoader.LoadLevelStatus(5));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ExtinguishPutsOutEveryFireOrTheCarBurns(bool putOut)
    {
        Start();
        Investigate(1);
        // Held during the investigation, a fire burns down only once Extinguish listens to it.
        Press("Fire", true);
        RideBackup("FireCar");
        Assert.Equal(("Extinguish", ToggleUIObjectsEnum.Observation), (LevelState, Screen(Game.uiManager)));
        // The fire car is stopped when Extinguish begins.
        Assert.Equal(Vector3.zero, Game.player.GetComponent<Rigidbody>().velocity);
        // The extinguisher is placed halfway between the player and the target.
        Assert.Equal((Game.player.position + Game.target.position) * 0.5f, Commands.Find("Extinguisher(Clone)").transform.position);
        // Two markers are shown here.
        Assert.Equal(2, Count("Marker"));
        if (!putOut)
        {
            // With nothing put out, 200 seconds ends in failure.
            Wait(200);
            Assert.Equal(("Failure", "Car was burned"), (LevelState, Game.uiManager.failReasonLabel.text));
            return;
        }
        Press("Fire", true);
        Wait(2.5f);
        Assert.Equal(1, Game.uiManager.Screens[8].stateOn.transform.childCount);
        Press("Fire", true, 1);
        Wait(2.5f);
        Assert.Equal("Success", LevelState);
    }

    [Fact]
    public void TowageDrivesThePlaneMoverToANewTarget()
    {
        Start();
        Investigate(2);
        RideBackup("PlaneMover");
        Assert.Equal("Towage", LevelState);
        Assert.Equal(0, Count("TrafficCar(Clone)"));
        Assert.Equal(("MoveTarget(Clone)", new Vector3(4, 0, 120)), (Game.target.name, Game.target.position));
        Input.SetAxis("Throttle", 1);
        Wait(4);
        Assert.Equal("Success", LevelState);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ChaseCatchesEveryRunnerOrTimeRunsOut(bool drive)
    {
        Start();
        Investigate(3);
        RideBackup("SecurityCar");
        Assert.Equal("Chase", LevelState);
        // The score is taken before the chase, so the catch bonus of 100 can be checked.
        int points = ScoreController.instance.points;
        Input.SetAxis(drive ? "Throttle" : "Brake", 1);
        Wait(drive ? 4 : 200);
        Assert.Equal(drive ? "Success" : "Failure", LevelState);
        if (drive)
            Assert.Equal(points + 100, ScoreController.instance.points);
    }

    [Fact]
    public void PauseStopsTimeAndRestartReloadsOnceAfterAReturnToTheMenu()
    {
        Start();
        Briefing(0);
        Game.OnStartPressed();
        Wait(3);
        Call("GameState", "OnPause");
        string timer = Game.uiManager.timerLabel.text;
        Wait(2);
        // While paused, time scale is 0, the Pause screen shows and the timer label does not
        // change.
        Assert.Equal((0f, ToggleUIObjectsEnum.Pause, timer), (Time.timeScale, Screen(Game.uiManager), Game.uiManager.timerLabel.text));
        Call("GameState", "OnPause");
        // A second OnPause resumes play.
        Assert.Equal((1f, ToggleUIObjectsEnum.GameScreen), (Time.timeScale, Screen(Game.uiManager)));
        Call("GameState", "OnPause");
        Call("GameState", "OnReturnToMenu");
        Wait(0.5f);
        Assert.Equal((StateEnum.MenuState, ToggleUIObjectsEnum.StartScreen), (GameRoot.instance.currentState.stateType, Screen(GameRoot.instance.states[0].GetComponent<MenuState>().uiManager)));
        // The return to the menu also stops the sound.
        Assert.False(GameRoot.Sound.GetComponent<AudioSource>().isPlaying);
        Briefing(0);
        // The log is cleared so that only the restart's dispose message is counted.
        log.Clear();
        Game.OnRestartPressed();
        Wait(1);
        Assert.Equal(1, log.Count(line => line == "GameManager > game disposed"));
        Assert.Equal("Briefing", LevelState);
        Transform hud = Game.uiManager.Screens[0].stateOn.transform;
        // The restart leaves exactly one NJGMap under the HUD.
        Assert.Single(Enumerable.Range(0, hud.childCount), i => hud.GetChild(i).name == "NJGMap");
        Call("GameState", "OnPause");
        // Pause still works after the restart.
        Assert.Equal(0f, Time.timeScale);
    }

    [Theory]
    [InlineData(11, -1, StateEnum.MenuState, 1)]
    [InlineData(0, -1, StateEnum.MenuState, 1)]
    [InlineData(5, 6, StateEnum.MenuState, 1)]
    [InlineData(0, 1, StateEnum.GameState, 3)]
    [InlineData(0, 1, StateEnum.GameState, 4)]
    public void NextLevelFollowsItsRules(int level, int opened, StateEnum state, int scene)
    {
        Start();
        // An opened value of -1 saves no level as opened.
        if (opened >= 0)
            SaveLoader.SaveLevelStatus(opened, CourseStatus.opened);
        Object.FindObjectOfType<LevelInController>().levels[1].info.scene = scene;
        // Scene 4 is registered as a city scene, so the row that points level 1 at scene 4 can
        // load it.
        EngineHost.RegisterScene(4, Scenes.BuildCity);
        Briefing(level);
        Call("GameState", "OnNextLevel");
        Wait(1);
        // The menu rows end in scene 1, and the game rows end in the scene set on level 1 at 730.
        Assert.Equal((state, state == StateEnum.MenuState ? 1 : scene), (GameRoot.instance.currentState.stateType, Application.loadedLevel));
        if (state == StateEnum.GameState)
            Assert.Equal((1, "Briefing"), (Game.levelIn.GetCurrentLevel().info.id, LevelState));
    }

    [Fact]
    public void ATruckHittingAPedestrianDestroysItOnce()
    {
        Start();
        Briefing(0);
        Game.OnStartPressed();
        Wait(2.5f);
        Transform prefab = Object.FindObjectOfType<LevelOutController>().pedestrianSpawner.prefab;
        // A pedestrian is placed on the path at z = 30, so the truck runs into it.
        Object.Instantiate(prefab.gameObject, new Vector3(0, 0, 30), Quaternion.identity);
        Input.SetAxis("Throttle", 1);
        Wait(3);
        // The hit is counted once: one pedestrian, 10 points saved, and 10 taken from the score.
        Assert.Equal(("1", "10", -10), (Pref(PlayerPrefsExt.PrefKeys.pedestriansHit), Pref(PlayerPrefsExt.PrefKeys.pedestriansHitPoints), ScoreController.instance.points));
    }

    [Fact]
    public void NonPlayableStateLoadsTheCutsceneScene()
    {
        Start();
        GameRoot.SetStateByType(StateEnum.NonPlayableState);
        Wait(0.1f);
        // The non-playable state loads scene 2.
        Assert.Equal((StateEnum.NonPlayableState, 2), (GameRoot.instance.currentState.stateType, Application.loadedLevel));
    }
}

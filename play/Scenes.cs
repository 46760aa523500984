/*
 * Builds each scene's objects in code, setting the component fields that the game scripts read.
 * Register gives EngineHost one builder per scene index. BuildRoot makes the persistent GameRoot
 * with its three states, sound, ads, the game and menu UIs, a SpawnKeeper with one vehicle per
 * Vehicles entry, and the LevelInController filled by Levels.Build. BuildMenu lays out the
 * showroom with its labels and bars. BuildCity makes the ground, traffic spawners, lighting,
 * camera rig, map, weather and one LevelOut per id in Levels.Ids. Template objects go under
 * parents that are set inactive, so they stay inactive in the hierarchy.
 */
using UnityEngine;
using static Build;

/// <summary>
/// The game's scenes, built in code with the inspector values a scene file would hold: 0 the
/// persistent root (states, managers, UI, levels and prefabs), 1 the menu with the showroom, 2 the
/// cutscene scene, 3 the city where the levels are played.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The order matters: it is the order of keeper.players, of the investigation buttons and of
    /// the vehicle spawn areas, and Answers is paired with it by index.
    /// </summary>
    static readonly SpawnType[] Vehicles =
    {
        SpawnType.ManagerCar, SpawnType.SecurityCar, SpawnType.FireCar, SpawnType.AmbulanceCar,
        SpawnType.PlaneMover, SpawnType.PeopleMover, SpawnType.Bus
    };

    /// <summary>
    /// Parallel to Vehicles: the button for Vehicles[i] gets Answers[i], so ManagerCar pairs with
    /// AnswerSelf and Bus with AnswerBus, and both arrays must keep the same length and order.
    /// </summary>
    static readonly ScoringObjectType[] Answers =
    {
        ScoringObjectType.AnswerSelf, ScoringObjectType.AnswerBackup, ScoringObjectType.AnswerFire,
        ScoringObjectType.AnswerAmbulance, ScoringObjectType.AnswerGarbage, ScoringObjectType.AnswerTaxi,
        ScoringObjectType.AnswerBus
    };

    public static void Register()
    {
        // Levels.Build and BuildCity set scene 3 in every LevelInfo, the index BuildCity is
        // registered under here.
        EngineHost.RegisterScene(0, BuildRoot);
        EngineHost.RegisterScene(1, BuildMenu);
        // Scene 2 holds only a camera named "Cutscene Camera"; it is not tagged MainCamera, so
        // Camera.main does not return it.
        EngineHost.RegisterScene(2, () => Obj("Cutscene Camera").AddComponent<Camera>());
        EngineHost.RegisterScene(3, BuildCity);
    }

    static void BuildRoot()
    {
        GameObject rootObject = Obj("GameRoot");
        var root = rootObject.AddComponent<GameRoot>();
        Transform r = rootObject.transform;
        var menu = Obj("MenuState", r).AddComponent<MenuState>();
        menu.stateType = StateEnum.MenuState;
        var game = Obj("GameState", r).AddComponent<GameState>();
        game.stateType = StateEnum.GameState;
        var cutscenes = Obj("NonPlayableState", r).AddComponent<NonPlayableState>();
        cutscenes.stateType = StateEnum.NonPlayableState;
        // The states are kept in the order menu, game, non-playable, each also marked with its
        // StateEnum, and the root starts in MenuState.
        root.states = new StateBase[] { menu, game, cutscenes };
        root.defaultState = StateEnum.MenuState;

        Transform prefabs = Obj("Prefabs", r).transform;
        // The parent is set inactive before any template is added, so every prefab created under
        // it is inactive in the hierarchy.
        prefabs.gameObject.SetActive(false);

        GameObject soundObject = Obj("SoundManager", r);
        // The AudioSource sits on the same object as SoundManager; Commands.Show reads it through
        // root.sound.GetComponent<AudioSource>().
        soundObject.AddComponent<AudioSource>();
        root.sound = soundObject.AddComponent<SoundManager>();
        root.sound.closeDoor = Clip("CloseDoor", 1);
        root.sound.startGame = new[] { Clip("Start1", 2), Clip("Start2", 2) };
        root.sound.duringGame = new[] { Clip("Chatter1", 3), Clip("Chatter2", 3) };
        root.sound.failMission = new[] { Clip("Fail", 2) };
        root.sound.completeMission = new[] { Clip("Win", 2) };

        root.adsManager = Obj("AdsManager", r).AddComponent<AdsManager>();
        root.adsManager.setupInfo = new AdSetupInfo { appKey = "local", videoLength = 5 };

        // Before the HUD's VirtualController, whose pressed buttons override the keyboard.
        Obj("KeyboardController", r).AddComponent<KeyboardController>();
        // root.ui and root.game.uiManager end up as the same GameUI instance.
        GameUI ui = BuildGameUI(r, prefabs);
        root.ui = ui;
        root.game = Obj("GameManager", r).AddComponent<GameManager>();
        root.game.uiManager = ui;
        // Under its state, so that leaving the menu hides it.
        menu.uiManager = BuildMenuUI(menu.transform);

        var keeper = Obj("SpawnKeeper", r).AddComponent<SpawnKeeper>();
        // One Driver and one Extinguisher serve as driver and tools for every vehicle built below,
        // and Levels uses the same driver for the stalled car.
        var driver = Obj("Driver", prefabs);
        driver.AddComponent<Animator>();
        driver.AddComponent<DriverBehavior>();
        Transform extinguisher = Prop("Extinguisher", prefabs).transform;
        keeper.players = new SpawnEntry[Vehicles.Length];
        for (int i = 0; i < Vehicles.Length; i++)
        {
            Transform vehicle = Vehicle(Vehicles[i].ToString(), prefabs, Vector3.zero, driver, extinguisher);
            // Only the SecurityCar gets a Collector.
            if (Vehicles[i] == SpawnType.SecurityCar)
                vehicle.gameObject.AddComponent<Collector>();
            // players[i] matches Vehicles[i], e.g. players[2] is the FireCar.
            keeper.players[i] = new SpawnEntry { type = Vehicles[i], transform = vehicle };
        }
        // The one move target has a map item and its own checkpoint, and it is the only entry in
        // keeper.targets.
        Transform moveTarget = Obj("MoveTarget", prefabs).transform;
        moveTarget.gameObject.AddComponent<NJGMapItem>();
        Checkpoint(moveTarget);
        keeper.targets = new[] { new SpawnEntry { type = SpawnType.MoveTarget, transform = moveTarget } };

        var levels = Obj("LevelInController", r).AddComponent<LevelInController>();
        // Levels.Build needs the keeper, prefabs and driver to exist already. The same
        // LevelInController then goes to both the menu and the game state, and the keeper becomes
        // the menu's player collection.
        levels.levels = Levels.Build(keeper, prefabs, driver);
        menu.playerCollection = keeper;
        menu.levelInController = levels;
        game.levelIn = levels;
    }

    /// <summary>Screens: 0 the HUD, 7 Investigation, 8 Observation, as the level states expect.</summary>
    static GameUI BuildGameUI(Transform r, Transform prefabs)
    {
        GameObject uiObject = Obj("GameUI", r);
        var ui = uiObject.AddComponent<GameUI>();
        Transform u = uiObject.transform;
        // Each entry's position in this array is its screen index. The code below uses 0
        // GameScreen for the HUD, 2 GameOverScreen, 3 Dashboard, 5 Briefing and 7 Investigation,
        // so reordering the array moves those children to other screens.
        ToggleUIObjectsEnum[] order =
        {
            ToggleUIObjectsEnum.GameScreen, ToggleUIObjectsEnum.Pause, ToggleUIObjectsEnum.GameOverScreen,
            ToggleUIObjectsEnum.Dashboard, ToggleUIObjectsEnum.Empty, ToggleUIObjectsEnum.Briefing,
            ToggleUIObjectsEnum.BackupSelect, ToggleUIObjectsEnum.Investigation, ToggleUIObjectsEnum.Observation
        };
        ui.Screens = new ToggleObject[order.Length];
        for (int i = 0; i < order.Length; i++)
            ui.Screens[i] = Screen(order[i], u);

        // Labels and controls are children of each screen's stateOn object.
        Transform hud = ui.Screens[0].stateOn.transform;
        ui.healthLabel = Label("Health", hud);
        ui.timerLabel = Label("Timer", hud);
        ui.speedLabel = Label("Speed", hud);
        ui.distanceLabel = Label("Distance", hud);
        // OutlawWarning and OutlawCounter are plain HUD objects; the counter also gets the UILabel
        // kept as outlawCounterLabel.
        ui.outlawWarning = Obj("OutlawWarning", hud);
        ui.outlawCounter = Obj("OutlawCounter", hud);
        ui.outlawCounterLabel = ui.outlawCounter.AddComponent<UILabel>();
        ui.steerArrows = Obj("SteerArrows", hud);
        var controller = ui.steerArrows.AddComponent<VirtualController>();
        // The four buttons are named Gas, Brake, SteerLeft and SteerRight, so the typed commands
        // can find them by name, e.g. "press Gas".
        controller.gasButton = Obj("Gas", ui.steerArrows.transform).AddComponent<NGUIPressListener>();
        controller.breakButton = Obj("Brake", ui.steerArrows.transform).AddComponent<NGUIPressListener>();
        controller.steerLeftButton = Obj("SteerLeft", ui.steerArrows.transform).AddComponent<NGUIPressListener>();
        controller.steerRightButton = Obj("SteerRight", ui.steerArrows.transform).AddComponent<NGUIPressListener>();

        ui.failReasonLabel = Label("FailReason", ui.Screens[2].stateOn.transform);
        Transform dashboard = ui.Screens[3].stateOn.transform;
        // Each dashboard label is built by Bound from a PlayerPrefs key and a format with one {0}
        // slot.
        Bound("MissionPoints", dashboard, PlayerPrefsExt.PrefKeys.missionPoints, "Points: {0}");
        Bound("PedestriansHit", dashboard, PlayerPrefsExt.PrefKeys.pedestriansHit, "Pedestrians hit: {0}");
        Bound("CarsHit", dashboard, PlayerPrefsExt.PrefKeys.carsHit, "Cars hit: {0}");
        Bound("TimeSpent", dashboard, PlayerPrefsExt.PrefKeys.timeSpent, "Time: {0}");
        // The briefing screen's only control is a StartButton with a UIButton.
        Obj("StartButton", ui.Screens[5].stateOn.transform).AddComponent<UIButton>();

        Transform investigation = ui.Screens[7].stateOn.transform;
        for (int i = 0; i < Vehicles.Length; i++)
        {
            // There is one BackupButton per vehicle, named after its SpawnType, so "click FireCar"
            // reaches the FireCar button, whose answer is AnswerFire.
            var button = Obj(Vehicles[i].ToString(), investigation).AddComponent<BackupButton>();
            button.backup = Vehicles[i];
            button.answer = Answers[i];
        }
        // The description label hangs off the GameUI object rather than a screen and starts
        // inactive; Commands.Show prints its text only while it is active.
        ui.description = Label("Description", u);
        ui.description.gameObject.SetActive(false);
        // The clue marker is built under the inactive prefabs parent with a GoatCameraTarget, and
        // GameUI keeps its Marker3D as clueMarker.
        GameObject marker = Obj("Marker", prefabs);
        marker.AddComponent<GoatCameraTarget>();
        ui.clueMarker = marker.AddComponent<Marker3D>();
        return ui;
    }

    /// <summary>Screens: the showroom's buttons on 7 Showroom, the upgrade's on 8 PurchaseConfirmScreen.</summary>
    static MenuUI BuildMenuUI(Transform parent)
    {
        GameObject uiObject = Obj("MenuUI", parent);
        var ui = uiObject.AddComponent<MenuUI>();
        // As in BuildGameUI, the array position is the screen index; 7 and 8 are filled below and
        // 10 is Empty.
        ToggleUIObjectsEnum[] order =
        {
            ToggleUIObjectsEnum.StartScreen, ToggleUIObjectsEnum.LocationSelect, ToggleUIObjectsEnum.GoProScreen,
            ToggleUIObjectsEnum.Summer, ToggleUIObjectsEnum.Winter, ToggleUIObjectsEnum.Settings,
            ToggleUIObjectsEnum.Loading, ToggleUIObjectsEnum.Showroom, ToggleUIObjectsEnum.PurchaseConfirmScreen,
            ToggleUIObjectsEnum.ConfirmWatchVideoScreen, ToggleUIObjectsEnum.Empty
        };
        ui.Screens = new ToggleObject[order.Length];
        for (int i = 0; i < order.Length; i++)
            ui.Screens[i] = Screen(order[i], uiObject.transform);
        Transform showroom = ui.Screens[7].stateOn.transform;
        Obj("Next", showroom).AddComponent<SelectShowObject>();
        // Next and Previous both use SelectShowObject and differ only in previous being true.
        Obj("Previous", showroom).AddComponent<SelectShowObject>().previous = true;
        Obj("PurchaseUpgrade", ui.Screens[8].stateOn.transform).AddComponent<PurchaseUpgrade>();
        return ui;
    }

    /// <summary>A drivable vehicle: the car physics take its input from MobileControllerAdapter.</summary>
    public static Transform Vehicle(string name, Transform parent, Vector3 position, GameObject driver, Transform tools)
    {
        // A 2 by 1.5 by 4 box, with the driver door as a child at (-1.2, 0, 0.5).
        GameObject go = Box(name, parent, position, new Vector3(2, 1.5f, 4));
        var truck = go.AddComponent<Truck>();
        truck.driverDoor = Obj("DriverDoor", go.transform, -1.2f, 0, 0.5f).transform;
        // driver and tools are the shared objects passed in, so every vehicle refers to the same
        // driver and extinguisher; tools is null for the stalled car.
        truck.driver = driver;
        truck.tools = tools;
        go.AddComponent<CarDynamics>().controller = CarDynamics.Controller.external;
        go.AddComponent<Drivetrain>();
        go.AddComponent<MobileControllerAdapter>();
        go.AddComponent<NJGMapItem>();
        return go.transform;
    }

    /// <summary>A trigger the vehicle has to reach with its centre; it scores a Checkpoint.</summary>
    public static void Checkpoint(Transform parent)
    {
        // A 12 by 4 by 12 trigger at the parent's position, so a vehicle's centre must come within
        // 6 units of it along x and z.
        GameObject go = Box("Checkpoint", parent, Vector3.zero, new Vector3(12, 4, 12), true);
        var checkpoint = go.AddComponent<CollectableDestruction>();
        checkpoint.type = ScoringObjectType.Checkpoint;
        checkpoint.points = 100;
        // This relies on Box having given the object a Rigidbody; making it kinematic means
        // physics does not move the trigger.
        go.GetComponent<Rigidbody>().isKinematic = true;
    }

    static void BuildMenu()
    {
        // Tagged MainCamera so that Camera.main finds it while the menu is loaded.
        GameObject cameraObject = Obj("Main Camera", null, 0, 2, -10);
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.AddComponent<AudioListener>();

        Prop("Turntable", null).AddComponent<ObjectRotator>().rotationSpeed = 0.5f;
        GameObject showroom = Obj("Showroom");
        // The three showroom cars differ only in name, speed and damage, which are held in
        // CarStats.
        showroom.AddComponent<ShowroomSelector>().offset = 20;
        ShowroomCar(showroom.transform, "Patrol", 180, 40);
        ShowroomCar(showroom.transform, "Van", 140, 60);
        ShowroomCar(showroom.transform, "Tow", 120, 90);

        Obj("SpeedLabel").AddComponent<UILabel>().gameObject.AddComponent<CarSpeedLabelBehavior>();
        Obj("DamageLabel").AddComponent<UILabel>().gameObject.AddComponent<CarDamageLabelBehavior>();
        GameObject speedBar = Obj("SpeedBar");
        speedBar.AddComponent<UIProgressBar>();
        // The bars get maxima of 300 for speed and 100 for damage; the showroom values, 120 to 180
        // speed and 40 to 90 damage, all lie below them.
        speedBar.AddComponent<ProgressBarBehavior>().maxSpeedValue = 300;
        GameObject damageBar = Obj("DamageBar");
        damageBar.AddComponent<UIProgressBar>();
        damageBar.AddComponent<DamageProgressBarBehavior>().maxDamageValue = 100;
        Obj("PlayButton").AddComponent<PlayButtonBehavior>().rotation = 90;
        // Money and car name are labels without a parent, bound to the totalPlayerScore and
        // carName prefs with a bare {0} format.
        Bound("MoneyLabel", null, PlayerPrefsExt.PrefKeys.totalPlayerScore, "{0}");
        Bound("CarNameLabel", null, PlayerPrefsExt.PrefKeys.carName, "{0}");
    }

    static void ShowroomCar(Transform showroom, string name, float speed, float damage)
    {
        GameObject car = Prop(name, showroom);
        var stats = car.AddComponent<CarStats>();
        stats.name = name;
        stats.speed = speed;
        stats.damage = damage;
        stats.original = car.transform;
        car.AddComponent<UpgradeUnitImposter>();
    }

    public static void BuildCity()
    {
        Box("Ground", null, new Vector3(0, -1, 0), new Vector3(1000, 1, 1000));
        // The city's templates go under their own inactive parent, separate from the root scene's
        // prefabs.
        Transform prefabs = Obj("CityPrefabs").transform;
        prefabs.gameObject.SetActive(false);
        // One smoke prop and one crash clip are shared by both traffic templates.
        GameObject smoke = Prop("Smoke", prefabs);
        AudioClip crash = Clip("Crash", 1);

        GameObject levelOut = Obj("LevelOutController");
        var controller = levelOut.AddComponent<LevelOutController>();
        // Both factories are scene objects; every id gets withMoveTarget except NoMoveTargetLevel,
        // e.g. ids[6] is 6 and gets withoutMoveTarget.
        Factory withMoveTarget = CityFactory("Factory", true);
        Factory withoutMoveTarget = CityFactory("FactoryNoMoveTarget", false);
        int[] ids = Levels.Ids;
        controller.levels = new LevelOut[ids.Length];
        // controller.levels follows Levels.Ids one to one, and each LevelInfo here sets only id
        // and scene.
        for (int i = 0; i < ids.Length; i++)
            controller.levels[i] = new LevelOut
            {
                info = new LevelInfo { id = ids[i], scene = 3 },
                factory = ids[i] == Levels.NoMoveTargetLevel ? withoutMoveTarget : withMoveTarget
            };
        // Pedestrians are 0.6 by 1.5 by 1.2 boxes worth 10 points, at most 5, from a spawner at x
        // -150; cars are 2 by 1.5 by 4 boxes worth 20 points, at most 10, from a spawner at x 0.
        controller.pedestrianSpawner = Spawner("PedestrianSpawner", -150, Traffic("Pedestrian", prefabs, 0.6f, ScoringObjectType.Pedestrian, 10, smoke, crash), 5);
        controller.carSpawner = Spawner("CarSpawner", 0, Traffic("TrafficCar", prefabs, 2, ScoringObjectType.Car, 20, smoke, crash), 10);
        controller.directionalLight = Obj("Sun").AddComponent<Light>();
        // Two times of day, daytime and evening, each with ambient, fog and directional light
        // colours.
        controller.timeOfDay = new[]
        {
            new TimeOfDay { type = TimeOfDayType.daytime, ambientLightColor = new Color(0.8f, 0.8f, 0.8f), fogColor = new Color(0.7f, 0.8f, 0.9f), directionLightColor = new Color(1, 0.95f, 0.85f) },
            new TimeOfDay { type = TimeOfDayType.evening, ambientLightColor = new Color(0.2f, 0.2f, 0.35f), fogColor = new Color(0.15f, 0.15f, 0.25f), directionLightColor = new Color(1, 0.55f, 0.3f) }
        };

        GameObject rig = Obj("CameraRig");
        rig.AddComponent<GoatCamera>();
        // The camera is a child of the GoatCamera rig and is tagged MainCamera, so Camera.main
        // returns it.
        GameObject mainCamera = Obj("Main Camera", rig.transform);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<AudioListener>();

        GameObject map = Obj("NJGMap");
        map.AddComponent<NJGMap>();
        // The minimap object sits 100 units up, under the map object.
        Obj("MiniMap", map.transform, 0, 100, 0).AddComponent<NJGMiniMap>();

        var weatherManager = Obj("WeatherManager").AddComponent<WeatherManager>();
        WeatherType[] types = { WeatherType.Clear, WeatherType.Rain, WeatherType.Snow, WeatherType.Fog };
        weatherManager.weathers = new Weather[types.Length];
        // There is one Weather per WeatherType the levels use, each an inactive template under the
        // city prefabs with its effect prop also inactive; weathers[i] matches types[i].
        for (int i = 0; i < types.Length; i++)
        {
            var weather = Obj(types[i].ToString(), prefabs).AddComponent<Weather>();
            weather.type = types[i];
            weather.effect = Prop(types[i] + "Effect", weather.transform);
            weather.effect.SetActive(false);
            weatherManager.weathers[i] = weather;
        }

        Obj("ScoreController").AddComponent<ScoreController>();
        Obj("SettingsController").AddComponent<SettingsController>().virtualInput = true;
        Obj("TrafficOutlawMonitor").AddComponent<TrafficOutlawMonitor>();
        Obj("Effects").AddComponent<PathologicalGames.SpawnPool>().poolName = "Effects";
    }

    /// <summary>
    /// Spawn areas along the road: the ManagerCar at the start, the backup vehicles in the next lane,
    /// the incident ahead on the right and the move target beyond it.
    /// </summary>
    static Factory CityFactory(string name, bool moveTarget)
    {
        GameObject go = Obj(name);
        var factory = go.AddComponent<Factory>();
        var areas = new System.Collections.Generic.List<SpawnEntry>();
        // ManagerCar spawns at the factory origin and every other vehicle at (4, 0, 10), all on
        // the same spot. The target is at (3, 0, 60) and, when asked for, the move target at (4,
        // 0, 120).
        foreach (SpawnType type in Vehicles)
            areas.Add(Area(go.transform, type, type == SpawnType.ManagerCar ? 0 : 4, type == SpawnType.ManagerCar ? 0 : 10));
        areas.Add(Area(go.transform, SpawnType.Target, 3, 60));
        if (moveTarget)
            areas.Add(Area(go.transform, SpawnType.MoveTarget, 4, 120));
        factory.spawnAreas = areas.ToArray();
        return factory;
    }

    static SpawnEntry Area(Transform parent, SpawnType type, float x, float z)
    {
        // Each area is an empty child named after its type, e.g. "TargetArea".
        return new SpawnEntry { type = type, transform = Obj(type + "Area", parent, x, 0, z).transform };
    }

    static Transform Traffic(string name, Transform parent, float width, ScoringObjectType type, int points, GameObject effect, AudioClip sound)
    {
        // The box is width wide and twice that long, e.g. width 2 gives 2 by 1.5 by 4.
        GameObject go = Box(name, parent, Vector3.zero, new Vector3(width, 1.5f, width * 2));
        var destruction = go.AddComponent<AverageDestruction>();
        destruction.type = type;
        destruction.points = points;
        destruction.effect = effect;
        destruction.sound = sound;
        return go.transform;
    }

    static NavAISpawner Spawner(string name, float x, Transform prefab, int amount)
    {
        // The spawner has no parent and is placed at the given x.
        var spawner = Obj(name, null, x).AddComponent<NavAISpawner>();
        spawner.prefab = prefab;
        spawner.maxSpawnAmount = amount;
        return spawner;
    }
}

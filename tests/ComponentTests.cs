/*
 * Exercises input components and small behaviours in two ways: some tests start the game and play
 * level 0 through Briefing and Game.OnStartPressed, and others build bare objects with Add and
 * drive them with SendMessage. Input goes in through Input.SetAxis, SetButton, mousePosition and
 * touches. EngineHost.Frame or Wait then advances the engine so the components read that input.
 * Results are read back from the static VirtualInput, UI labels, transforms, the log and
 * PlayerPrefs. Static state such as VirtualInput.playerInput and PlayerPrefsExt.onPrefChanged is
 * restored in finally blocks so the changes do not outlast the test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using K = PlayerPrefsExt.PrefKeys;
using Object = UnityEngine.Object;

/// <summary>
/// The input components and small behaviours a scene designer puts on objects, played in the scenes
/// that hold them or built as a scene would; PlayerPrefsExt and SoundManager called as other code does.
/// </summary>
public class ComponentTests : GameTest
{
    static float Axis(VirtualInput.Axis axis) { return VirtualInput.GetAxis(axis); }
    /// <summary>
    /// The pair is (Vertical, Horizontal), so (0.75f, -1f) below means vertical 0.75 and horizontal
    /// -1.
    /// </summary>
    static (float, float) Axes { get { return (Axis(VirtualInput.Axis.Vertical), Axis(VirtualInput.Axis.Horizontal)); } }

    /// <summary>
    /// The pair is (Siren, FirstPersonView), as read by GetButton.
    /// </summary>
    static (bool, bool) Switches { get { return (VirtualInput.GetButton(VirtualInput.Button.Siren), VirtualInput.GetButton(VirtualInput.Button.FirstPersonView)); } }

    /// <summary>
    /// Builds a new object through Build.Obj, optionally under parent, and returns the freshly
    /// added component.
    /// </summary>
    static T Add<T>(string name, Transform parent = null) where T : Component { return Build.Obj(name, parent).AddComponent<T>(); }

    /// <summary>In level 0, from its briefing to Freeride with the keyboard.</summary>
    static void Drive(bool steerArrows)
    {
        Briefing(0);
        // The steer-arrow choice is set before the start press, so the driving that follows uses
        // the chosen input.
        SettingsController.instance.virtualInput = steerArrows;
        Game.OnStartPressed();
        // Gives the start sequence 2.5 seconds, the same pause the level tests take before they
        // drive.
        Wait(2.5f);
    }

    [Fact]
    public void KeyboardDrivesTheCarAndItsSpeedShows()
    {
        Start();
        Drive(false);
        Input.SetAxis("Throttle", 1);
        Wait(2);
        Assert.NotEqual("0", Game.uiManager.speedLabel.text);
        Assert.True(Game.player.position.z > 10);
        // With Throttle still 1, a Brake of 0.25 leaves the vertical axis at 1 - 0.25 = 0.75.
        Input.SetAxis("Brake", 0.25f);
        Input.SetAxis("Horizontal", -1);
        Input.SetButton("Fire1", true);
        // One frame is needed before VirtualInput reflects the keys set above.
        EngineHost.Frame();
        Assert.Equal((0.75f, -1f), Axes);
        // Fire1 reports the Right button.
        Assert.Equal((true, false), (VirtualInput.GetButton(VirtualInput.Button.Right), VirtualInput.GetButton(VirtualInput.Button.Left)));
        Input.SetButton("Jump", true);
        EngineHost.Frame();
        // Fire1 is still held, yet once Jump is pressed only Left reads true, so the two are never
        // reported together.
        Assert.Equal((false, true), (VirtualInput.GetButton(VirtualInput.Button.Right), VirtualInput.GetButton(VirtualInput.Button.Left)));
    }

    [Fact]
    public void SteerArrowsOverrideTheKeyboardAndSwitchesFlip()
    {
        Start();
        Drive(true);
        Input.SetAxis("Horizontal", 0.5f);
        Press("Gas", true);
        EngineHost.Frame();
        // No steer arrow is pressed yet, so the keyboard's 0.5 still reaches the horizontal axis
        // while Gas gives vertical 1.
        Assert.Equal((1f, 0.5f), Axes);
        Wait(1);
        Assert.NotEqual("0", Game.uiManager.speedLabel.text);
        Press("Brake", true);
        Press("SteerRight", true);
        EngineHost.Frame();
        // Brake turns vertical to -1, and SteerRight replaces the keyboard's 0.5 with 1.
        Assert.Equal((-1f, 1f), Axes);
        Press("SteerLeft", true);
        EngineHost.Frame();
        // The arrow pressed last wins: SteerLeft gives -1 although SteerRight was pressed before
        // it.
        Assert.Equal((-1f, -1f), Axes);
        var before = Switches;
        // The loop runs twice. The first pair of calls must flip both switches and the second must
        // restore them, which proves each call toggles.
        foreach (var expected in new[] { (!before.Item1, !before.Item2), before })
        {
            Call("VirtualController", "SwitchSiren");
            Call("VirtualController", "SwitchView");
            Assert.Equal(expected, Switches);
        }
    }

    [Fact]
    public void TintedButtonsSetTheAxes()
    {
        // No scene is loaded; the controller and its four buttons are built by hand.
        var controller = Add<JoystickAndButtonController>("Controller");
        var buttons = new Dictionary<string, UIButton>();
        foreach (string name in new[] { "Left", "Right", "Forward", "Backward" })
        {
            buttons[name] = Add<UIButton>(name, controller.transform);
            buttons[name].gameObject.AddComponent<UITexture>();
        }
        (controller.leftButton, controller.rightButton, controller.forwardButton, controller.backwardButton)
            = (buttons["Left"], buttons["Right"], buttons["Forward"], buttons["Backward"]);
        buttons["Right"].SendMessage("OnPress", true);
        buttons["Backward"].SendMessage("OnPress", true);
        EngineHost.Frame();
        // Backward gives vertical +1 and Right gives horizontal +1.
        Assert.Equal((1f, 1f), Axes);
        buttons["Left"].SendMessage("OnPress", true);
        buttons["Forward"].SendMessage("OnPress", true);
        EngineHost.Frame();
        // With opposite buttons held on both axes, each pair cancels to 0.
        Assert.Equal((0f, 0f), Axes);
        buttons["Right"].SendMessage("OnPress", false);
        buttons["Backward"].SendMessage("OnPress", false);
        EngineHost.Frame();
        // Only Left and Forward remain held, giving -1 on both axes, so Forward is the negative
        // vertical.
        Assert.Equal((-1f, -1f), Axes);
        // Without tilt buttons the steering buttons still set their axis.
        (controller.forwardButton, controller.backwardButton) = (null, null);
        buttons["Left"].SendMessage("OnPress", false);
        EngineHost.Frame();
        // Horizontal drops to 0 as Left is released, while vertical keeps its last -1 because
        // nothing writes it once both tilt buttons are null.
        Assert.Equal((-1f, 0f), Axes);
    }

    [Fact]
    public void MovementButtonsSetTheirSignAndFallBackToTheInputAxis()
    {
        var down = Add<MovementButton>("Down");
        down.movementAxis = VirtualInput.Axis.Vertical;
        down.sign = DirectionSign.Negative;
        var right = Add<MovementButton>("Right");
        right.movementAxis = VirtualInput.Axis.Horizontal;
        right.sign = DirectionSign.Positive;
        down.SendMessage("OnPress", true);
        right.SendMessage("OnPress", true);
        // No frame passes before the check, so OnPress writes the signed value to the axis at
        // once.
        Assert.Equal((-1f, 1f), Axes);
        Input.SetAxis("Vertical", 0.3f);
        down.SendMessage("OnPress", false);
        right.SendMessage("OnPress", false);
        // On release, vertical falls back to the keyboard's 0.3, and horizontal falls back to 0
        // because no horizontal key is set.
        Assert.Equal((0.3f, 0f), Axes);
    }

    [Fact]
    public void TouchJoystickFollowsTheDragWithinItsCircleAndRecentres()
    {
        var camera = Add<Camera>("UICamera");
        camera.orthographic = true;
        // An orthographic size of half the pixel height makes one world unit equal one screen
        // pixel, so the offsets below are in pixels.
        camera.orthographicSize = camera.pixelHeight / 2;
        var joystick = Add<TouchJoystick>("Joystick");
        joystick.back = Add<UIWidget>("Back", joystick.transform);
        joystick.thumb = Add<UIWidget>("Thumb", joystick.back.transform);
        EngineHost.Frame();
        // In NGUI, touch ID -1 is the left mouse button, so the joystick tracks
        // Input.mousePosition.
        UICamera.currentTouchID = -1;
        joystick.OnThumbPress();
        Vector3 centre = new Vector3(camera.pixelWidth / 2, camera.pixelHeight / 2, 0);
        Input.mousePosition = centre + new Vector3(30, -40, 0);
        EngineHost.Frame();
        // The offset (30, -40) has length 50, and dividing by the radius of 50 gives (0.6, -0.8).
        Assert.Equal(new Vector2(0.6f, -0.8f), joystick.axis);
        Input.mousePosition = centre + new Vector3(100, 0, 0);
        EngineHost.Frame();
        // An offset of 100 lies beyond the radius of 50, so the axis is clamped to length 1 and
        // the thumb stops at 50 pixels.
        Assert.Equal((new Vector2(1, 0), new Vector3(50, 0, 0)), (joystick.axis, joystick.thumb.transform.localPosition));
        joystick.OnThumbRelease();
        EngineHost.Frame();
        Assert.Equal((Vector2.zero, Vector3.zero), (joystick.axis, joystick.thumb.transform.localPosition));
        // The second finger holds the thumb and the first is lifted: it follows its own finger.
        UICamera.currentTouchID = 1;
        joystick.OnThumbPress();
        Input.SetTouches(new Touch { fingerId = 1, position = centre + new Vector3(0, 25, 0) });
        EngineHost.Frame();
        // The touch is 25 pixels up, and 25 / 50 gives 0.5 on y.
        Assert.Equal(new Vector2(0, 0.5f), joystick.axis);
    }

    [Fact]
    public void WithoutPlayerInputAxesReadZeroButAreKept()
    {
        VirtualInput.SetAxis(VirtualInput.Axis.Vertical, 0.7f);
        VirtualInput.SetButton(VirtualInput.Button.Siren, true);
        VirtualInput.SetButtonDown(VirtualInput.Button.Left, true);
        // Turning player input off affects only axes: both buttons set above must still read true.
        VirtualInput.playerInput = false;
        try
        {
            Assert.Equal(0, Axis(VirtualInput.Axis.Vertical));
            Assert.True(VirtualInput.GetButton(VirtualInput.Button.Siren) && VirtualInput.GetButtonDown(VirtualInput.Button.Left));
        }
        finally
        {
            VirtualInput.playerInput = true;
            // The button-down flag is cleared along with restoring playerInput, so neither change
            // outlasts this test.
            VirtualInput.SetButtonDown(VirtualInput.Button.Left, false);
        }
        // The axis value was kept while hidden, and it reads 0.7 again once input is back on.
        Assert.Equal(0.7f, Axis(VirtualInput.Axis.Vertical));
    }

    [Fact]
    public void SmallBehavioursFollowTurnAndAnimate()
    {
        Start();
        Transform turntable = Commands.Find("Turntable").transform;
        Quaternion before = turntable.rotation;
        Transform target = new GameObject("Car").transform;
        (target.position, target.rotation) = (new Vector3(5, 2, 7), Quaternion.Euler(0, 90, 0));
        var map = Add<Minimap>("MinimapCamera");
        (map.transform.position, map.transform.rotation) = (new Vector3(0, 50, 0), Quaternion.Euler(60, 0, 0));
        map.target = target;
        var spinner = Add<GameObjectRotator>("Spinner");
        spinner.speed = 90;
        var aiming = Add<Animator>("Trooper");
        aiming.gameObject.AddComponent<TrooperBehavior>().aim = true;
        var idle = Add<Animator>("Trooper");
        idle.gameObject.AddComponent<TrooperBehavior>();
        Wait(1);
        // After one second the turntable has turned 0.5 radians, about 28.6 degrees, checked to
        // one decimal place.
        Assert.Equal(0.5f * Mathf.Rad2Deg, Quaternion.Angle(before, turntable.rotation), 1);
        // The minimap takes the target's x and z but keeps its own height of 50, and it adds the
        // target's 90° yaw to its own 60° pitch.
        Assert.Equal((new Vector3(5, 50, 7), Quaternion.Euler(60, 90, 0)), (map.transform.position, map.transform.rotation));
        // At speed 90 for one second, the spinner turns 90° about z.
        Assert.Equal(Quaternion.Euler(0, 0, 90), spinner.transform.rotation);
        // A TrooperBehavior with aim set sets the Aim flag, while one left at its default sets
        // Idle instead.
        Assert.Equal((true, false, false, true), (aiming.GetBool("Aim"), aiming.GetBool("Idle"), idle.GetBool("Aim"), idle.GetBool("Idle")));
        Briefing(0);
        Game.OnStartPressed();
        Wait(0.5f);
        Assert.Equal(1, Commands.Find("Driver(Clone)").GetComponent<Animator>().GetFloat("Speed"));
    }

    [Fact]
    public void WeatherIsMadePlayedAndFollowsOrItsLackIsLogged()
    {
        var manager = Add<WeatherManager>("WeatherManager");
        Transform prefabs = new GameObject("Prefabs").transform;
        // The inactive parent keeps both templates out of FindObjectOfType, so the search below
        // can find only the copy the manager makes.
        prefabs.gameObject.SetActive(false);
        var snow = Add<Weather>("Snow", prefabs);
        snow.type = WeatherType.Snow;
        snow.effect = Build.Obj("SnowEffect", snow.transform);
        snow.effect.SetActive(false);
        manager.weathers = new[] { Add<Weather>("Clear", prefabs), snow };
        manager.SetWeather(WeatherType.Snow);
        manager.PlayWeather();
        var player = new GameObject("Player");
        player.transform.position = new Vector3(10, 0, 20);
        manager.SetTarget = player;
        // One frame is needed for the copy to move to the target set on the line before.
        EngineHost.Frame();
        Weather made = Object.FindObjectOfType<Weather>();
        // The copy is parented to the manager and its effect is switched on, while the template's
        // effect stays off.
        Assert.Equal((WeatherType.Snow, manager.transform, true, false), (made.type, made.transform.parent, made.effect.activeSelf, snow.effect.activeSelf));
        Assert.Equal(player.transform.position, made.transform.position);
        Add<WeatherManager>("Empty").PlayWeather();
        // A manager with no weathers logs this error instead of making anything.
        Assert.Contains("Error: WeatherManager -> PlayWeather -> Weather is not set!", log);
    }

    [Fact]
    public void LevelOutputSetsTheTimeOfDayAndSpawnsOnItsFactory()
    {
        Start();
        Briefing(0);
        var controller = Object.FindObjectOfType<LevelOutController>();
        Assert.Equal((new Color(0.8f, 0.8f, 0.8f), new Color(0.7f, 0.8f, 0.9f)), (RenderSettings.ambientSkyColor, RenderSettings.fogColor));
        // Id 6 is accepted, but 42 is rejected and does not replace the current level, which stays
        // 6.
        Assert.True(controller.SelectLevelOutput(new LevelInfo { id = 6 }));
        Assert.False(controller.SelectLevelOutput(new LevelInfo { id = 42 }));
        Assert.Equal(6, controller.GetCurrentLevel.info.id);
        // Selecting level 6 replaced the level 0 ambient and fog colours and also set the
        // directional light's colour.
        Assert.Equal((new Color(0.2f, 0.2f, 0.35f), new Color(0.15f, 0.15f, 0.25f), new Color(1, 0.55f, 0.3f)),
            (RenderSettings.ambientSkyColor, RenderSettings.fogColor, controller.directionalLight.color));
        Transform spawned = controller.GenerateSpawnByType(new GameObject("Van").transform, SpawnType.FireCar);
        // The spawned van is moved onto the FireCar spawn area of the current level's factory.
        Assert.Equal(controller.GetCurrentLevel.factory.GetSpawnAreaByType(SpawnType.FireCar).position, spawned.position);
    }

    [Fact]
    public void PrefsAreCachedSavedInBatchesAndSurviveARestart()
    {
        // The prefs file is read straight from disk to see when a save has been written.
        string file = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
        var heard = new List<(K, string)>();
        PlayerPrefsExt.PrefChanged listener = (key, value) => heard.Add((key, value));
        // Prefs are loaded before the listener is added, so the loading raises nothing into heard.
        PlayerPrefsExt.LoadPrefs();
        PlayerPrefsExt.onPrefChanged += listener;
        try
        {
            PlayerPrefsExt.SetInt(K.carsHit, 3);
            // A single change raises exactly one event, carrying the value as the string "3", and
            // it is also stored in PlayerPrefs as a string.
            Assert.Equal(((K.carsHit, "3"), "3"), (Assert.Single(heard), PlayerPrefs.GetString("carsHit")));
            PlayerPrefsExt.StartBatchEditing();
            PlayerPrefsExt.SetEnumArray(K.level, new[] { WeatherType.Rain, WeatherType.Fog });
            PlayerPrefsExt.SetEnumArray(K.trafficOutlaw, new[] { 4, 5 });
            // While batch editing is on, changes are not written to the file.
            Assert.DoesNotContain("trafficOutlaw", File.ReadAllText(file));
            PlayerPrefsExt.EndBatchEditing();
            // EndBatchEditing writes them out.
            Assert.Contains("trafficOutlaw", File.ReadAllText(file));
        }
        finally
        {
            // The event is static, so the listener is removed even when an assertion fails.
            PlayerPrefsExt.onPrefChanged -= listener;
        }
        PlayerPrefsExt.Set("Patrol", 2);
        EngineHost.Reset();
        // After the reset, only what was saved to the file can come back.
        PlayerPrefsExt.LoadPrefs();
        Assert.Equal(3, PlayerPrefsExt.GetInt(K.carsHit));
        Assert.Equal(new[] { WeatherType.Rain, WeatherType.Fog }, PlayerPrefsExt.GetEnumArray<WeatherType>(K.level));
        Assert.Equal(new[] { 4, 5 }, PlayerPrefsExt.GetArray<int>(K.trafficOutlaw));
        // "Patrol" was saved and reads 2, while "Tow" was never set and gives its default of 1.
        Assert.Equal((2, 1), (PlayerPrefsExt.Get("Patrol", 1), PlayerPrefsExt.Get("Tow", 1)));
        // Keys never saved are loaded as empty and read as their defaults.
        Assert.Equal((7, 1.5f, 9L, 4, true), (PlayerPrefsExt.GetInt(K.missionPoints, 7), PlayerPrefsExt.GetFloat(K.timeSpent, 1.5f),
            PlayerPrefsExt.GetLong(K.totalScorePoints, 9), PlayerPrefsExt.Get(K.selectedCarLevel, 4), PlayerPrefsExt.Get(K.firstStart, true)));
        // A key that was never saved gives an empty array, not null.
        Assert.Empty(PlayerPrefsExt.GetArray<int>(K.pedestriansHit));
        Assert.Empty(PlayerPrefsExt.GetEnumArray<WeatherType>(K.carName));
    }

    [Fact]
    public void SoundPlaysTheDoorThenAStartClipAndRaisesPlayEnd()
    {
        Start();
        SoundManager sound = GameRoot.Sound;
        AudioSource source = sound.GetComponent<AudioSource>();
        int ended = 0;
        sound.PlayEnd += () => ended++;
        sound.PlayStartGameRandom();
        // The door clip starts at once.
        Assert.Equal(("CloseDoor", true), (source.clip.name, source.isPlaying));
        Wait(0.6f);
        // After 0.6 seconds a clip whose name starts with "Start" has replaced the door clip.
        Assert.StartsWith("Start", source.clip.name);
        sound.PlayAmbient();
        // A call to PlayAmbient during the start clip leaves that clip playing.
        Assert.StartsWith("Start", source.clip.name);
        Wait(1.9f);
        Assert.Equal(0, ended);
        Wait(0.2f);
        // PlayEnd fires once, between 2.5 and 2.7 seconds after the start, and playback has
        // stopped by then.
        Assert.Equal((1, false), (ended, source.isPlaying));
        sound.PlayAmbient();
        // With the start sequence over, ambient now plays a "Chatter" clip.
        Assert.StartsWith("Chatter", source.clip.name);
    }
}

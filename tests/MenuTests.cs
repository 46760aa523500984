/*
 * Drives the running game through its menu the way a player would and checks the screens, saved
 * prefs, labels, camera angle and showroom cars after each step. Each test calls Start to reach
 * the menu, then uses Call, Click and Wait to advance it, and reads results through the Menu,
 * State, Level, Text, Yaw and CarsShown helpers. Prefs set before Start, such as the starting
 * money, are what the menu loads. Restart checks that saved progress survives and that one-off
 * scenes are not replayed.
 */
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using K = PlayerPrefsExt.PrefKeys;

/// <summary>The menu jobs: start, first start, closing levels, screens, showroom, upgrade, videos, music, labels.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Looks up the MenuState object again on every access, so it stays valid after Restart and
    /// reads null-free only while a MenuState exists.
    /// </summary>
    static MenuUI Menu { get { return Object.FindObjectOfType<MenuState>().uiManager; } }
    static string State { get { return GameRoot.instance.currentState.stateType.ToString(); } }
    /// <summary>
    /// The id of the level now loaded, used to tell which cutscene level the game jumped into.
    /// </summary>
    static int Level { get { return Game.levelIn.GetCurrentLevel().info.id; } }
    static string Text(string name) { return Commands.Find(name).GetComponent<UILabel>().text; }
    static float Yaw { get { return Camera.main.transform.eulerAngles.y; } }

    /// <summary>
    /// One flag per child of the showroom, in child order, true where that car's object is active.
    /// </summary>
    static bool[] CarsShown()
    {
        Transform showroom = Object.FindObjectOfType<ShowroomSelector>().transform;
        var shown = new bool[showroom.childCount];
        for (int i = 0; i < shown.Length; i++)
            shown[i] = showroom.GetChild(i).gameObject.activeSelf;
        return shown;
    }

    /// <summary>
    /// Holds the throttle for half a second, which the cutscene tests treat as the player skipping
    /// it.
    /// </summary>
    static void SkipCutscene()
    {
        Input.SetAxis("Throttle", 1);
        Wait(0.5f);
        Input.SetAxis("Throttle", 0);
    }

    [Fact]
    public void StartShowsTheStartScreenWithTheShowroomHidden()
    {
        PlayerPrefs.SetString("totalPlayerScore", "700");
        Start();
        // With 700 in the prefs, the money label must show it unchanged.
        Assert.Contains("AdsManager > ads prepared", log);
        Assert.Equal(("MenuState", 1), (State, Application.loadedLevel));
        Assert.Equal(ToggleUIObjectsEnum.StartScreen, Screen(Menu));
        Assert.Equal(new[] { false, false, false }, CarsShown());
        // Next belongs to the hidden showroom, so clicking it is expected to fail with
        // ArgumentException.
        Assert.Throws<System.ArgumentException>(() => Click("Next"));
        Assert.Equal("700", Text("MoneyLabel"));
        AssertNoErrors();
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FirstStartPlaysTheIntroOnceAndGivesTheMoney(bool skip)
    {
        // With the intro enabled, the game goes straight to level 199 and no MenuUI exists until
        // it ends.
        Start(intro: true);
        Assert.Equal(("GameState", 199), (State, Level));
        Assert.Null(Object.FindObjectOfType<MenuUI>());
        if (skip)
            SkipCutscene();
        else
            Wait(4.5f);
        // Skipped or watched to its end, the intro must mark level 199 complete, set firstStart
        // and grant 1200 money.
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(199));
        Assert.Equal(("True", "1200"), (Pref(K.firstStart), Pref(K.totalPlayerScore)));
        Assert.Equal(("MenuState", ToggleUIObjectsEnum.StartScreen), (State, Screen(Menu)));
        // After a restart the intro is not played again and the game opens in the menu.
        Restart();
        Assert.Equal("MenuState", State);
        AssertNoErrors();
    }

    [Theory]
    [InlineData(11, 299, K.eveningLevelsComplete)]
    [InlineData(5, 399, K.daytimeLevelsComplete)]
    public void ClosingLevelPlaysOnceAfterItsLastLevel(int last, int closing, K flag)
    {
        SaveLoader.SaveLevelStatus(last, CourseStatus.complete);
        Start();
        Assert.Equal(("GameState", closing), (State, Level));
        SkipCutscene();
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(closing));
        Assert.Equal(("True", "MenuState"), (Pref(flag), State));
        // The saved flag keeps the closing level from playing again on the next start.
        Restart();
        Assert.Equal("MenuState", State);
        AssertNoErrors();
    }

    [Fact]
    public void MenuScreensAndCameraTurns()
    {
        Start();
        var screens = new (string, ToggleUIObjectsEnum)[]
        {
            ("OnLocationSelect", ToggleUIObjectsEnum.LocationSelect), ("OnSummerSelect", ToggleUIObjectsEnum.Summer),
            ("OnWinterSelect", ToggleUIObjectsEnum.Winter), ("OnGoPro", ToggleUIObjectsEnum.GoProScreen),
            ("OnSelectPlayer", ToggleUIObjectsEnum.Empty), ("StartScreen", ToggleUIObjectsEnum.StartScreen)
        };
        foreach (var (method, screen) in screens)
        {
            Call("MenuState", method);
            // Exactly one screen may be toggled on after each switch.
            Assert.Single(Menu.Screens, s => s.toggled);
            Assert.Equal(screen, Screen(Menu));
        }
        Call("MenuState", "OnGoProPressed");
        Assert.Contains(log, line => line.StartsWith("Application > OpenURL: https://play.google.com/store/apps/details?id="));

        Call("MenuState", "TurnCameraBack");
        Wait(0.5f);
        // Half a second into the turn the yaw must be partway between 100 and 179, so the turn is
        // animated rather than instant, and it reaches 180 by 1.1 seconds.
        Assert.InRange(Yaw, 100, 179);
        Wait(0.6f);
        Assert.Equal(180, Yaw, 0.01);
        Call("MenuState", "TurnCameraForward");
        Wait(1.1f);
        Assert.Equal(0, Yaw, 0.01);
        Click("PlayButton");
        Wait(0.5f);
        // The play button turns the camera to 90 degrees within 0.8 seconds.
        Assert.InRange(Yaw, 60, 89);
        Wait(0.3f);
        Assert.Equal(90, Yaw, 0.01);
    }

    [Fact]
    public void ShowroomStepsThroughTheCarsAndWraps()
    {
        Start();
        Call("MenuState", "ShowShowroom");
        // Opening the showroom shows only the first car.
        Assert.Equal(new[] { true, false, false }, CarsShown());
        var expected = new (string, string, string, float, float)[]
        {
            ("Previous", "Tow", "120 km/h", 0.4f, 0.9f), ("Next", "Patrol", "180 km/h", 0.6f, 0.4f),
            ("Next", "Van", "140 km/h", 140 / 300f, 0.6f), ("Next", "Tow", "120 km/h", 0.4f, 0.9f), ("Next", "Patrol", "180 km/h", 0.6f, 0.4f)
        };
        foreach (var (button, car, speed, speedBar, damageBar) in expected)
        {
            Click(button);
            Wait(0.1f);
            Assert.Equal((car, car, speed), (Pref(K.carName), Text("CarNameLabel"), Text("SpeedLabel")));
            Assert.Equal(damageBar * 100, float.Parse(Text("DamageLabel")), 3);
            Assert.Equal(speedBar, Commands.Find("SpeedBar").GetComponent<UIProgressBar>().value, 3);
            Assert.Equal(damageBar, Commands.Find("DamageBar").GetComponent<UIProgressBar>().value, 3);
            // Browsing never changes level, hit points or upgrade cost: every car starts at level
            // 1, 100 hit points and cost 1200.
            Assert.Equal(("100", "1", "1200"), (Pref(K.selectedCarHitPoints), Pref(K.selectedCarLevel), Pref(K.selectedCarUpgradeCost)));
            Wait(1);
            // After the one-second slide, exactly one car remains active.
            Assert.Single(CarsShown(), shown => shown);
        }
        AssertNoErrors();
    }

    [Fact]
    public void LeavingTheShowroomMidSlideBringsTheFirstCarBackToCentre()
    {
        Start();
        Call("MenuState", "ShowShowroom");
        Click("Next");
        // Leaving 0.04 seconds into a slide interrupts it; on reopening, the first car must settle
        // back at the showroom's centre within two seconds.
        Wait(0.04f);
        Call("MenuState", "StartScreen");
        Wait(0.5f);
        Call("MenuState", "ShowShowroom");
        Wait(2);
        Transform showroom = Object.FindObjectOfType<ShowroomSelector>().transform;
        Assert.Equal(0, Vector3.Distance(showroom.position, showroom.GetChild(0).position), 2);
        AssertNoErrors();
    }

    [Fact]
    public void UpgradeTakesTheCostAndRaisesTheSavedLevel()
    {
        PlayerPrefs.SetString("totalPlayerScore", "5000");
        Start();
        Call("MenuState", "ShowShowroom");
        Click("Next");
        Call("MenuState", "OnUpgradePress");
        Assert.Equal(ToggleUIObjectsEnum.PurchaseConfirmScreen, Screen(Menu));
        Call("MenuState", "PurchaseUpgrade");
        Assert.Equal(ToggleUIObjectsEnum.Showroom, Screen(Menu));
        // From 5000, upgrading the Van costs 1200, leaving 3800, and raises it to level 2 with 110
        // hit points and a next cost of 1440, which is 1200 times 1.2.
        Assert.Equal(("3800", "Van", "2", "110", "1440"), (Pref(K.totalPlayerScore), Pref(K.carName), Pref(K.selectedCarLevel), Pref(K.selectedCarHitPoints), Pref(K.selectedCarUpgradeCost)));
        Restart();
        Call("MenuState", "ShowShowroom");
        Click("Next");
        // The upgraded level and cost are read back from saved prefs after a restart.
        Assert.Equal(("2", "1440"), (Pref(K.selectedCarLevel), Pref(K.selectedCarUpgradeCost)));
        Call("MenuState", "PurchaseUpgrade");
        // A second upgrade costs 1440, leaving 2360, and the next cost becomes 1728, which is 1440
        // times 1.2.
        Assert.Equal(("2360", "3", "1728"), (Pref(K.totalPlayerScore), Pref(K.selectedCarLevel), Pref(K.selectedCarUpgradeCost)));
        Call("MenuState", "OnUpgradePress");
        Click("PurchaseUpgrade");
        // Buying through the confirm screen's button takes 1728, leaving 632.
        Assert.Equal("632", Pref(K.totalPlayerScore));
        AssertNoErrors();
    }

    [Fact]
    public void WatchedVideosPayMoreEachTime()
    {
        Start();
        Call("MenuState", "ConfirmWatchVideo");
        Assert.Equal(ToggleUIObjectsEnum.ConfirmWatchVideoScreen, Screen(Menu));
        Call("MenuState", "OnWatchVideoPressed");
        Assert.Equal(ToggleUIObjectsEnum.Showroom, Screen(Menu));
        // The reward arrives only after about five seconds, so at 4.9 seconds no money has been
        // written yet.
        Wait(4.9f);
        Assert.Equal("", Pref(K.totalPlayerScore));
        Wait(0.2f);
        Assert.Equal(("1100", "1100"), (Pref(K.totalPlayerScore), Text("MoneyLabel")));
        Restart();
        // The second video pays 1200, more than the first, taking 1100 to 2300.
        Call("MenuState", "OnWatchVideoPressed");
        Wait(5.1f);
        Assert.Equal(("2300", "2300"), (Pref(K.totalPlayerScore), Text("MoneyLabel")));
        AssertNoErrors();
    }

    [Fact]
    public void VideoThatCannotBeShownPaysNothingAndUnsubscribes()
    {
        Start();
        Call("MenuState", "OnWatchVideoPressed");
        Wait(1);
        // A second press within a second logs a skipped reward and clears both private ad
        // callbacks, read by reflection because they are non-public.
        Call("MenuState", "OnWatchVideoPressed");
        Assert.Contains("MenuState > DontGetReward > Skipped reward video", log);
        foreach (string name in new[] { "onAdsRequest", "onAdsRequestFail" })
            Assert.Null(typeof(AdsManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameRoot.Ads));
        // About 5.1 seconds after the first press, the reward from that press has still not been
        // paid.
        Wait(4.1f);
        Assert.Equal("", Pref(K.totalPlayerScore));
    }

    [Fact]
    public void BoundLabelWithoutFormatUsesItsTextAsFormat()
    {
        PlayerPrefs.SetString("totalPlayerScore", "700");
        Start();
        var label = new GameObject("Bound").AddComponent<UILabel>();
        label.text = "Money: {0}";
        var bound = label.gameObject.AddComponent<BindPrefString>();
        (bound.bindedKey, bound.textFormat) = (K.totalPlayerScore, "");
        Wait(0.1f);
        Assert.Equal("Money: 700", label.text);
        Object.Destroy(label.gameObject);
        Wait(0.1f);
        // Changing the pref after the label is destroyed leaves its last text untouched.
        PlayerPrefsExt.SetInt(K.totalPlayerScore, 800);
        Assert.Equal("Money: 700", label.text);
    }

    [Fact]
    public void HighscoreShowsTheLeaderboardStandIn()
    {
        Start();
        Call("MenuState", "OnHighscorePressed");
        // With no signed-in player, the highscore button only logs that the leaderboard cannot be
        // shown.
        Assert.Contains("LeaderboardManager > cannot show the leaderboard UI: no player is signed in", log);
    }

    [Fact]
    public void MusicSwitchTurnsTheListenersOffAndOn()
    {
        Start();
        AudioListener listener = Object.FindObjectOfType<AudioListener>();
        // Each switch flips both the listener and the saved Music pref, so two switches restore
        // the start.
        Call("SoundManager", "SwitchMusicState");
        Assert.Equal((false, "False"), (listener.enabled, Pref(K.Music)));
        Call("SoundManager", "SwitchMusicState");
        Assert.Equal((true, "True"), (listener.enabled, Pref(K.Music)));
    }
}

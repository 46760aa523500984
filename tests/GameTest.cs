using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the start program joins it (play/Scenes, play/Commands), each test with its own
/// prefs file and the game's log kept.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json"));
        EngineHost.printLog = false;
        EngineHost.Reset();
        Application.logMessageReceived += OnLog;
    }

    void OnLog(string text, string trace, LogType type) { log.Add(type == LogType.Log ? text : type + ": " + text); }

    public void Dispose() { Application.logMessageReceived -= OnLog; }

    /// <summary>Starts the program; unless intro, as a player who has seen the first-start intro.</summary>
    protected void Start(bool intro = false)
    {
        if (!intro)
        {
            PlayerPrefs.SetString("firstStart", "True");
            PlayerPrefs.Save();
        }
        Restart();
    }

    /// <summary>A new run of the program on the saved prefs.</summary>
    protected void Restart()
    {
        EngineHost.Reset();
        Scenes.Register();
        EngineHost.Start();
        Wait(0.1f);
    }

    protected static void Wait(float seconds) { EngineHost.Run(seconds); }
    protected static void Call(string type, string method, string argument = null) { Commands.Call(type, method, argument); }
    protected static void Click(string name, int index = 0) { Commands.Find(name, index).SendMessage("OnClick"); }
    protected static void Press(string name, bool pressed, int index = 0) { Commands.Find(name, index).SendMessage("OnPress", pressed); }
    protected static GameManager Game { get { return GameRoot.Game; } }
    protected static string Pref(PlayerPrefsExt.PrefKeys key) { return PlayerPrefs.GetString(key.ToString()); }
    protected static string LevelState { get { return Game.currentState == null ? null : Game.currentState.GetType().Name; } }

    protected static ToggleUIObjectsEnum Screen(UIManager ui)
    {
        foreach (ToggleObject screen in ui.Screens)
            if (screen.toggled)
                return screen.screenType;
        throw new InvalidOperationException("no screen on");
    }

    protected void AssertNoErrors() { Assert.DoesNotContain(log, line => line.StartsWith("Error")); }

    /// <summary>Selects the level and waits for its briefing.</summary>
    protected static void Briefing(int level)
    {
        Call("MenuState", "OnSelectLevel", level.ToString());
        Wait(1);
    }

    /// <summary>From the briefing: the driver walk, then full throttle to the checkpoint.</summary>
    protected static void DriveToCheckpoint()
    {
        Game.OnStartPressed();
        Wait(2.5f);
        Input.SetAxis("Throttle", 1);
        Wait(4);
        Input.SetAxis("Throttle", 0);
    }
}

/*
 * Reads typed command lines one at a time and prints each command, then its output or error, to
 * the console. Run strips the comment, splits the words and dispatches each command. call finds a
 * type and method by reflection and invokes it on an active instance. click, press and release
 * look up an object by name and send it an NGUI event message through SendMessage. show prints a
 * snapshot of the game read from GameRoot, the UI objects and PlayerPrefs. Run catches any
 * exception a command throws and prints it as one error line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The typed commands of the start program, one a line ('#' starts a comment):
/// wait SECONDS, call TYPE METHOD [ARG], click NAME [N], press NAME [N], release NAME [N],
/// axis NAME VALUE, show.
/// </summary>
public static class Commands
{
    public static void Run(string line)
    {
        int comment = line.IndexOf('#');
        // Text from the first '#' on is dropped and runs of spaces collapse, so "click  Gas 1 # x"
        // gives click, Gas, 1; a blank or comment-only line has no words and returns before
        // anything is printed.
        string[] words = (comment >= 0 ? line.Substring(0, comment) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The echo rejoins the words with single spaces, so it shows the command as parsed rather
        // than as typed.
        Console.WriteLine("> " + string.Join(" ", words));
        try
        {
            // A missing argument makes words[n] throw IndexOutOfRangeException and a bad number
            // throws FormatException; both reach the catch below. The wait and axis values are
            // parsed in the invariant culture, so the decimal separator is always '.'.
            switch (words[0])
            {
                case "wait": EngineHost.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                // Everything after the method name is rejoined into one argument, e.g. "call T M a
                // b" passes "a b"; with only three words the method must take no parameters.
                case "call": Call(words[1], words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null); break;
                case "click": Find(words).SendMessage("OnClick"); break;
                case "press": Find(words).SendMessage("OnPress", true); break;
                case "release": Find(words).SendMessage("OnPress", false); break;
                case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // A method run by call throws through MethodInfo.Invoke wrapped in
            // TargetInvocationException, so the inner exception's message is printed instead of
            // the wrapper's.
            Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    /// <summary>Calls a public method as an NGUI button's On Click would, on the active component of that type.</summary>
    public static void Call(string typeName, string methodName, string argument = null)
    {
        // The game's own assembly is searched first by the exact name given, then the UnityEngine
        // assembly with the namespace prefixed, so "Camera" finds UnityEngine.Camera unless the
        // game has a global type of that name.
        Type type = typeof(GameRoot).Assembly.GetType(typeName) ?? typeof(Object).Assembly.GetType("UnityEngine." + typeName);
        if (type == null)
            throw new ArgumentException("no type " + typeName);
        MethodInfo method = null;
        // Only the name and the parameter count are matched, 0 or 1 depending on whether an
        // argument was given; the loop keeps the last match, so among overloads with the same
        // count the one reflection lists last is used.
        foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
            if (m.Name == methodName && m.GetParameters().Length == (argument == null ? 0 : 1))
                method = m;
        if (method == null)
            throw new ArgumentException("no method " + typeName + "." + methodName);
        // An instance method runs on whatever FindObjectOfType returns for the type; this code
        // does not choose among several instances.
        object target = method.IsStatic ? null : Object.FindObjectOfType(type);
        if (!method.IsStatic && target == null)
            throw new ArgumentException("no active " + typeName);
        object[] args = argument == null ? new object[0] : new[] { Parse(argument, method.GetParameters()[0].ParameterType) };
        method.Invoke(target, args);
    }

    /// <summary>
    /// Enums are parsed by member name, strings pass through, and other types go through
    /// Convert.ChangeType in the invariant culture, e.g. "2.5" for a float parameter gives 2.5f; a
    /// type with no conversion throws, and Run reports it.
    /// </summary>
    static object Parse(string text, Type type)
    {
        if (type.IsEnum)
            return Enum.Parse(type, text);
        if (type == typeof(string))
            return text;
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The N-th (from 0) active object of that name.</summary>
    public static GameObject Find(string name, int index = 0)
    {
        // Objects are matched by exact name among all Transforms FindObjectsOfType returns, in
        // that order, and index counts only the matches, so "click Gas 1" picks the second object
        // named Gas.
        var found = new List<GameObject>();
        foreach (Transform t in Object.FindObjectsOfType<Transform>())
            if (t.name == name)
                found.Add(t.gameObject);
        if (index >= found.Count)
            throw new ArgumentException("no active object " + name + " [" + index + "]");
        return found[index];
    }

    static GameObject Find(string[] words)
    {
        // The optional third word is the index; without it the first match is used.
        return Find(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
    }

    public static void Show()
    {
        // Reads GameRoot.instance with its game, UI and sound, so scene 0 must be built first; a
        // missing one throws NullReferenceException, which Run prints as the error.
        GameRoot root = GameRoot.instance;
        GameManager game = root.game;
        // Each part falls back to "none" when its object is null, so the line prints in every
        // state; the level state is the class name of the current state object.
        Console.WriteLine("time: " + Time.time.ToString("F2") + ", state: " + (root.currentState != null ? root.currentState.stateType.ToString() : "none")
            + ", scene: " + Application.loadedLevel
            + ", level: " + (game.levelIn != null && game.levelIn.GetCurrentLevel() != null ? game.levelIn.GetCurrentLevel().info.id.ToString() : "none")
            + ", level state: " + (game.currentState != null ? game.currentState.GetType().Name : "none"));
        // Only screens whose toggled flag is set are listed, each prefixed by its UIManager's
        // object name.
        foreach (UIManager ui in Object.FindObjectsOfType<UIManager>())
            foreach (ToggleObject screen in ui.Screens)
                if (screen.toggled)
                    Console.WriteLine(ui.name + " screen: " + screen.screenType);
        if (Camera.main != null)
            Console.WriteLine("main camera: " + Camera.main.name + " euler " + Camera.main.transform.eulerAngles);
        foreach (UILabel label in Object.FindObjectsOfType<UILabel>())
            if (!string.IsNullOrEmpty(label.text))
                Console.WriteLine("label " + label.name + ": \"" + label.text + "\"");
        foreach (UIProgressBar bar in Object.FindObjectsOfType<UIProgressBar>())
            Console.WriteLine("bar " + bar.name + ": " + bar.value.ToString("F2", CultureInfo.InvariantCulture));
        Console.WriteLine("lighting: ambient " + RenderSettings.ambientSkyColor + ", fog " + RenderSettings.fogColor);
        GameUI hud = game.uiManager;
        // The description text is printed only while its own object is active; otherwise the
        // quotes are empty.
        Console.WriteLine("hud: health " + hud.healthLabel.text + ", timer " + hud.timerLabel.text + ", speed " + hud.speedLabel.text
            + ", distance " + hud.distanceLabel.text + ", fail reason \"" + hud.failReasonLabel.text + "\", description \""
            + (hud.description.gameObject.activeSelf ? hud.description.text : "") + "\"");
        Console.WriteLine("player: " + Describe(game.player) + ", target: " + Describe(game.target));
        var rig = Object.FindObjectOfType<GoatCamera>();
        if (rig != null)
            Console.WriteLine("camera: " + rig.mode + " on " + Describe(rig.target));
        // Depends on the sound object having an AudioSource; the clip name is shown only while
        // isPlaying holds.
        AudioSource sound = root.sound.GetComponent<AudioSource>();
        Console.WriteLine("sound: " + (sound.isPlaying ? sound.clip.name : "none") + ", time scale " + Time.timeScale);
        var prefs = new List<string>();
        // Every PrefKeys name is read as a string, and only keys with a non-empty string value are
        // listed, as key=value.
        foreach (string key in Enum.GetNames(typeof(PlayerPrefsExt.PrefKeys)))
            if (PlayerPrefs.GetString(key) != string.Empty)
                prefs.Add(key + "=" + PlayerPrefs.GetString(key));
        Console.WriteLine("prefs: " + string.Join(", ", prefs));
    }

    static string Describe(Transform t)
    {
        return t != null ? t.name + " " + t.position : "none";
    }
}

/*
 * Runs console commands as the start program does, capturing what they print and checking the
 * resulting game state. The example script from example.txt plays the intro and then level 0,
 * ending on its dashboard with 1400 money, 200 more than the intro's 1200. The show command prints
 * the camera, labels, bars and lighting.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start program: the README's example plays the intro, then level 0 to its dashboard; show.</summary>
public class StartTests : GameTest
{
    [Fact]
    public void ExamplePlaysTheIntroThenLevelZeroToItsDashboard()
    {
        // Scenes are registered and the engine started directly, with no Start call, so the script
        // itself drives the game from first launch.
        Scenes.Register();
        EngineHost.Start();
        Run(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "example.txt")));
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(199));
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(0));
        Assert.Equal("Success", LevelState);
        Assert.Equal(ToggleUIObjectsEnum.Dashboard, Screen(Game.uiManager));
        Assert.Equal("1400", Pref(PlayerPrefsExt.PrefKeys.totalPlayerScore));
        AssertNoErrors();
    }

    [Fact]
    public void ShowPrintsTheMainCameraLabelsBarsAndLighting()
    {
        Start();
        Call("MenuState", "ShowShowroom");
        Wait(0.1f);
        string shown = Run("show");
        Assert.Contains("main camera: Main Camera euler (0.0, 0.0, 0.0)\n", shown);
        Assert.Contains("label SpeedLabel: \"180 km/h\"\n", shown);
        Assert.Contains("bar SpeedBar: 0.60\n", shown);
        Assert.Contains("lighting: ambient " + RenderSettings.ambientSkyColor + ", fog " + RenderSettings.fogColor + "\n", shown);
    }

    /// <summary>Runs the lines as the start program does and returns what they print.</summary>
    static string Run(params string[] lines)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        // Console output is swapped so Commands.Run prints into the buffer; finally puts the
        // original writer back even if a command throws.
        Console.SetOut(output);
        try
        {
            foreach (string line in lines)
                Commands.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }
}

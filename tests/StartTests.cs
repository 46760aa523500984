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
        Scenes.Register();
        EngineHost.Start();
        TextWriter console = Console.Out;
        Console.SetOut(TextWriter.Null);
        try
        {
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "example.txt")))
                Commands.Run(line);
        }
        finally
        {
            Console.SetOut(console);
        }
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
        Commands.Call("MenuState", "ShowShowroom");
        Wait(0.1f);
        TextWriter console = Console.Out;
        var shown = new StringWriter();
        Console.SetOut(shown);
        try
        {
            Commands.Run("show");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("main camera: Main Camera euler (0.0, 0.0, 0.0)\n", shown.ToString());
        Assert.Contains("label SpeedLabel: \"180 km/h\"\n", shown.ToString());
        Assert.Contains("bar SpeedBar: 0.60\n", shown.ToString());
        Assert.Contains("lighting: ambient " + RenderSettings.ambientSkyColor + ", fog " + RenderSettings.fogColor + "\n", shown.ToString());
    }
}

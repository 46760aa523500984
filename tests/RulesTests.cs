/*
 * Tests the lower-level rules the menu and levels depend on, with each test building its object
 * directly rather than going through the menu. It covers the Timer's single time-up event and its
 * time format, level status saved by SaveLoader across an engine reset, and ScoreController's
 * events and hit counters. It also checks how TaskParser and Course read a task document.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: Timer, SaveLoader, ScoreController, TaskParser.</summary>
public class RulesTests : GameTest
{
    [Fact]
    public void TimerRaisesTimeUpOnce()
    {
        var timer = new Timer();
        int raised = 0;
        timer.onTimeUp += () => raised++;
        timer.SetTimeLimit = 0.1f;
        timer.StartTimer();
        // Ten ticks run past the 0.1 second limit, yet onTimeUp fires only once and the remaining
        // time stays at 0 instead of going negative.
        for (int i = 0; i < 10; i++)
            timer.Tick();
        Assert.Equal(1, raised);
        Assert.True(timer.TimeUp);
        Assert.Equal(0, timer.GetTimeRest);
    }

    [Fact]
    public void TimeStatusIsMinutesAndSeconds()
    {
        // 65.7 seconds drops its fraction and gives 1 minute and 5 seconds, with the seconds
        // padded to two digits.
        Assert.Equal("1:05", Timer.TimeStatusInString(65.7f));
    }

    [Fact]
    public void LevelStatusIsSavedAndOnlyTheFirstLevelStartsOpen()
    {
        // Before anything is saved, level 0 is opened and level 1 is locked.
        Assert.Equal(CourseStatus.opened, SaveLoader.LoadLevelStatus(0));
        Assert.Equal(CourseStatus.notOpened, SaveLoader.LoadLevelStatus(1));
        SaveLoader.SaveLevelStatus(1, CourseStatus.complete);
        // The saved status must still read back after the engine is reset.
        EngineHost.Reset();
        Assert.Equal(CourseStatus.complete, SaveLoader.LoadLevelStatus(1));
    }

    [Fact]
    public void ScoreRaisesItsEventAndCountsHits()
    {
        // Prefs are loaded first because SubsPoints records pedestrian hits in them.
        PlayerPrefsExt.LoadPrefs();
        var score = new GameObject("Score").AddComponent<ScoreController>();
        var raised = new List<ScoringObjectType>();
        score.scoreIncEvent += raised.Add;
        score.AddPoints(new ScoringData(100, ScoringObjectType.Checkpoint));
        score.SubsPoints(new ScoringData(10, ScoringObjectType.Pedestrian));
        // Only AddPoints raises scoreIncEvent; the 10 subtracted leave 100 − 10 = 90 points, and
        // the hit and its points are counted.
        Assert.Equal(new[] { ScoringObjectType.Checkpoint }, raised);
        Assert.Equal(90, score.points);
        Assert.Equal("1", Pref(PlayerPrefsExt.PrefKeys.pedestriansHit));
        Assert.Equal("10", Pref(PlayerPrefsExt.PrefKeys.pedestriansHitPoints));
    }

    [Fact]
    public void TaskDocumentParsesWithoutLineBreaks()
    {
        Course course = new TaskParser().Parse(new TextAsset(
            "<tasksystem id=\"3\" name=\"Delivery\" timeLimit=\"90\">\n\t<vehicle name=\"Truck\"/>\n\t<cargo name=\"Boxes\"/>\n"
            + "\t<weather type=\"Rain\"/>\n\t<tasks>\n\t\t<task id=\"2\" objective=\"reach\" damageLimit=\"20\" vehicle=\"Truck\""
            + " lostCargo=\"true\" description=\"Line\nTwo\"/>\n\t</tasks>\n</tasksystem>"));
        Assert.Equal(3, course.id);
        Assert.Equal("Delivery", course.name);
        Assert.Equal(90, course.timeLimit);
        Assert.Equal("Truck", course.vehicle.name);
        Assert.Equal("Boxes", course.cargo.name);
        Assert.Equal("Rain", course.weather.type);
        Task task = Assert.Single(course.tasks);
        // Line breaks inside attribute values are removed, so "Line", newline, "Two" becomes
        // "LineTwo".
        Assert.Equal((2, "reach", 20, "Truck", true, "LineTwo"), (task.id, task.objective, task.damageLimit, task.vehicle, task.lostCargo, task.description));
        // A root whose attributes are split across lines still parses, giving id 4.
        Assert.Equal(4, new TaskParser().Parse(new TextAsset("<tasksystem\n\tid=\"4\"\n\tname=\"Tow\"/>")).id);
    }

    [Fact]
    public void TaskDocumentRulesForTimeLimitAndRoot()
    {
        // A missing timeLimit reads as −1, and a root other than tasksystem throws
        // InvalidOperationException.
        Assert.Equal(-1, Course.FromXmlString("<tasksystem id=\"1\"/>").timeLimit);
        Assert.Throws<InvalidOperationException>(() => Course.FromXmlString("<course id=\"1\"/>"));
    }
}

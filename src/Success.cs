using UnityEngine;

public class Success : LevelState
{
    /// <summary>
    /// Shows the mission results, disposes the level factory and plays the win sound. The
    /// mission's points go to totalPlayerScore, the level is saved complete and the next one
    /// opened. UpdateState never leaves this state.
    /// </summary>
    public Success(GameManager input)
    {
        input.uiManager.ToggleScreen(ToggleUIObjectsEnum.Dashboard);
        input.levelOut.Dispose();
        GameRoot.Sound.PlayWin();

        int points = ScoreController.instance.points;
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.missionPoints, points);
        int totalScore = PlayerPrefsExt.GetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.totalPlayerScore, totalScore + points);

        int id = input.levelIn.GetCurrentLevel().info.id;
        SaveLoader.SaveLevelStatus(id, CourseStatus.complete);

        // Opens the next level for GameState.OnNextLevel; a level already complete stays so.
        int nextId = id + 1;
        if (SaveLoader.LoadLevelStatus(nextId) == CourseStatus.notOpened)
        {
            SaveLoader.SaveLevelStatus(nextId, CourseStatus.opened);
        }

        Debug.Log("Success > Level: " + id + " complete, points: " + points + ", total: " + (totalScore + points));
    }

    public override void Init ()
    {
        base.Init ();
    }

    public override LevelState UpdateState(GameManager input)
    {
        return this;
    }

    protected override void Dispose()
    {
        // Nothing to release: the level output was disposed in the constructor.
    }
}

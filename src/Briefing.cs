/*
 * Shows the briefing screen with a top-down camera over the target. It stays in this state until
 * input.gameStarted is true, then moves to FreerideCutscene; nothing is cleaned up on leaving.
 */
using UnityEngine;

public class Briefing : LevelState
{
    public Briefing(GameManager input)
    {
        input.ShowBriefing();
        // The camera follows the target, not the player, so the briefing shows the destination.
        SetUpCamera(input.target);

        Debug.Log("Briefing > Level: " + input.levelIn.GetCurrentLevel().info.id + " loaded");
    }

    public override void Init()
    {
        base.Init();
    }

    public override LevelState UpdateState(GameManager input)
    {
        if (input.gameStarted) {
            return new FreerideCutscene(input);
        }

        return this;
    }


    void SetUpCamera(Transform target)
    {
        //Camera
        Camera.main.transform.parent.GetComponent<GoatCamera>().enabled = true;
        Camera.main.transform.parent.GetComponent<GoatCamera>().target = target;
        Camera.main.transform.parent.GetComponent<GoatCamera>().mode = GoatCameraMode.TopDown;
    }

    protected override void Dispose()
    {
    }
}

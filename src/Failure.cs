/*
 * Shows the game-over screen, disposes of the level output's factory, plays the failure sound,
 * then returns itself on every update.
 */
using UnityEngine;

public class Failure : LevelState
{
    public Failure (GameManager input)
    {
        input.ShowGameOver();
        input.levelOut.Dispose();
        GameRoot.Sound.PlayFail();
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
    }
}

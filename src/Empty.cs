/*
 * A state that does nothing and returns itself on every update, so it never transitions.
 */
using UnityEngine;

public class Empty : LevelState
{
    public Empty()
    {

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

/*
 * Destroys an object at most once by spawning its effect and sound and subtracting its points from
 * the score; ForcedDestroy runs this same path.
 */
using UnityEngine;

public class AverageDestruction : Destroyable
{
    protected override void Destroy()
    {
        if (_destroyed)
            return;

        _destroyed = true;

        SpawnVFX();
        SpawnSound();

        ScoreController.instance.SubsPoints(GetScoreData);
    }

    public override void ForcedDestroy()
    {
        Destroy();
    }

    ScoringData GetScoreData
    {
        get 
        {
            return new ScoringData(points, type);
        }
    }
}

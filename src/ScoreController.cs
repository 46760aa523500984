using UnityEngine;

/// <summary>
/// Singleton of the level scene: keeps the mission's points and counts the hits into the PrefKeys
/// meant for them.
/// </summary>
public class ScoreController : MonoBehaviour
{
    public delegate void ScoreIncHandler(ScoringObjectType type);
    public event ScoreIncHandler scoreIncEvent;

    public static ScoreController instance { get; private set; }

    /// <summary>
    /// The mission's points; Success adds them to totalPlayerScore.
    /// </summary>
    public int points;

    void Awake()
    {
        instance = this;

        // Each level scene starts the mission counters from 0, flushed to disk once.
        PlayerPrefsExt.StartBatchEditing();
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.pedestriansHit, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.pedestriansHitPoints, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.carsHit, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.carsHitPoints, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.trafficOutlaw, 0);
        PlayerPrefsExt.SetInt(PlayerPrefsExt.PrefKeys.missionPoints, 0);
        PlayerPrefsExt.EndBatchEditing();
    }

    public void AddPoints(ScoringData data)
    {
        points += data.points;
        Debug.Log("ScoreController > +" + data.points + " for " + data.type + ", points: " + points);

        // Handlers may unsubscribe while the event is raised.
        var ev = scoreIncEvent;
        if (ev != null)
            ev(data.type);
    }

    public void SubsPoints(ScoringData data)
    {
        points -= data.points;
        Debug.Log("ScoreController > -" + data.points + " for " + data.type + ", points: " + points);

        switch (data.type)
        {
            case ScoringObjectType.Pedestrian:
                AddToPref(PlayerPrefsExt.PrefKeys.pedestriansHit, 1);
                AddToPref(PlayerPrefsExt.PrefKeys.pedestriansHitPoints, data.points);
                break;
            case ScoringObjectType.Car:
                AddToPref(PlayerPrefsExt.PrefKeys.carsHit, 1);
                AddToPref(PlayerPrefsExt.PrefKeys.carsHitPoints, data.points);
                break;
            case ScoringObjectType.TrafficOutlaw:
                AddToPref(PlayerPrefsExt.PrefKeys.trafficOutlaw, 1);
                break;
        }
    }

    void AddToPref(PlayerPrefsExt.PrefKeys key, int value)
    {
        PlayerPrefsExt.SetInt(key, PlayerPrefsExt.GetInt(key) + value);
    }
}

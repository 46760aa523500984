using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton of the level scene: watches whether the target drives inside an outlaw area (and in
/// no exception area). Staying there outlawTime seconds raises OutlawEvent, then the count
/// starts again.
/// </summary>
public class TrafficOutlawMonitor : MonoBehaviour
{
    public static TrafficOutlawMonitor instance { get; private set; }

    public Transform target;

    /// <summary>
    /// Where driving is an outlaw.
    /// </summary>
    public Collider[] outlawAreas;

    public float outlawTime = 5;

    public event System.Action StartOutlawEvent;
    public event System.Action<float> CountdownOutlawEvent;
    public event System.Action OutlawEvent;
    public event System.Action BackToEvent;

    private List<Collider> _exceptionAreas = new List<Collider>();
    private bool _outlaw;
    private float _timeLeft;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// An area where the rule does not apply.
    /// </summary>
    public void AddExceptionArea(Collider area)
    {
        if (area != null && !_exceptionAreas.Contains(area))
        {
            _exceptionAreas.Add(area);
        }
    }

    void Update()
    {
        if (target == null)
            return;

        bool outlaw = IsOutlaw(target.position);

        if (outlaw && !_outlaw)
        {
            _timeLeft = outlawTime;
            Raise(StartOutlawEvent);
        }
        else if (!outlaw && _outlaw)
        {
            Raise(BackToEvent);
        }

        _outlaw = outlaw;

        if (_outlaw)
        {
            _timeLeft -= Time.deltaTime;

            if (_timeLeft <= 0)
            {
                _timeLeft = outlawTime;
                Raise(OutlawEvent);
            }

            var countdown = CountdownOutlawEvent;
            if (countdown != null)
                countdown(_timeLeft);
        }
    }

    bool IsOutlaw(Vector3 position)
    {
        foreach (Collider area in _exceptionAreas)
        {
            if (area != null && area.bounds.Contains(position))
                return false;
        }

        if (outlawAreas == null)
            return false;

        foreach (Collider area in outlawAreas)
        {
            if (area != null && area.bounds.Contains(position))
                return true;
        }

        return false;
    }

    static void Raise(System.Action ev)
    {
        if (ev != null)
            ev();
    }
}

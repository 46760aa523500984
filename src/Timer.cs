using UnityEngine;

/// <summary>
/// Counts game time while running. On reaching the limit it raises onTimeUp once, not again until
/// Reset or StartTimer. A limit of 0 or less never runs out.
/// </summary>
public class Timer
{
    public event System.Action onTimeUp;

    private float _currentTime;
    private float _timeLimit;
    private bool _running;
    private bool _timeUp;

    public void StartTimer()
    {
        _currentTime = 0;
        _timeUp = false;
        _running = true;
    }

    public float SetTimeLimit
    {
        set { _timeLimit = value; }
    }

    public void Tick()
    {
        if (!_running)
            return;

        _currentTime += Time.deltaTime;

        if (!_timeUp && _timeLimit > 0 && _currentTime >= _timeLimit)
        {
            _timeUp = true;

            // Handlers may unsubscribe or Reset this timer while it is raised.
            var ev = onTimeUp;
            if (ev != null)
                ev();
        }
    }

    public float GetTimeRest
    {
        get { return Mathf.Max(0, _timeLimit - _currentTime); }
    }

    public float GetCurrentTime
    {
        get { return _currentTime; }
    }

    public bool TimeUp
    {
        get { return _timeUp; }
    }

    public void Reset()
    {
        _running = false;
        _currentTime = 0;
        _timeUp = false;
    }

    /// <summary>
    /// Whole seconds as "m:ss": 75 gives "1:15", 5.7 gives "0:05"; negative counts as 0.
    /// </summary>
    public static string TimeStatusInString(float seconds)
    {
        int total = Mathf.FloorToInt(Mathf.Max(0, seconds));
        return (total / 60) + ":" + (total % 60).ToString("00");
    }
}

// Stand-in for the iTween tweening library (outside library): MoveTo and RotateTo driven by the
// engine's frame loop. The static call adds an iTween component to the object; it advances in
// Update with Time.deltaTime, shapes its progress with the ease type and removes itself when done.
// A new tween of the same kind (move or rotate) on an object replaces the one that is running.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutQuad,
        easeOutCubic,
        easeOutElastic
    }

    private enum Kind { Move, Rotate }

    private Kind _kind;
    private EaseType _easeType;
    private float _duration;
    private float _elapsed;
    private Vector3 _from;
    private Vector3 _to;
    private bool _done;

    /// <summary>
    /// Builds the argument table from name/value pairs: Hash("position", p, "time", 2).
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();

        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];

        return table;
    }

    /// <summary>
    /// Moves the object to "position" (a Vector3 or a Transform, read now) over "time" seconds
    /// (default 1), shaped by "easeType".
    /// </summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        object position = Get(args, "position");
        Vector3 destination = position is Vector3 ? (Vector3)position : ((Transform)position).position;

        Launch(target, Kind.Move, target.transform.position, destination, args);
    }

    /// <summary>
    /// Turns the object's euler angles to "x"/"y"/"z" (a missing axis keeps its angle) over
    /// "time" seconds (default 1), shaped by "easeType".
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.eulerAngles;
        Vector3 to = new Vector3(
            GetFloat(args, "x", from.x),
            GetFloat(args, "y", from.y),
            GetFloat(args, "z", from.z));

        Launch(target, Kind.Rotate, from, to, args);
    }

    private static void Launch(GameObject target, Kind kind, Vector3 from, Vector3 to, Hashtable args)
    {
        foreach (iTween running in target.GetComponents<iTween>())
        {
            if (running._kind == kind && !running._done)
                running.Finish(false);
        }

        iTween tween = target.AddComponent<iTween>();
        tween._kind = kind;
        tween._from = from;
        tween._to = to;
        tween._duration = GetFloat(args, "time", 1f);

        object ease = Get(args, "easeType");
        tween._easeType = ease is EaseType ? (EaseType)ease : EaseType.linear;
    }

    void Update()
    {
        if (_done)
            return;

        _elapsed += Time.deltaTime;

        if (_duration <= 0f || _elapsed >= _duration)
        {
            Finish(true);
            return;
        }

        Apply(Ease(_easeType, _elapsed / _duration));
    }

    private void Apply(float progress)
    {
        if (_kind == Kind.Move)
        {
            transform.position = _from + (_to - _from) * progress;
        }
        else
        {
            // Each angle takes the shorter way round; Mathf.LerpAngle holds an overshooting
            // ease at the end angle.
            transform.eulerAngles = new Vector3(
                Mathf.LerpAngle(_from.x, _to.x, progress),
                Mathf.LerpAngle(_from.y, _to.y, progress),
                Mathf.LerpAngle(_from.z, _to.z, progress));
        }
    }

    /// <summary>
    /// Ends the tween, putting the object on the end value when it ran to its end, and removes
    /// the component.
    /// </summary>
    private void Finish(bool reachedEnd)
    {
        _done = true;
        if (reachedEnd)
            Apply(1f);
        enabled = false;
        Destroy(this);
    }

    /// <summary>
    /// Maps linear progress t (0..1) to eased progress; 0 gives 0 and 1 gives 1. The elastic
    /// curve passes beyond 1 on the way and settles on it.
    /// </summary>
    private static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
            case EaseType.easeOutCubic:
                return 1f - (1f - t) * (1f - t) * (1f - t);
            case EaseType.easeOutElastic:
                // Damped oscillation around the end value.
                return 1f - Mathf.Pow(1f - t, 3f) * Mathf.Cos(t * 3f * Mathf.PI);
            default:
                return t;
        }
    }

    /// <summary>
    /// The value of a string key, matched without regard to case ("easeType", "easetype").
    /// </summary>
    private static object Get(Hashtable args, string key)
    {
        if (args == null)
            return null;

        foreach (DictionaryEntry entry in args)
        {
            string name = entry.Key as string;
            if (name != null && string.Equals(name, key, System.StringComparison.OrdinalIgnoreCase))
                return entry.Value;
        }

        return null;
    }

    private static float GetFloat(Hashtable args, string key, float fallback)
    {
        object value = Get(args, key);
        if (value == null)
            return fallback;
        return System.Convert.ToSingle(value);
    }
}

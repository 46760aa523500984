using UnityEngine;

/// <summary>
/// A weather of WeatherManager: shows its effect while playing and follows the target object.
/// </summary>
public class Weather : MonoBehaviour
{
    public WeatherType type;

    /// <summary>
    /// A child shown while the weather plays; none for clear weather.
    /// </summary>
    public GameObject effect;

    private GameObject _target;

    public void Play()
    {
        if (effect != null)
        {
            effect.SetActive(true);
        }

        Debug.Log("Weather > play " + type);
    }

    public void Stop()
    {
        if (effect != null)
        {
            effect.SetActive(false);
        }

        Debug.Log("Weather > stop " + type);
    }

    public GameObject SetTarget
    {
        set { _target = value; }
    }

    void LateUpdate()
    {
        if (_target != null)
        {
            transform.position = _target.transform.position;
        }
    }
}

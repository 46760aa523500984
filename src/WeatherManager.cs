/*
 * Keeps one live weather effect under this object: SetWeather clones the prefab of the requested
 * type as a child, and PlayWeather, SetTarget and Dispose act on that clone's Weather component.
 * The static instance is set in Start, so calls made earlier see null.
 */
using UnityEngine;

public class WeatherManager : MonoBehaviour
{
    [SerializeField]
    public Weather[] weathers;

    public static WeatherManager instance { get; private set; }

    private Weather _currentWeather;
    private GameObject _weatherObject;

	void Start () 
    {
        WeatherManager.instance = this;	
	}
	
	void Update () 
    {
	
	}

    /// <summary>
    /// Each call instantiates a new weather object in place of the previous one; with duplicate
    /// types the last match wins.
    /// </summary>
    public void SetWeather(WeatherType type)
    {
        foreach (Weather weather in this.weathers)
        {
            if (weather.type == type)
            {
                // The earlier clone is released first; Destroy takes effect at the end of the
                // frame.
                if (this._weatherObject != null)
                    GameObject.Destroy(this._weatherObject);
                this._weatherObject = GameObject.Instantiate(weather.gameObject);
                this._weatherObject.transform.parent = this.transform;
                this._currentWeather = this._weatherObject.GetComponent<Weather>();
            }
        }
    }

    public void PlayWeather()
    {
        if (this._currentWeather == null)
        {
            Debug.LogError("WeatherManager -> PlayWeather -> Weather is not set!");
            return;
        }
        this._currentWeather.Play();
    }

    /// <summary>
    /// Write-only; forwards the target to the current weather and does nothing before SetWeather
    /// has found a match.
    /// </summary>
    public GameObject SetTarget
    {
        set
        {
            if (this._currentWeather != null)
            {
                this._currentWeather.SetTarget = value;
            }
        }
    }

    /// <summary>
    /// Requires SetWeather to have run first, since _currentWeather is null until then.
    /// </summary>
    public void Dispose()
    {
        this._currentWeather.Stop();
    }
}

// Stand-in for NGUI's UIProgressBar (outside library): keeps the bar's fill, from 0 to 1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    private float _value;

    public float value
    {
        get { return _value; }
        set { _value = Mathf.Clamp01(value); }
    }
}

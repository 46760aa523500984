using UnityEngine;

/// <summary>
/// One screen of a UIManager: its type and the object shown while it is toggled on.
/// </summary>
[System.Serializable]
public class ToggleObject
{
    public ToggleUIObjectsEnum screenType;
    public GameObject stateOn;
    public bool toggled;

    public void Toggle(bool on)
    {
        // A screen without an object (such as Empty) only keeps the flag.
        if (stateOn != null)
        {
            stateOn.SetActive(on);
        }

        toggled = on;
    }
}

using UnityEngine;

/// <summary>
/// A clickable marker: a click raises ClickEvent with itself; the state that listens selects it.
/// </summary>
public class GoatCameraTarget : MonoBehaviour
{
    public delegate void ClickEventHandler(object sender);
    public event ClickEventHandler ClickEvent;

    public string description;

    public bool selected { get; private set; }

    public void OnClick()
    {
        var ev = ClickEvent;
        if (ev != null)
            ev(this);
    }

    public void Switch(bool on)
    {
        selected = on;
    }
}

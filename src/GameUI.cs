using UnityEngine;

/// <summary>
/// The game's UIManager. Screens are ordered so that 0 is the game HUD (the minimap is parented
/// there), 7 the Investigation screen and 8 the Observation screen (markers are added there).
/// Holds the HUD labels and objects GameManager writes.
/// </summary>
public class GameUI : UIManager
{
    public Marker3D clueMarker;
    public UILabel description;

    public UILabel healthLabel;
    public UILabel timerLabel;
    public UILabel speedLabel;
    public UILabel distanceLabel;
    public UILabel failReasonLabel;

    public GameObject outlawWarning;
    public GameObject outlawCounter;
    public UILabel outlawCounterLabel;

    /// <summary>
    /// The on-screen steering buttons.
    /// </summary>
    public GameObject steerArrows;

    public void SetDescriptionLabel(string text)
    {
        description.text = text;
    }

    public void SwitchSteerArrows(bool on)
    {
        // Called every frame by the ride states, so it only switches on a change.
        if (steerArrows.activeSelf != on)
        {
            steerArrows.SetActive(on);
        }
    }
}

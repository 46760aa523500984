using UnityEngine;

/// <summary>
/// Singleton of the game settings: virtualInput shows the on-screen steering buttons.
/// </summary>
public class SettingsController : MonoBehaviour
{
    public static SettingsController instance { get; private set; }

    public bool virtualInput;

    void Awake()
    {
        instance = this;
    }
}

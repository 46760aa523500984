using UnityEngine;
/// <summary>
/// Rotates the main camera to the given yaw over 0.7 seconds.
/// </summary>
public class PlayButtonBehavior : MonoBehaviour
{
    public float rotation;
    public GameObject proButton;
    public GameObject contentUnlockButton;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        iTween.RotateTo(Camera.main.gameObject, iTween.Hash(
            "y", rotation, "time", .7f, "easetype", iTween.EaseType.easeInOutQuad));
    }
}

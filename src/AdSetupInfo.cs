/// <summary>
/// The ad provider's settings (IAdHandler.Initialize).
/// </summary>
[System.Serializable]
public class AdSetupInfo
{
    public string appKey;

    /// <summary>
    /// Seconds a video ad runs.
    /// </summary>
    public float videoLength = 5f;
}

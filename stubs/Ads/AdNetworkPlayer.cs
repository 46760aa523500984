// Stand-in for the ad network's ad player (outside library): the component on the hidden
// "AdNetworkHandler" object that plays one ad at a time for its length, counted in unscaled frame
// time (ads run while the game is paused), and then tells its AdNetworkHandler.
using UnityEngine;

public class AdNetworkPlayer : MonoBehaviour
{
    public bool playing { get; private set; }

    private AdNetworkHandler _handler;
    private float _remaining;
    private bool _rewarded;

    public void Play(AdNetworkHandler handler, float seconds, bool rewarded)
    {
        _handler = handler;
        _remaining = seconds;
        _rewarded = rewarded;
        playing = true;
    }

    void Update()
    {
        if (!playing)
            return;

        _remaining -= Time.unscaledDeltaTime;
        if (_remaining > 0f)
            return;

        playing = false;
        _handler.AdFinished(_rewarded);
    }
}

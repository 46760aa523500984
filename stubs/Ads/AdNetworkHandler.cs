// Stand-in for the ad network's adapter (outside library): the provider AdsManager drives through
// Scripts.Ads.IAdHandler. Initialize keeps the setup info, CacheAds only logs, and the
// Show calls "play" an ad for a time on the engine's frame loop (see AdNetworkPlayer): a rewarded
// video of info.videoLength seconds raises AdRequestSuccess when it has played to its end, and
// AdRequestFail at once while another ad plays; the interstitials (a third of that length) reward
// nothing. Nothing is shown on screen; each show is logged.
using Scripts.Ads;
using UnityEngine;

public class AdNetworkHandler : AdNotifier, IAdHandler
{
    private AdSetupInfo _info;
    private AdNetworkPlayer _player;

    public void Initialize(AdSetupInfo info)
    {
        _info = info;
        Debug.Log("AdNetworkHandler > initialized, app key " + info.appKey);
    }

    public void CacheAds()
    {
        Debug.Log("AdNetworkHandler > ads cached");
    }

    public void ShowVideoAds()
    {
        if (IsPlaying)
        {
            Debug.Log("AdNetworkHandler > video ad failed: an ad is already playing");
            AdRequestFail();
            return;
        }

        Debug.Log("AdNetworkHandler > showing video ad (" + _info.videoLength + " s)");
        Player.Play(this, _info.videoLength, true);
        AdRequestPending();
    }

    public void ShowStartupAds()
    {
        ShowInterstitial("startup");
    }

    public void ShowMissionStartAds()
    {
        ShowInterstitial("mission start");
    }

    public void ShowMissionEndAds()
    {
        ShowInterstitial("mission end");
    }

    public void ShowPauseGameAds()
    {
        ShowInterstitial("pause");
    }

    public void ShowAdsOnDemand()
    {
        ShowInterstitial("on demand");
    }

    /// <summary>
    /// Called by the player when an ad has played to its end.
    /// </summary>
    internal void AdFinished(bool rewarded)
    {
        Debug.Log("AdNetworkHandler > " + (rewarded ? "video" : "interstitial") + " ad finished");
        if (rewarded)
            AdRequestSuccess();
    }

    private void ShowInterstitial(string placement)
    {
        if (IsPlaying)
        {
            Debug.Log("AdNetworkHandler > " + placement + " ad not shown: an ad is already playing");
            return;
        }

        float length = _info.videoLength / 3f;
        Debug.Log("AdNetworkHandler > showing " + placement + " interstitial ad (" + length + " s)");
        Player.Play(this, length, false);
    }

    private bool IsPlaying
    {
        get { return _player != null && _player.playing; }
    }

    /// <summary>
    /// The object that times the ads, made on first need and kept across scene loads.
    /// </summary>
    private AdNetworkPlayer Player
    {
        get
        {
            if (_player == null)
            {
                GameObject go = new GameObject("AdNetworkHandler");
                Object.DontDestroyOnLoad(go);
                _player = go.AddComponent<AdNetworkPlayer>();
            }
            return _player;
        }
    }
}

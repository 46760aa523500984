using System.Collections.Generic;
using UnityEngine;
using Scripts.Ads;

/// <summary>
/// Holds the ad providers and relays their results: onAdsRequest when a video was watched to its
/// end, onAdsRequestFail when it could not be shown.
/// </summary>
public class AdsManager : MonoBehaviour
{
    public AdSetupInfo setupInfo = new AdSetupInfo();

    public event System.Action onAdsRequest;
    public event System.Action onAdsRequestFail;

    private List<IAdHandler> _providers = new List<IAdHandler>();
    private bool _prepared;

    /// <summary>
    /// Initializes the providers and caches their ads; only the first call does it.
    /// </summary>
    public void PrepareAds()
    {
        if (_prepared)
            return;

        _prepared = true;

        AdNetworkHandler provider = new AdNetworkHandler();
        provider.Initialize(setupInfo);
        provider.CacheAds();
        provider.onAdsSuccess += HandleAdsSuccess;
        provider.onAdsFail += HandleAdsFail;
        _providers.Add(provider);

        Debug.Log("AdsManager > ads prepared");
    }

    public void ShowMissionStartAds()
    {
        PrepareAds();

        foreach (IAdHandler provider in _providers)
        {
            provider.ShowMissionStartAds();
        }
    }

    public void ShowVideoAds()
    {
        PrepareAds();

        foreach (IAdHandler provider in _providers)
        {
            provider.ShowVideoAds();
        }
    }

    void HandleAdsSuccess()
    {
        Debug.Log("AdsManager > video watched");

        // Handlers unsubscribe themselves while the event is raised.
        var ev = onAdsRequest;
        if (ev != null)
            ev();
    }

    void HandleAdsFail()
    {
        Debug.Log("AdsManager > ads request failed");

        var ev = onAdsRequestFail;
        if (ev != null)
            ev();
    }
}

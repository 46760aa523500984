using UnityEngine;

namespace Scripts.Ads
{
    /// <summary>
    /// Interface for ad handler.
    /// All ad provider plugins classes must implement this interface. 
    /// </summary>
    public interface IAdHandler
    {
        /// <summary>
        /// Receives the setup info for this provider; the other members of this interface are meant
        /// to run after it.
        /// </summary>
        void Initialize(AdSetupInfo info);
        /// <summary>
        /// Loads ads ahead of time so the Show calls can display them without waiting.
        /// </summary>
        void CacheAds();
        void ShowStartupAds();
        /// <summary>
        /// Called to show ads at the beginning of a mission.
        /// </summary>
        void ShowMissionStartAds();
        /// <summary>
        /// Called to show ads at the end of a mission.
        /// </summary>
        void ShowMissionEndAds();
        void ShowPauseGameAds();
        void ShowAdsOnDemand();
        void ShowVideoAds();
    }
}

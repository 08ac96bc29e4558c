/*
 * Wraps the MoPub Android banner calls behind IBannerAdsProviderService and turns the SDK's load
 * and failure callbacks into OnBannerShow and OnBannerHide. The constructor hooks the ad callbacks
 * at once if the base reports the SDK initialised, otherwise after the SDK init event, then loads
 * the banner plugin for the configured Banner ad unit. CreateBanner and DestroyBanner return early
 * until that plugin load has happened.
 */
using CalsaLio.Ads.API.Data;
using CalsaLio.Ads.Implementation.Configs;
using UnityEngine;
using UnityEngine.Events;
using CalsaLio.Utils.Extensions;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    public class MoPubBannerAdsService : MoPubServiceBase, IBannerAdsProviderService
    {
        /// <summary>
        /// Set only when the config has data for the Banner placement, so without it creating and
        /// destroying banners are no-ops.
        /// </summary>
        private bool isPluginInitialized;

        public event UnityAction<float> OnBannerShow;
        public event UnityAction OnBannerHide;

        public MoPubBannerAdsService(AdsProviderConfig config, bool consent) : base(config, consent)
        {
            if (isInitialised)
            {
                // OnInitComplete ignores its error text, so an empty string is passed in the
                // already-initialised case.
                OnInitComplete(string.Empty);
            }
            else
            {
                MoPubManager.OnSdkInitializedEvent += OnInitComplete;
            }

            TryLoadBannerPlugins();
        }

        private void TryLoadBannerPlugins()
        {
            var data = config.GetAdPlacementData(AdPlacement.Banner);
            
            if (data != null)
            {
                MoPubAndroid.LoadBannerPluginsForAdUnits(new[] {data.ID});
                isPluginInitialized = true;
            }
        }

        private void OnInitComplete(string errorMsg)
        {
            MoPubManager.OnAdLoadedEvent += OnAdLoadedEvent;
            MoPubManager.OnAdFailedEvent += OnAdFailedEvent;
            MoPubManager.OnAdClickedEvent += OnAdClickedEvent;
            MoPubManager.OnAdExpandedEvent += OnAdExpandedEvent;
            MoPubManager.OnAdCollapsedEvent += OnAdCollapsedEvent;
        }

        void IBannerAdsProviderService.CreateBanner(AdPlacement placement)
        {
            if (!isPluginInitialized)
            {
                return;
            }

            // The placement must have config data, because ID is read without a null check.
            var adUnitId = config.GetAdPlacementData(placement).ID;
            MoPubAndroid.CreateBanner(adUnitId, MoPubBase.AdPosition.BottomCenter);
        
        }

        void IBannerAdsProviderService.DestroyBanner(AdPlacement placement)
        {
            if (!isPluginInitialized)
            {
                return;
            }
            
            var adUnitId = config.GetAdPlacementData(placement).ID;
            MoPubAndroid.DestroyBanner(adUnitId);
        }

        private void OnAdLoadedEvent(string adUnitId, float height)
        {
            var scaleFactor = DeviseDisplay.DeviceDisplay.ScaleFactor;
            // Adds the safe-area bottom inset to the banner height times the device scale factor;
            // with safeArea.y 20, height 50 and scale 2, the offset is 20 + 100 = 120.
            var offset = Screen.safeArea.y + height * scaleFactor;
            OnBannerShow.Dispatch(offset);
            Debug.LogErrorFormat("OnAdLoadedEvent: {0}, {1}", adUnitId, height);
        }

        private void OnAdCollapsedEvent(string adUnitId)
        {
            Debug.LogErrorFormat("OnAdCollapsedEvent: {0}", adUnitId);
        }

        private void OnAdExpandedEvent(string adUnitId)
        {
            Debug.LogErrorFormat("OnAdExpandedEvent: {0}", adUnitId);
        }

        private void OnAdClickedEvent(string adUnitId)
        {
            Debug.LogErrorFormat("OnAdClickedEvent: {0}", adUnitId);
        }

        private void OnAdFailedEvent(string adUnitId, string errorMsg)
        {
            // A failed load is reported to listeners as a hidden banner.
            OnBannerHide.Dispatch();
            Debug.LogErrorFormat("OnAdFailedEvent: {0}, {1}", adUnitId, errorMsg);
        }
    }
}

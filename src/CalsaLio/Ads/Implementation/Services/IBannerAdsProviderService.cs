using CalsaLio.Ads.API.Data;
using UnityEngine.Events;

namespace CalsaLio.Ads.Implementation.Services
{
    public interface IBannerAdsProviderService
    {
        /// <summary>
        /// Raised with the banner's offset from the screen bottom once it is shown.
        /// </summary>
        event UnityAction<float> OnBannerShow;

        event UnityAction OnBannerHide;

        void CreateBanner(AdPlacement placement);

        void DestroyBanner(AdPlacement placement);
    }
}

using CalsaLio.Ads.Implementation.Configs;

namespace CalsaLio.Ads.Implementation.Services.MoPubService
{
    /// <summary>
    /// Starts the MoPub SDK once for all MoPub services; isInitialised is set when it reports
    /// init.
    /// </summary>
    public abstract class MoPubServiceBase
    {
        private static bool isStarted;

        protected static bool isInitialised;

        protected readonly AdsProviderConfig config;

        protected MoPubServiceBase(AdsProviderConfig config, bool consent)
        {
            this.config = config;

            if (!isStarted)
            {
                isStarted = true;
                MoPubManager.OnSdkInitializedEvent += errorMsg => isInitialised = true;
                MoPubAndroid.InitializeSdk(consent);
            }
        }
    }
}

namespace GoogleMobileAds.Common
{
    // Interface between Unity API and platform-specific code.
    public interface IMobileAdsClient
    {
        /// <summary>
        /// Called with the app id before any ads load.
        /// </summary>
        void Initialize(string appId);
    }
}

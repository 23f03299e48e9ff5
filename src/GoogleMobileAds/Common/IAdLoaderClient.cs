namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // Interface between platform-specific and platform-independent ad loader code.
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Only custom native template ads report success through this interface.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(AdRequest request);
    }
}

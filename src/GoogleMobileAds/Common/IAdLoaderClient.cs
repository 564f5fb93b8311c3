namespace GoogleMobileAds.Common
{
    using System;

    // Interface for Ad Loader clients, contains the functionality required
    // to load a native ad provided by a Google Mobile Ads SDK.
    public interface IAdLoaderClient
    {
        // Called when an ad request failed to load.
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a custom native template ad is loaded.
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads the ad with the customized settings.
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }
}

namespace GoogleMobileAds.Common
{
    // Central point of the Google Mobile Ads Unity SDK. Used to initialize
    // Google mobile ads and configure global settings. Encapsulates wrapper
    // class for GADMobileAds.
    public interface IMobileAdsClient
    {
        // Initialize the Google Mobile Ads Unity SDK.
        void Initialize(string appId);
    }
}

namespace GoogleMobileAds.Common
{
    using System.Collections.Generic;

    // Interface for CustomNativeTemplateAd clients, contains the functionality required
    // to show a CustomNativeTemplateAd provided by a Google Mobile Ads SDK.
    public interface ICustomNativeTemplateClient
    {
        // Gets the templateID of this ad.
        string GetTemplateId();

        // Gets the image asset value for a specified key.
        byte[] GetImageByteArray(string key);

        // Gets the list of asset keys available in the template ad.
        List<string> GetAvailableAssetNames();

        // Gets the asset value for a specified key.
        string GetText(string key);

        // Calls a CustomNativeTemplateAd's click handler registered to a specified asset name.
        void PerformClick(string assetName);

        // Records an impression of this ad.
        void RecordImpression();
    }
}

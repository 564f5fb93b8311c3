namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type used with a native ad loader. Classes using this enum will also
    /// need to retrieve a template ID to specify which assets they would like bound to 
    /// the native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad format with custom rendering.
        /// </summary>
        CustomTemplate,
    }
}

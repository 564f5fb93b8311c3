namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender identities used in ad requests.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unset or otherwise unknown gender.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Gender indicating male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Gender indicating female.
        /// </summary>
        Female = 2,
    }
}

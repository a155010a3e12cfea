namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types supported by the Google Mobile Ads SDK for Unity.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// A native ad template that uses custom assets.
        /// </summary>
        CustomTemplate
    }
}

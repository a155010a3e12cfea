namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Enum used to specify an associated gender.
    /// </summary>
    // Keep in sync with Android's RequestConfiguration.Gender
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
        "Microsoft.Naming",
        "CA1717:OnlyFlagsEnumsShouldHavePluralNames")]
    public enum Gender
    {
        /// <summary>
        ///  The gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        ///  Indicates the gender is male.
        /// </summary>
        Male,

        /// <summary>
        /// Indicates the gender is female.
        /// </summary>
        Female,
    }
}

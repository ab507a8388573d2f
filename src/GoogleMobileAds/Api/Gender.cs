namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies a user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// The user has not specified their gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// The user is male.
        /// </summary>
        Male,

        /// <summary>
        /// The user is female.
        /// </summary>
        Female
    }
}

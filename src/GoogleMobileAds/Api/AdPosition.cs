namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates banner ad positioning within the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Positions the ad at the top of the screen.
        /// </summary>
        Top,

        /// <summary>
        /// Positions the ad at the bottom of the screen.
        /// </summary>
        Bottom
    }
}

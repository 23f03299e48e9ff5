namespace GoogleMobileAds.Api
{
    // Represents the type of native ad.
    // Documentation: https://developers.google.com/admob/unity/native
    public enum NativeAdType
    {
        // Custom native template ads.
        // This enum value has no associated Objective-C constant.
        CustomTemplate = 0,
    }

    // Represents a location on the screen where a banner ad can be placed.
    // Documentation: https://developers.google.com/admob/unity/banner
    public enum AdPosition
    {
        // Top of the screen, centered horizontally.
        Top,

        // Bottom of the screen, centered horizontally.
        Bottom,

        // Top-left of the screen.
        TopLeft,

        // Top-right of the screen.
        TopRight,

        // Bottom-left of the screen.
        BottomLeft,

        // Bottom-right of the screen.
        BottomRight,

        // Center of the screen.
        Center
    }

    /// Gender.
    /// https://developers.google.com/admob/ios/targeting#gender
    /// https://developers.google.com/admob/android/targeting#gender
    public enum Gender
    {
        /// <summary>
        /// Unknown comes first, so it is the default value 0.
        /// </summary>
        Unknown,
        Male,
        Female,
    }
}

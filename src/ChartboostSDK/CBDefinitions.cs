namespace ChartboostSDK
{

    /// <summary>
    /// Ignore is the zero value, so an unset CBStatusBarBehavior reads as Ignore and overlays the
    /// status bar.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        /// Does not hide and is not respectful of status bar space. <br />
        /// This setting is good for fullscreen ad units and will overlay the status bar if necessary.
        Ignore = 0,

        /// Automatically hide and show the status bar according to platform preferences. <br />
        /// This setting is recommended for most interstitial ad units and will use the platform preferences to hide or show the status bar. <br />
        /// On iOS this relates to the software buttons usually found at the bottom of a device. <br />
        /// On Android this relates to the battery/carrier/time bar found at the top of a device.
        RespectButtons = 1,

        /// Hide the status bar, and respect its space in layout. <br /> 
        /// This setting is recommended for some interstitial ad units, where it would make sense to always hide the status bar. <br />
        /// This will immediately hide the status bar and trigger a layout pass if necessary.
        Respect = 2
    }

    /// <summary>
    /// Starts at 0, so an unset CBClickError reads as UriInvalid rather than as a neutral value.
    /// </summary>
    public enum CBClickError
    {
        /// Internal error for URI bad format
        UriInvalid = 0,

        /// Internal error for URI not recognized
        UriUnrecognized = 1,

        /// Post-install age gate UI dismissed by the user
        AgeGateFailure = 2,

        /// Internal error of exception from SDK level
        Internal = 3,
    }

    /// <summary>
    /// Values start at 1, so default(CBLevelType), which is 0, matches no named member and must be
    /// treated as unset by any switch.
    /// </summary>
    public enum CBLevelType
    {
        //Levels are completed one after another and renamed based on level # /// Level # and Score
        HIGHEST_LEVEL_REACHED = 1,

        //Levels are completed without any given sequence and further interactions with a previous level are more like bonus opportunities /// Level # and Score
        CURRENT_AREA = 2,

        //Character levels up and its subsequent attributes are what is important /// Level Name and Score
        CHARACTER_LEVEL = 3,

        //A custom sequential level system /// Level # and Score
        OTHER_SEQUENTIAL = 4,

        //A custom non-sequential level system /// Level Name and Score
        OTHER_NONSEQUENTIAL = 5

    }
}

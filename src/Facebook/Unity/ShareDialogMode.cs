namespace Facebook.Unity
{
    /// <summary>
    /// Share dialog modes numbered from zero: AUTOMATIC, NATIVE, WEB, FEED.
    /// </summary>
    public enum ShareDialogMode
    {
        AUTOMATIC,
        NATIVE,
        WEB,
        FEED
    }
}

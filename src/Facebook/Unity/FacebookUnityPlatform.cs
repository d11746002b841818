namespace Facebook.Unity
{
    /// <summary>
    /// Platform kinds with explicit values: Unknown is 0, WebPlayer is 4.
    /// </summary>
    public enum FacebookUnityPlatform
    {
        Unknown = 0,
        Android = 1,
        IOS = 2,
        WebGL = 3,
        WebPlayer = 4,
    }
}

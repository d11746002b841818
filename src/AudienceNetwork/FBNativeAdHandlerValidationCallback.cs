namespace AudienceNetwork
{
    /// <summary>
    /// Callback receiving a single bool that reports whether validation succeeded.
    /// </summary>
    public delegate void FBNativeAdHandlerValidationCallback(bool success);
}

namespace Facebook.Unity
{
    /// <summary>
    /// Callback receiving one bool that tells whether Unity is shown.
    /// </summary>
    public delegate void HideUnityDelegate(bool isUnityShown);
}

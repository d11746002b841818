namespace Facebook.Unity
{
    /// <summary>
    /// Result for a token refresh, adding an AccessToken to IResult.
    /// </summary>
    public interface IAccessTokenRefreshResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}

namespace Facebook.Unity
{
    /// <summary>
    /// Login result exposing the AccessToken on top of IResult.
    /// </summary>
    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }
}

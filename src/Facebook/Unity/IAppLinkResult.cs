namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result that adds a URL, a target URL, a Ref string and an extras dictionary to IResult.
    /// </summary>
    public interface IAppLinkResult : IResult
    {
        string Url { get; }

        string TargetUrl { get; }

        string Ref { get; }

        IDictionary<string, object> Extras { get; }
    }
}

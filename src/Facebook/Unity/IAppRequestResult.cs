namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// Result adding a request ID and its recipients as strings.
    /// </summary>
    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }

        IEnumerable<string> To { get; }
    }
}

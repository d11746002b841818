namespace Facebook.Unity
{
    using System.Collections.Generic;
    using UnityEngine;

    /// <summary>
    /// Base result contract: an error string, a string-keyed dictionary, the raw result string and
    /// a cancelled flag.
    /// </summary>
    public interface IResult
    {
        string Error { get; }

        IDictionary<string, object> ResultDictionary { get; }

        string RawResult { get; }

        bool Cancelled { get; }
    }
}

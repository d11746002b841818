namespace Facebook.Unity
{
    using System.Collections.Generic;

    /// <summary>
    /// A Graph response as a list or, for picture requests, a texture.
    /// </summary>
    public interface IGraphResult : IResult
    {
        /// <summary>
        /// Gets contents of graph call
        /// </summary>
        IList<object> ResultList { get; }

        /// <summary>
        /// Gets Profile picture
        /// </summary>
        UnityEngine.Texture2D Texture { get; }
    }
}

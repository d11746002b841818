namespace Facebook.Unity
{
    /// <summary>
    /// Share result extending IResult with a PostId string.
    /// </summary>
    public interface IShareResult : IResult
    {
        string PostId { get; }
    }
}

namespace Facebook.Unity
{
    /// <summary>
    /// Result interface extending IResult with a single GroupId string.
    /// </summary>
    public interface IGroupCreateResult : IResult
    {
        string GroupId { get; }
    }
}

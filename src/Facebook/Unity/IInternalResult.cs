namespace Facebook.Unity
{
    /// <summary>
    /// Internal result type adding a CallbackId string to IResult.
    /// </summary>
    internal interface IInternalResult : IResult
    {
        string CallbackId { get; }
    }
}

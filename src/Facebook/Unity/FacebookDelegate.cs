namespace Facebook.Unity
{
    /// <summary>
    /// Generic callback taking one result whose type must implement IResult.
    /// </summary>
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
}

namespace Facebook.Unity
{
    /// <summary>
    /// The three HTTP verbs GET, POST and DELETE, numbered from zero.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
    }
}

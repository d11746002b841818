namespace Facebook.Unity
{
    /// <summary>
    /// Three Open Graph action types: SEND, ASKFOR and TURN.
    /// </summary>
    public enum OGActionType
    {
        SEND,
        ASKFOR,
        TURN
    }
}

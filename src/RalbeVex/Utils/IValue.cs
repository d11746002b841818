namespace RalbeVex.Utils
{
    /// <summary>
    /// Exposes a single read-only double named Value.
    /// </summary>
    public interface IValue
    {
        double Value { get; }
    }
}

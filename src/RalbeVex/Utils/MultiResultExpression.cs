namespace RalbeVex.Utils
{
    /// <summary>
    /// Delegate taking any number of doubles and returning an array of doubles.
    /// </summary>
    public delegate double[] MultiResultDelegate(params double[] aParams);
}

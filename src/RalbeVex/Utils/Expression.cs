namespace RalbeVex.Utils
{
    /// <summary>
    /// Delegate taking any number of doubles and returning one double.
    /// </summary>
    public delegate double ExpressionDelegate(params double[] aParams);
}

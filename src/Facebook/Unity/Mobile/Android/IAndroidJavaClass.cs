namespace Facebook.Unity.Mobile.Android
{
    /// <summary>
    /// Internal abstraction for calling static methods by name, with or without a result.
    /// </summary>
    internal interface IAndroidJavaClass
    {
        T CallStatic<T>(string methodName);

        void CallStatic(string methodName, params object[] args);
    }
}

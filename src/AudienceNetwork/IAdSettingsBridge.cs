namespace AudienceNetwork
{
    /// <summary>
    /// Internal contract with two setters: add a test device ID, set a URL prefix.
    /// </summary>
    internal interface IAdSettingsBridge
    {
        void addTestDevice(string deviceID);

        void setUrlPrefix(string urlPrefix);
    }
}

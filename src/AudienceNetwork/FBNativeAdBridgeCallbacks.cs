/*
 * Native ad callbacks: public forms with no arguments or an error string; internal ones add an
 * integer id.
 */
namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();

    public delegate void FBNativeAdBridgeErrorCallback(string error);

    internal delegate void FBNativeAdBridgeExternalCallback(int uniqueId);

    internal delegate void FBNativeAdBridgeErrorExternalCallback(int uniqueId, string error);
}

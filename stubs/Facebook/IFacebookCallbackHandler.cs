// Stand-in for the Facebook SDK's Facebook.Unity.IFacebookCallbackHandler (base of the mobile handler interface).
namespace Facebook.Unity
{
	internal interface IFacebookCallbackHandler
	{
	}
}

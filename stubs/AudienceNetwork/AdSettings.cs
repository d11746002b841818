// Stand-in for the Audience Network SDK's AdSettings: there is no ad network to tell of test devices.
namespace AudienceNetwork
{
	public static class AdSettings
	{
		public static void AddTestDevice(string deviceIdHash)
		{
		}
	}
}

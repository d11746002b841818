// Stand-in for the Facebook SDK's Facebook.Unity.AccessToken.
namespace Facebook.Unity
{
	/// <summary>
	/// Carries no expiry time or permissions.
	/// </summary>
	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; set; }

		public string TokenString { get; private set; }
		public string UserId { get; private set; }

		public AccessToken(string tokenString, string userId)
		{
			TokenString = tokenString;
			UserId = userId;
		}
	}
}

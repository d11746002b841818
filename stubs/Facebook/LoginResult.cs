// Stand-in for the Facebook SDK's login result.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public class LoginResult : ResultBase, ILoginResult
	{
		public AccessToken AccessToken { get; private set; }

		public LoginResult(AccessToken token) : base(new Dictionary<string, object>() { { "user_id", token.UserId }, { "access_token", token.TokenString } })
		{
			AccessToken = token;
		}
	}
}

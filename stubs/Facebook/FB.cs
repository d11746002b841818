// Stand-in for the Facebook SDK's FB: login answers with the user id of setting FB_USER_ID (default "10001"),
// friends come from FB_FRIENDS / FB_INVITABLE_FRIENDS ("id:name,id:name"), app requests from FB_APP_REQUESTS
// ("id:from,id:from"), dialogs answer as completed.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public static class FB
	{
		static int requestCount;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		/// <summary>
		/// Logs in at once with no dialog, ignoring the permissions; the SDK's login can be
		/// cancelled or fail.
		/// </summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			AccessToken.CurrentAccessToken = new AccessToken("token-" + Setting("FB_USER_ID", "10001"), Setting("FB_USER_ID", "10001"));
			if (callback != null) callback(new LoginResult(AccessToken.CurrentAccessToken));
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			if (callback != null) callback(new ShareResult("post-" + (++requestCount)));
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, IEnumerable<string> to, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			AppRequest(message, to, null, null, null, data, title, callback);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			// With no recipients given, sends to every FB_FRIENDS id with no friend picker;
			// filters, exclusions and the cap are ignored.
			List<string> sentTo = to != null ? new List<string>(to) : new List<string>(Friends("FB_FRIENDS").Keys);
			if (callback != null) callback(new AppRequestResult("request-" + (++requestCount), sentTo));
		}

		// Graph paths: "/me", "/me/friends", "/me/invitable_friends", "/me/apprequests" (query after '?' ignored).
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			// Method and form data are ignored, and any other path gets an empty data list rather
			// than a Graph call.
			string path = query.Split('?')[0];
			Dictionary<string, object> result = new Dictionary<string, object>();
			if (path == "/me")
			{
				result["id"] = Setting("FB_USER_ID", "10001");
				result["name"] = Setting("FB_USER_NAME", "Me");
			}
			else
			{
				List<object> list = new List<object>();
				string setting = path == "/me/friends" ? "FB_FRIENDS" : path == "/me/invitable_friends" ? "FB_INVITABLE_FRIENDS" : path == "/me/apprequests" ? "FB_APP_REQUESTS" : null;
				if (setting != null)
					foreach (KeyValuePair<string, string> kv in Friends(setting))
						list.Add(setting == "FB_APP_REQUESTS"
							? new Dictionary<string, object>() { { "id", kv.Key }, { "from", new Dictionary<string, object>() { { "id", kv.Value } } } }
							: new Dictionary<string, object>() { { "id", kv.Key }, { "name", kv.Value } });
				result["data"] = list;
			}
			if (callback != null) callback(new GraphResult(result));
		}

		static string Setting(string name, string def)
		{
			string value = Environment.GetEnvironmentVariable(name);
			return string.IsNullOrEmpty(value) ? def : value;
		}

		static Dictionary<string, string> Friends(string setting)
		{
			Dictionary<string, string> friends = new Dictionary<string, string>();
			foreach (string entry in Setting(setting, string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] parts = entry.Split(new char[] { ':' }, 2);
				friends[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
			}
			return friends;
		}
	}
}

/*
 * Wraps the Facebook Unity SDK for login, shares and app requests, running each SDK call through
 * Init so the SDK is initialized first when needed. Connect logs in, stores the user id, then
 * chains the name, friends and invitable-friends requests and reports success only after the last
 * reply. The static me, fbFriends and fbInvitableFriends hold these results for the whole app.
 * Dialog results pass through Answer, which logs the raw reply and turns it into a bool with
 * IsDone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	/// <summary>
	/// The game's Facebook calls: login with the friend lists, shares and app requests. Each
	/// callback gets true when the dialog completed (not cancelled, no error).
	/// </summary>
	public class AY_Facebook
	{
		public static FBFriend me = new FBFriend();
		public static Dictionary<string, string> fbFriends = new Dictionary<string, string>();
		public static Dictionary<string, string> fbInvitableFriends = new Dictionary<string, string>();

		public static bool IsConnected()
		{
			// A live SDK session alone does not count; me.fbId must also be filled, which in this
			// class only Connect does.
			return FB.IsLoggedIn && !string.IsNullOrEmpty(me.fbId);
		}

		/// <summary>
		/// Null while not logged in.
		/// </summary>
		public static string GetUserId()
		{
			return IsConnected() ? me.fbId : null;
		}

		public static void CheckConnect(Action<bool> callback)
		{
			if (IsConnected())
			{
				if (callback != null) callback(true);
			}
			else
			{
				Connect(callback);
			}
		}

		/// <summary>
		/// Logs in, then reads me, the friends and the invitable friends.
		/// </summary>
		public static void Connect(Action<bool> callback = null)
		{
			Init(() => FB.LogInWithReadPermissions(new List<string>() { "public_profile", "user_friends" }, (login) =>
			{
				// A cancelled or failed login, or one with no access token, reports false here,
				// and me keeps whatever it held before.
				if (!IsDone(login) || login.AccessToken == null)
				{
					AY_Debug.Log("FB login failed: " + login.Error);
					if (callback != null) callback(false);
					return;
				}
				me.fbId = login.AccessToken.UserId;
				FB.API("/me?fields=id,name", HttpMethod.GET, (result) =>
				{
					// A failed name request is not fatal: me.name stays as it was and the friend
					// reads still run.
					if (IsDone(result)) me.name = result.ResultDictionary["name"] as string;
					// The two lists load one after the other, and callback(true) fires only once
					// the invitable list's reply is in, even if either read failed and left its
					// dictionary empty.
					ReadFriends("/me/friends", fbFriends, () => ReadFriends("/me/invitable_friends", fbInvitableFriends, () =>
					{
						AY_Debug.Log("FB login: " + me.fbId + " friends " + fbFriends.Count + " invitable " + fbInvitableFriends.Count);
						if (callback != null) callback(true);
					}));
				});
			}));
		}

		/// <summary>
		/// Shares the game's link (AY_Share.GetShareLink).
		/// </summary>
		public static void Share(Action<bool> callback, string mode, int level)
		{
			// The link comes from AY_Share, with an empty title and description and no picture.
			Init(() => FB.ShareLink(new Uri(AY_Share.GetShareLink(mode, level)), string.Empty, string.Empty, null, (result) => Answer("Share", result, callback)));
		}

		public static void ShareLink(string link, string picture, string title, string description)
		{
			// A null picture is passed on as no image, since new Uri(null) would throw.
			Init(() => FB.ShareLink(new Uri(link), title, description, picture == null ? null : new Uri(picture), (result) => Answer("ShareLink", result, null)));
		}

		public static void InviteFriends(string title, string message, Action<bool> callback)
		{
			InviteFriends(title, message, null, callback);
		}

		/// <summary>
		/// A null list lets the player pick from all friends.
		/// </summary>
		public static void InviteFriends(string title, string message, List<string> to, Action<bool> callback)
		{
			// A plain request: only message, recipients and title are set, with no action type,
			// filters or data.
			Init(() => FB.AppRequest(message, to, null, null, null, string.Empty, title, (result) => Answer("InviteFriends", result, callback)));
		}

		public static void AskForObject(string title, string message, List<string> to, Action<bool> callback)
		{
			AskForObject(title, message, to, null, callback);
		}

		public static void AskForObject(string title, string message, List<string> to, string objectId, Action<bool> callback)
		{
			Init(() => FB.AppRequest(message, OGActionType.ASKFOR, objectId, to, string.Empty, title, (result) => Answer("AskForObject", result, callback)));
		}

		public static void SendObject(string title, string message, List<string> to, Action<bool> callback)
		{
			SendObject(title, message, to, null, callback);
		}

		public static void SendObject(string title, string message, List<string> to, string objectId, Action<bool> callback)
		{
			Init(() => FB.AppRequest(message, OGActionType.SEND, objectId, to, string.Empty, title, (result) => Answer("SendObject", result, callback)));
		}

		public static void GetAppRequests()
		{
			Init(() => FB.API("/me/apprequests", HttpMethod.GET, (result) =>
			{
				AY_Debug.Log("GetAppRequests: " + (result.ResultList != null ? result.ResultList.Count : 0) + " " + result.RawResult);
			}));
		}

		static void Init(Action action)
		{
			// If the SDK is not ready, the action runs from FB.Init's completion callback, so
			// early calls are delayed, not dropped.
			if (FB.IsInitialized)
			{
				action();
			}
			else
			{
				FB.Init(() => action());
			}
		}

		static bool IsDone(IResult result)
		{
			// A null result counts as failure, as do cancellation and any non-empty error.
			return result != null && !result.Cancelled && string.IsNullOrEmpty(result.Error);
		}

		static void Answer(string what, IResult result, Action<bool> callback)
		{
			AY_Debug.Log(what + ": " + (result != null ? result.RawResult : "null"));
			if (callback != null) callback(IsDone(result));
		}

		static void ReadFriends(string query, Dictionary<string, string> into, Action done)
		{
			FB.API(query, HttpMethod.GET, (result) =>
			{
				// The target is cleared on every reply, so a failed read leaves an empty list
				// rather than old entries.
				into.Clear();
				if (IsDone(result) && result.ResultList != null)
				{
					foreach (object item in result.ResultList)
					{
						IDictionary<string, object> friend = item as IDictionary<string, object>;
						// Keys are friend ids, so a repeated id keeps the last name read.
						into[friend["id"] as string] = friend["name"] as string;
					}
				}
				done();
			});
		}
	}
}

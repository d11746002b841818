using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	/// <summary>
	/// Player data kept per Facebook user on the server: "fbu" user(s), "aid" app, "a" get|set,
	/// "n"/"v"/"t" name, value and type (numbered n1, v1, t1... for more), "d" on get.
	/// </summary>
	public class AY_Api
	{
		const string apiUrl = "https://api.example/fb2/";

		/// <summary>
		/// The callback gets the reply {"response":{"fbId":{"key":"value"}}}, or null on a network error.
		/// </summary>
		public static void GetFBData(List<string> fbIds, List<string> keys, Action<string> callback)
		{
			WWWForm form = new WWWForm();
			form.AddField("fbu", string.Join(",", fbIds.ToArray()));
			form.AddField("aid", AY_Data.GetString("appcfg", "aid", string.Empty));
			form.AddField("n", keys == null || keys.Count == 0 ? "*" : string.Join(",", keys.ToArray()));
			form.AddField("d", 1);
			form.AddField("a", "get");
			AY_Helper.NetworkHelper(apiUrl, form, (www) =>
			{
				if (callback != null)
				{
					callback(string.IsNullOrEmpty(www.error) ? www.text : null);
				}
			});
		}

		public static void SetFBData(string fbId, Dictionary<string, string> data)
		{
			SetData(fbId, data, null);
		}

		/// <summary>
		/// The server keeps the larger of the stored and the sent number.
		/// </summary>
		public static void SetLargeFBData(string fbId, Dictionary<string, int> data)
		{
			SetData(fbId, data.ToDictionary(kv => kv.Key, kv => kv.Value.ToString()), "large");
		}

		static void SetData(string fbId, Dictionary<string, string> data, string type)
		{
			WWWForm form = new WWWForm();
			form.AddField("fbu", fbId);
			form.AddField("aid", AY_Data.GetString("appcfg", "aid", string.Empty));
			int i = 0;
			foreach (KeyValuePair<string, string> kv in data)
			{
				string suffix = i == 0 ? string.Empty : i.ToString();
				form.AddField("n" + suffix, kv.Key);
				form.AddField("v" + suffix, kv.Value);
				if (type != null)
				{
					form.AddField("t" + suffix, type);
				}
				i++;
			}
			form.AddField("a", "set");
			AY_Helper.NetworkHelper(apiUrl, form, (www) =>
			{
				AY_Debug.Log("SetFBData: " + www.text + " E: " + www.error);
			});
		}

		/// <summary>
		/// The friends (and me with myValue) with their value of key in property[key], high to low.
		/// </summary>
		public static void GetNewLeaderBoards(string key, Action<List<FBFriend>> callback, bool includeMe, int myValue)
		{
			List<string> ids = new List<string>(AY_Facebook.fbFriends.Keys);
			string myId = includeMe ? AY_Facebook.GetUserId() : null;
			if (myId != null)
			{
				ids.Add(myId);
				SetLargeFBData(myId, new Dictionary<string, int>() { { key, myValue } });
			}
			GetFBData(ids, new List<string>() { key }, (text) =>
			{
				SimpleJSON.JSONNode reply = text == null ? null : SimpleJSON.JSON.Parse(text);
				List<FBFriend> friends = new List<FBFriend>();
				foreach (string id in ids)
				{
					FBFriend friend = new FBFriend();
					friend.fbId = id;
					friend.name = id == myId ? AY_Facebook.me.name : AY_Facebook.fbFriends[id];
					int value = reply == null ? 0 : reply["response"][id][key].AsInt;
					friend.property[key] = (id == myId ? Mathf.Max(value, myValue) : value).ToString();
					friends.Add(friend);
				}
				if (callback != null)
				{
					callback(friends.OrderByDescending(f => int.Parse(f.property[key])).ToList());
				}
			});
		}
	}
}

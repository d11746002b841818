/*
 * Builds analytics events and writes them to the Unity log. Each Trackevent method passes a fixed
 * event name and its arguments to Track, which numbers the arguments v1, v2 and so on in call
 * order and hands the JSON object to TrackEvent. The only state is eventFrom, the screen last
 * given to TrackeventScreenEnter, which TrackeventGetEventFrom returns and GetBase64Params packs
 * into share parameters.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using SimpleJSON;

namespace RalbeVex.Public
{
	/// <summary>
	/// Analytics. Each event is {"event_name": name, "v1": first argument, "v2": ...} and is logged.
	/// </summary>
	public static class AY_GTA
	{
		/// <summary>
		/// Empty until the first screen enter, so share parameters built before then carry an empty
		/// source.
		/// </summary>
		static string eventFrom = string.Empty;

		/// <summary>initData may hold the current item stock, e.g. {"items":{"hint":3}}.</summary>
		public static void Init(JSONNode initData)
		{
			// A null initData is logged as {}, and nothing else is kept.
			Debug.Log("AY_GTA Init " + (initData == null ? "{}" : initData.ToString()));
		}

		public static void TrackEvent(JSONNode data)
		{
			// Calls ToString on data, so a null data throws; Track always passes an object it has
			// just built.
			Debug.Log("AY_GTA " + data.ToString());
		}

		/// <summary>Where the current events come from: the screen entered last.</summary>
		public static string TrackeventGetEventFrom()
		{
			return eventFrom;
		}

		/// <summary>Base64 of {"did": device id, "from": event source}, the sharer's params in share links.</summary>
		public static string GetBase64Params()
		{
			JSONNode data = new JSONClass();
			data["did"] = AY_Utils.GetDeviceId();
			data["from"] = eventFrom;
			// The JSON text is UTF-8 encoded and then turned into standard Base64, which may
			// contain '+', '/' and '='.
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(data.ToString()));
		}

		public static void TrackeventScreenEnter(string screen)
		{
			// Set before Track, so any source read from now on, as in GetBase64Params, names this
			// screen.
			eventFrom = screen;
			Track("screen_enter", screen);
		}

		public static void TrackeventStartClick(string button)
		{
			Track("start_click", button);
		}

		public static void TrackeventLevelBegin(int level, int mapSize, string words)
		{
			Track("level_begin", level, mapSize, words);
		}

		public static void TrackeventLevelEnd(int result, int packOrMapSize, int tryCount, int level = 0)
		{
			// level stays last and defaults to 0, so callers that leave it out still send four
			// values, with v4 as "0".
			Track("level_end", result, packOrMapSize, tryCount, level);
		}

		public static void TrackeventStageUnlock(string stage, string value1, string value2)
		{
			Track("stage_unlock", stage, value1, value2);
		}

		public static void TrackeventDailyLevelEnter(int dailyState, string from)
		{
			Track("daily_level_enter", dailyState, from);
		}

		public static void TrackeventTutorialView(string tutorial, string reason)
		{
			Track("tutorial_view", tutorial, reason);
		}

		public static void TrackeventRateClick(string fromButton)
		{
			Track("rate_click", fromButton);
		}

		public static void TrackeventSetNotificationsOn()
		{
			Track("set_notifications_on");
		}

		public static void TrackeventAdView(string adType, string adMethod)
		{
			Track("ad_view", adType, adMethod);
		}

		public static void TrackeventAdClick(string adType, string adMethod)
		{
			Track("ad_click", adType, adMethod);
		}

		public static void TrackeventIapBegin(string iapKey, JSONNode itemInfo, string method)
		{
			// itemInfo is a JSONNode, so Track nests it as an object under v2 instead of turning
			// it into a string.
			Track("iap_begin", iapKey, itemInfo, method);
		}

		public static void TrackeventIapEnd(string iapKey, JSONNode itemInfo, int result, string method, string detail, string reason)
		{
			Track("iap_end", iapKey, itemInfo, result, method, detail, reason);
		}

		public static void TrackeventIapRestoreBegin()
		{
			Track("iap_restore_begin");
		}

		public static void TrackeventIapRestoreDone(string iapKey, bool fromStartupQuery, bool isConsumable, string detail)
		{
			// Bools are sent as the strings "True" or "False" through Convert.ToString.
			Track("iap_restore_done", iapKey, fromStartupQuery, isConsumable, detail);
		}

		public static void TrackeventIapRestoreEnd(bool success, string error)
		{
			Track("iap_restore_end", success, error);
		}

		public static void TrackeventIapUpdate()
		{
			Track("iap_update");
		}

		/// <summary>source: AY_ItemMgr.GET_ITEM_SOURCE_* (given by default).</summary>
		public static void TrackeventItemGot(string itemId, int count, int source = AY_ItemMgr.GET_ITEM_SOURCE_GIVEN)
		{
			Track("item_got", itemId, count, source);
		}

		public static void TrackeventItemUse(string itemId, int count)
		{
			Track("item_use", itemId, count);
		}

		public static void TrackeventPuzzleCreate(string puzzleId, int success, string info)
		{
			Track("puzzle_create", puzzleId, success, info);
		}

		public static void TrackeventPuzzleFetch(string puzzleId, int success, string info)
		{
			Track("puzzle_fetch", puzzleId, success, info);
		}

		public static void TrackeventPuzzleEnd(string puzzleId, int success)
		{
			Track("puzzle_end", puzzleId, success);
		}

		public static void TrackeventRedeem(string redeemId, int success)
		{
			Track("redeem", redeemId, success);
		}

		static void Track(string eventName, params object[] values)
		{
			JSONNode data = new JSONClass();
			data["event_name"] = eventName;
			// Arguments are numbered from 1 in call order, so TrackeventLevelBegin(3, 5, "ab")
			// gives v1 "3", v2 "5" and v3 "ab".
			for (int i = 0; i < values.Length; i++)
				data["v" + (i + 1)] = values[i] as JSONNode ?? new JSONData(Convert.ToString(values[i], CultureInfo.InvariantCulture));
			TrackEvent(data);
		}
	}
}

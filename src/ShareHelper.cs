/*
 * Shares to Facebook or Twitter and reports the outcome through a callback of (success, rewarded).
 * Share sets a stored once-flag per platform when a rewarded share succeeds, while ShareStage
 * rewards each stage index only once, checked against its own stored flag. Callers get results
 * only through the callback, and some paths call it at once or not at all.
 */
using UnityEngine;
using RalbeVex.Public;
using System;

/// <summary>
/// 用法是 ShareHelper.Share(); 完全不用判斷平台種類，不用判斷是否要給獎勵
/// </summary>
public class ShareHelper
{
    public enum Platform
    {
        Facebook,
        Twitter
    }

    /// <summary>
    /// Without a reward the callback fires at once with (true, false), without waiting for the
    /// share result; with a reward it fires only when the share succeeds, so a failure gives no
    /// callback.
    /// </summary>
    public static void Share(Platform platform = Platform.Facebook, bool hasReward = false, Action<bool, bool> callback = null)
    {
        if (platform == Platform.Facebook)
        {
			if (!hasReward)
			{
                AY_Facebook.Share(null, "app", 0);
                if (callback != null)
                {
                    callback(true, false);
                }
			}
			else
			{
                AY_Facebook.Share((success) =>
				{
					if (success)
					{
						// The once-flag is set on every success and is not checked first, so
						// repeated shares still report a reward.
						GameApp.player.SetMeData("apprecorder", RecordKey.FBShareOnce, true);
						if (callback != null)
						{
							callback(true, true);
						}
					}
                }, "app", 0);
			}
        }
        else if (platform == Platform.Twitter)
        {
			if (!hasReward)
			{
				AY_Share.ShareWithTwitter(AY_Localization.GetText("TwitterShareMessage"), null, "app", 0);
				if (callback != null)
				{
					callback(true, false);
				}

			}
			else
			{
                AY_Share.ShareWithTwitter(AY_Localization.GetText("TwitterShareMessage"), (success) =>
				{
					if (success)
					{
						GameApp.player.SetMeData("apprecorder", RecordKey.TwitterShareOnce, true);
						if (callback != null)
						{
							callback(true, true);
						}
					}
                }, "app", 0);
			}
        }
    }

	/// <summary>
	/// The callback always fires, and it reports a reward only for the first successful share of
	/// that stage index.
	/// </summary>
	public static void ShareStage(Platform platform = Platform.Facebook, int stageIndex = 1, Action<bool, bool> callback = null)
	{
		if (platform == Platform.Twitter)
		{
			AY_Share.ShareWithTwitter(AY_Localization.GetText("TwitterShareMessage"), (success) =>
			{
				bool hasreward = false;
				// With stageIndex 3 this checks the key "ShareIndex3".
				if (success && !GameApp.player.GetMeData("apprecorder", RecordKey.ShareStage + stageIndex, false))
				{
					GameApp.player.SetMeData("apprecorder", RecordKey.ShareStage + stageIndex, true);
					hasreward = true;
				}
				if (callback != null)
				{
					callback(success, hasreward);
				}
            }, "app", 0);
		}
		else if (platform == Platform.Facebook)
		{
			AY_Facebook.Share((success) =>
			{
				bool hasreward = false;
				if (success && !GameApp.player.GetMeData("apprecorder", RecordKey.ShareStage + stageIndex, false))
				{
					GameApp.player.SetMeData("apprecorder", RecordKey.ShareStage + stageIndex, true);
					hasreward = true;
				}

				if (callback != null)
				{
					callback(success, hasreward);
				}
            }, "app", 0);
		}

	}

}

/*
 * Decides whether and which ads to show, and shows them. Init loads the ads JSON (the saved file
 * first, else a bundled resource chosen by store and device) into a static cache, starts three ad
 * networks, and schedules a message-box ad after one second and again on resume after the
 * configured interval. Each show request first passes AdTagShouldShow, which applies remove-ads,
 * play-time, interval and per-tag frequency rules using counters kept in the "sys" store.
 * Interstitial and message-box requests then copy the cached list for their type, filter it, and
 * pick one entry by weighted priority. Shows and clicks are written to the persisted
 * "screen_showed" record that drives per-ad cooldowns, and banner background and button overlays
 * are built lazily under the upper canvas.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using SimpleJSON;
using RalbeVex.Private;

namespace RalbeVex.Public
{
public class AY_AdsUtils
{
	/// <summary>
	/// Key for the UTC second of the last ad of a type, e.g. "ab" gives "last_ad_ab_time";
	/// ShowADBanner and RecordAdShowed write it and the interval check in AdTagShouldShow reads it.
	/// </summary>
	private const string LAST_AD_TIME_FORMAT = "last_ad_{0}_time";

	/// <summary>
	/// Path handed to AY_File both when SetAdsData saves the config and when SetAdsPriorityData
	/// reads it back.
	/// </summary>
	private static string adsFilePath = "/ads.jsn";

    
    /// <summary>
    /// Whole ads config keyed by section ("screen", "message", "more", "banner" and others);
    /// GetAdData hands out parsed copies, so the filters that remove entries never alter this
    /// cache.
    /// </summary>
    private static JSONNode adsJsonData = null;
	/// <summary>
	/// Banner picker that accepts only entries whose ad_method is "bam"; it is fed the "banner"
	/// section by SetAdsPriorityData.
	/// </summary>
	private static AdsMethod bannerAds = new AdsMethod("bam");

    /// <summary>
    /// UTC seconds at the last pause; 0 means no pause yet, so a resume before any pause shows
    /// nothing.
    /// </summary>
    private static int timeSuspend = 0;


    /// <summary>
    /// The config must be loaded first, because the delayed message box and every later request
    /// read adsJsonData.
    /// </summary>
    public static void Init ()
    {
		SetAdsPriorityData();

		RalbeVex.Private.AY_AdMob.Init();
		RalbeVex.Private.AY_Chartboost.Init ();
		RalbeVex.Private.AY_AppLovin.Init ();

        AY_Helper.AddOnSystem ((isPause) => {
			if (!isPause)
			{
				// Example: paused at 1000, resumed at 1400, resume_interval 300 gives 400 > 300,
				// so a message box is scheduled unless the current screen is "PlayGroundScreen";
				// with the default 0, any pause of at least one second qualifies.
				if(timeSuspend != 0 && AY_Utils.GetUtcDtSec() - timeSuspend > AY_Data.GetInt("appparams", "resume_interval", 0) 
					&& SYVORIX.UIFrame.AY_ViewManager.main != null && SYVORIX.UIFrame.AY_ViewManager.main.GetCurrScreen().name != "PlayGroundScreen")
				{
					AY_Helper.PerformWithDelay(0.5f, ()=>{
                        ShowMessageBox ("default");
						
					}, 1);
				}
			}
			else
			{
				// Only pauses set the timestamp; it is not cleared on resume, so the next resume
				// measures from the latest pause.
				timeSuspend = AY_Utils.GetUtcDtSec();
			}
            
        });


        AY_Helper.PerformWithDelay (1f, () => {
            ShowMessageBox ("default");
		}, 1);
    }

    /// <summary>
    /// Freezes scaled time while a message dialog is open; ResumeGame restores normal speed from
    /// the dialog's close action.
    /// </summary>
    public static void PauseGame() {
        Time.timeScale = 0;
    }

    public static void ResumeGame() {
        Time.timeScale = 1;
    }

	/// <summary>
	/// Remove-ads counts as bought only when the stored flag is exactly 1.
	/// </summary>
	public static bool IsRemoveAds() {
		if (AY_Data.GetInt ("sys", "is_removeads", 0) == 1) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Gate run before any ad request, with checks in this order: remove-ads, always-allowed types,
	/// first-seconds, minimum interval, per-tag frequency. It has a side effect: once the frequency
	/// stage is reached, the call counter is stored as incremented, even when the call is then
	/// rejected. It reads the last-shown time but never writes it.
	/// </summary>
	public static bool AdTagShouldShow(string adType, string adTag) {
		bool shouldShow = false;
		// Types in this list keep passing after remove-ads is bought; every other type is refused
		// at once.
		List<string> removeAdTypes = new List<string>() {
			"ax",
			"am",
			"at",
			"ar",
			"ams",
			"amc",
			"ae",
		};
		if(removeAdTypes.Contains(adType) == false && IsRemoveAds()) {
			return false;
		}

		List<string> normalAdTYpes = new List<string>() {
			"at",
			"am",
		};
		// "at" and "am" return true before the timing and counter stages, so their calls never
		// touch any counter.
		if(normalAdTYpes.Contains(adType)) {
			return true;
		}
		
		// 最初N秒
		int adUntill = -1;
		// A "sys" debug override replaces the appparams value when set; -1 means unset at both
		// levels.
		int debugAdUntill = AY_Data.GetInt ("sys", "debug_no_first_seconds_" + adType, -1);
		if (debugAdUntill != -1)
		{
			adUntill = debugAdUntill;
		}
		else
		{
			adUntill = AY_Data.GetInt("appparams", adType + "_until", -1);
		}
		
		// Example: "as_until" 60 with 45 seconds of play returns false; with 60 or more the check
		// passes.
		if (adUntill != -1) {
			int nowSeconds = AY_Utils.GetPlaySeconds();
			AY_Debug.Log("AY_AdsUtils " + adType + "no first seconds--====" + nowSeconds + " " + adUntill + " " + (nowSeconds < adUntill));
			if (nowSeconds < adUntill) {
				return false;
			}
		}

		// 距上次广告未到间隔，广告就不要播
		int adInterval = -1;
		// Same override order as the first-seconds check; a missing value (-1) skips the interval
		// check.
		int debugAdInterval = AY_Data.GetInt ("sys", "debug_interval_" + adType, -1);
		if (debugAdInterval != -1) {
			adInterval = debugAdInterval;
		} else {
			adInterval = AY_Data.GetInt ("appparams", adType + "_interval", -1);
		}
		
		if (adInterval != -1) {
			int utcSecond = AY_Data.GetInt ("sys", string.Format(LAST_AD_TIME_FORMAT, adType), -1);
			if (utcSecond != -1) {
				AY_Debug.Log("AY_AdsUtils " + adType + "_interval_second " + utcSecond + " " + AY_Utils.GetUtcDtSec() + " " + adInterval);
				// Example: interval 120, last ad at 1000, now 1100 gives 100 < 120, so refused; no
				// stored last time (-1) lets the call pass.
				if (AY_Utils.GetUtcDtSec() - utcSecond < adInterval) {
					return false;
				}
			}
		}

		// "adX_{default|star|com|share|sound}"
		if (string.IsNullOrEmpty (adTag)) {
			adTag = "default";
		}
		// Example: type "as" with tag "star" reads appparams "as_star"; an empty or null tag
		// becomes "default".
		string paramName = adType + "_" + adTag;
		// If no "type_tag" key exists, this falls back to the type and GetAdTagDefault. For
		// example, type "as" with tag "share-2" becomes "as_share_default". Both the counter key
		// and the frequency then use the fallback name.
		if(AY_Data.GetString("appparams", paramName, null) == null) {
			paramName = adType + "_" + GetAdTagDefault(adTag);
		}
		// The value means "show on every Nth call"; 0 or a missing key turns the ad off for this
		// tag.
		int showPerTime = AY_Data.GetInt ("appparams", paramName, 0);
		AY_Debug.LogFormat("AY_AdsUtils paramName {0} showPerTime {1}", paramName, showPerTime);
		if (showPerTime == 0) {
			return false;
		}

		// The counter starts at 1 and is saved already incremented before the remaining checks, so
		// calls rejected below still use up a count.
		int callTimes = AY_Data.GetInt("sys", paramName + "_times", 1);
		AY_Data.SetInt("sys", paramName + "_times", callTimes+1, true);

		// This key uses the raw tag, not the fallback name, e.g. "as_share-2_until"; a missing key
		// gives 0 and no warm-up.
		int adTagUntill = AY_Data.GetInt("appparams", adType + "_" + adTag + "_until", 0);
		AY_Debug.Log("AY_AdsUtils calltimes < showtimes_until " + callTimes + " " + adTagUntill + " " +(callTimes < adTagUntill));
		if (callTimes < adTagUntill) {
			return false;
		}
		
		// Example: showPerTime 3 passes calls 3, 6, 9 and so on; with "_until" 4, call 3 is
		// rejected as 3 < 4 and call 6 is the first shown.
		if (showPerTime != 0 && callTimes % showPerTime == 0) {
			shouldShow = true;
		}

		AY_Debug.Log ("AY_AdsUtils ad should show " + paramName + " " + shouldShow);

        return shouldShow;
	}

	public static void OpenAdUrl(JSONNode adData)
	{
		// Builds a query of the device id, model, target and device types, this app's configured
		// aid, and the ad's adid, aid and ad_method, then opens it in the system browser.
		Dictionary<string, string> dict = new Dictionary<string, string> ();
		dict.Add ("d", AY_Utils.GetDeviceId ());
		dict.Add ("ad", adData ["adid"]);
		dict.Add ("t", AY_Utils.GetTargetType ().ToString ());
		dict.Add ("m", SystemInfo.deviceModel);
		dict.Add ("dv", AY_Utils.GetDeviceType ().ToString ());
		dict.Add ("fa", AY_Data.GetString ("appcfg", "aid", string.Empty));
		dict.Add ("ta", adData ["aid"]);
		dict.Add ("am", adData ["ad_method"]);
		string url = "https://ads.example/l/?" + AY_Utils.ArrayToUrlValuePair (dict);
		AY_Debug.Log ("OpenAdUrl\n" + url);
        Application.OpenURL (url);
	}

    public static Sprite CreateSprite(byte[] imageBytes) {
        Sprite sprite = null;
        try{
            // The 1x1 texture is only a placeholder; LoadImage replaces its size with the decoded
            // image's size.
            Texture2D texture = new Texture2D (1, 1, TextureFormat.ARGB32, false);
            // Undecodable bytes return null, and any exception also ends with null because sprite
            // is still unset.
            if (!texture.LoadImage (imageBytes)) {
                return null;
            }
            Rect rect = new Rect (0, 0, texture.width, texture.height);
            // The pivot is centered; the sprite covers the whole texture.
            sprite = Sprite.Create (texture, rect, new Vector2 (0.5f, 0.5f));
        } catch {
        }
        return sprite;
    }

	public static JSONNode GetAdData(string adType) {
        // Returns null when no config is loaded or the type has no section.
        if (adsJsonData == null || adsJsonData[adType] == null) {
			return null;
		}

        // Re-parsing the text yields an independent copy, so the Remove calls in the filters and
        // pickers leave the cache intact.
        JSONNode adData = JSONNode.Parse(adsJsonData [adType].ToString());
        return FilterAdData(adData, adType);
	}

    /// <summary>
    /// Removes unusable entries from adData in place and returns the same node. Every loop walks
    /// backwards so a removal never shifts an index still to be visited.
    /// </summary>
    private static JSONNode FilterAdData(JSONNode adData, string adType) {
        // 过滤过期的广告
        string unsetDate = "0000-00-00 00:00:00";
        // Local time is used for both bounds; "0000-00-00 00:00:00" means no bound on that side.
        DateTime now = System.DateTime.Now;
        for (int i = adData.Childs.Count() - 1; i >= 0; --i ) {
            string bDate = adData [i] ["begin_date"];
            string eDate = adData [i] ["end_date"];
            // An entry is dropped when it has not started yet or has already ended.
            if (bDate != unsetDate && DateTime.Parse(bDate) > now) {
                adData.Remove(i);
                continue;
            }
            if (eDate != unsetDate && now > DateTime.Parse(eDate)) {
                adData.Remove(i);
                continue;
            }
        }


        // 过滤互推应用 之前下载过的
        
        // 如果时moregame 不需要要过滤
        if (adType == "more") {
            // The "more" list is filtered only by date.
            return adData;
        }

        // "sys" "aids" is a comma-separated list; entries whose aid is in it are removed unless
        // their ad_method is "rrw", and entries without an aid are kept.
        string aids = AY_Data.GetString ("sys", "aids", string.Empty);
        AY_Debug.Log ("FilterAdData FilterAdData: " + aids);

        if (string.IsNullOrEmpty (aids) == false) {
            var ids = aids.Split(',');
            for (int i = adData.Childs.Count() - 1; i >= 0; --i ) {
                if (adData [i] ["aid"] != null) {
                    if(ids.Contains(adData [i] ["aid"].Value) && adData [i] ["ad_method"].Value != "rrw") {
                        adData.Remove(i);
                    }
                }
            }
        }


        // 去掉有奖励的广告
        // 1.去掉rate的有奖励广告 由于在积分墙会有问题。
        if (adType == "rate" || (AY_Utils.GetTargetType () == AY_TargetType.Google && (adType == "screen" || adType == "message"))) {
            // For "rate" always, and for "screen" and "message" on the Google target, entries with
            // a positive reward_count are removed.
            for (int i = adData.Childs.Count() - 1; i >= 0; --i ) {
                if (adData [i] ["reward_count"] != null && adData [i] ["reward_count"].AsInt > 0) {
                    adData.Remove(i);
                }
            }
        }

        // After remove-ads is bought, only "sas" entries stay in the screen list.
        if (adType == "screen" && IsRemoveAds()) {
            for (int i = adData.Childs.Count() - 1; i >= 0; --i ) {
                if (adData [i] ["ad_method"].Value != "sas") {
                    adData.Remove(i);
                }
            }
        }


        if (adType == "task") {
            List<string> notSupportAdMethodInTask = new List<string>() {
                "tap",
                "trw",
                "tvg",
                "tfs",
                "tfc",
                "tfi",
                "tts",
            };
            if (AY_Utils.GetTargetType () == AY_TargetType.Google) {
                // On the Google target the list is shorter, so "tap" and "trw" entries stay in the
                // task list.
                notSupportAdMethodInTask = new List<string>() {
                    "tvg",
                    "tfs",
                    "tfc",
                    "tfi",
                    "tts",
                };
            }
            
            for (int i = adData.Childs.Count() - 1; i >= 0; --i ) {
                if (notSupportAdMethodInTask.Contains(adData [i] ["ad_method"].Value)) {
                    adData.Remove(i);
                }
            }
        }

        return adData;
    }

    // 用于过滤配置数据 和 选中配置数据
	// loc:default | star | pcom | scom | share | over | sound | pause | all|*
	private static JSONNode GetRandomAd(JSONNode adsData, string adTag) {
		// Mutates adsData: entries whose loc does not match adTag are removed, and the rest have
		// their priorities summed. The pick then runs over the matching entries only.
		if ( adsData == null || adsData.Childs.Count() <= 0)
		{
			return null;
		}

		int totalPriorities = 0;
		for(int i=adsData.Childs.Count() - 1; i>=0; --i)
		{
			if ( IsShowInLocal( adsData[i], adTag ) ) {
				totalPriorities += adsData[i]["priority"].AsInt;
			} else {
				adsData.Remove(i);
			}
		}

		// Returns null when nothing matched or every matching priority is 0.
		if (totalPriorities == 0) {
			return null;
		}

		// The int overload of Random.Range excludes the upper bound. With priorities 2 and 3
		// (total 5), r is 1 to 5: r 1–2 picks the first entry and r 3–5 picks the second.
		int r = UnityEngine.Random.Range(1, totalPriorities + 1);
		foreach (JSONNode ad in adsData.Childs){
			r -= ad["priority"].AsInt;
			// An entry with priority 0 is never returned: r is above 0 when that entry is reached,
			// and subtracting 0 leaves it above 0.
			if(r <= 0) return ad;
		}
		return null;
	}

	private static bool IsShowInLocal(JSONNode data, string adTag) {
		// An entry with empty or missing loc is never shown.
		if (string.IsNullOrEmpty (data["loc"].Value)) {
			return false;
		}
		
		if(data["loc"].Value == "*") {
			return true;
		}

		// The match is exact per item, so "star|share" matches "share" but not "share-2".
		var locs = data["loc"].Value.Split ('|');
		if (locs.Contains(adTag)) {
			return true;
		}

		return false;
	}

    // 用于选取配置数据
    private static JSONNode GetAvaiableAdData(string adType) {
		// Copy of a type's filtered list, minus the entries still in cooldown. The cooldown record
		// is always the "screen_showed" node, so message ads share it with screen ads.
		JSONNode avaiableAdData;
        avaiableAdData = GetAdData(adType);
		if (avaiableAdData == null || avaiableAdData.Childs.Count () <= 0) {
            return null;
        }

        // 得到智能选择的结果
        JSONNode adShowed = AY_Data.GetJsonNode(AY_Data.STR_SYS, "screen_showed");
        // With no show history, every filtered entry stays available.
        if (adShowed == null || adShowed.Childs.Count () <= 0) {
            AY_Debug.Log("GetAvaiableAdData avaiableAdData: " + avaiableAdData.ToString());
            return avaiableAdData;
        }
        AY_Debug.Log("GetAvaiableAdData avaiableAdData: " + avaiableAdData.ToString() + " adShowed: " + adShowed.ToString());

        // For each entry with a record: when both the show cooldown (ad_interval) and the click
        // cooldown (ad_interval_c) have passed, its record is deleted, which also resets its num;
        // otherwise the entry is removed. The pruned record is saved afterwards. Example:
        // ad_interval 600, shown at 1000, now 1500 gives 500 < 600, so it stays out.
        for (int i = avaiableAdData.Childs.Count() - 1; i >= 0; --i) {
            string adid = avaiableAdData [i] ["adid"];
            // screen展示次数，到目前为止
            if (adShowed [adid] != null) {
                int adTime = adShowed [adid] ["time"].AsInt;
                int adClickTime = adShowed [adid] ["click_time"].AsInt;
                // Missing intervals are written into the copy as 0, so that check always passes.
                if (avaiableAdData [i] ["ad_interval"] == null) {
                    avaiableAdData [i] ["ad_interval"].AsInt = 0;
                }
                if (avaiableAdData [i] ["ad_interval_c"] == null) {
                    avaiableAdData [i] ["ad_interval_c"].AsInt = 0;
                }
                AY_Debug.LogFormat("GetAvaiableAdData: adid:{0} curTime:{1} adTime:{2} adInterval:{3} adIntervalC:{4}", adid, AY_Utils.GetUtcDtSec(), adTime, avaiableAdData [i] ["ad_interval"], avaiableAdData [i] ["ad_interval_c"]);
                // CD结束
                if (AY_Utils.GetUtcDtSec() - adTime >= avaiableAdData [i] ["ad_interval"].AsInt
                    && AY_Utils.GetUtcDtSec() - adClickTime >= avaiableAdData [i] ["ad_interval_c"].AsInt
                ) {
                    adShowed.Remove (adid);
                } else {
                    avaiableAdData.Remove (i);
                }
                
            }
        }
        
        // 持久化保存之前展示的广告
        // 以便今后选择
        AY_Data.SetJsonNode(AY_Data.STR_SYS, "screen_showed", adShowed, true);

		AY_Debug.LogFormat("GetAvaiableAdData avaiableAdData: {0}", avaiableAdData);
		return avaiableAdData;
    }

    private static JSONNode FilterAdMethod(JSONNode adDatas, string adMethod) {
        // Returns null for a null or empty list, so later steps get null rather than an empty
        // node.
        if (adDatas == null || adDatas.Childs.Count () <= 0) {
            return null;
        }

        // No method given keeps every entry; otherwise only exact ad_method matches remain, in
        // place.
        if(string.IsNullOrEmpty(adMethod)) {
            return adDatas;
        }

        for (int i = adDatas.Childs.Count () - 1; i >= 0; --i) {
            if(adDatas[i]["ad_method"].Value != adMethod) {
                adDatas.Remove(i);
            }
        }

        return adDatas;
    }

    public static void ShowADInterstitial (string adTag = "default", string adMethod = null)
	{
        // The gate and counters use type "as", while the candidates come from the "screen"
        // section.
        string adType = "as";
        if (AdTagShouldShow (adType, adTag)) {
			AY_Debug.Log ("AY_AdsUtils ShowInterstitial: should show");

            // 从配置中选取
            JSONNode avaiableAdData = GetAvaiableAdData ("screen");
            // Order of narrowing: cooldown, then ad_method, then loc tag with the weighted pick.
            avaiableAdData = FilterAdMethod(avaiableAdData, adMethod);
            JSONNode data = GetRandomAd (avaiableAdData, adTag);

            AY_Debug.Log("ShowADInterstitial adData: " + (data == null ? "null" : data.ToString()));

            // 调用产品AdMethod
            if (data != null) {
                // Only "sam" and "sas" are dispatched; a picked entry with another method shows
                // nothing.
                if (data ["ad_method"] != null) {
                    if (data ["ad_method"].Value == "sam") {
                        AY_AdMob.ShowInterstitial (data);
                    } else if (data ["ad_method"].Value == "sas") {
                        AY_ScreenAds.ShowInterstitial (data);
                    }
                }
            }
		} else {
			AY_Debug.Log ("AY_AdsUtils ShowInterstitial: should not show " + adType + " " + adTag);
		}
	}

	
	public static void ShowADBanner (bool isSlience=false, string adTag = "default")
	{
		// Unlike interstitials, the banner stores its last-shown time as soon as the gate passes,
		// before it is known whether an entry is picked.
		string adType = "ab";
		if (AdTagShouldShow (adType, adTag)) {
			AY_Debug.Log ("AY_AdsUtils ShowBanner: should show");
			AY_Data.SetInt ("sys", string.Format(LAST_AD_TIME_FORMAT, adType), AY_Utils.GetUtcDtSec(), true);
			// Picks from the "banner" section; nothing is shown when no config is set or the
			// pick's method is not "bam".
			JSONNode data = bannerAds.GetRandomAd ();
            if (data != null) {
                if (data ["ad_method"] != null && data ["ad_method"].Value == "bam") {
                    AY_AdMob.ShowBanner (isSlience, "game");
                }
            }
		} else {
			AY_Debug.Log ("AY_AdsUtils ShowBanner: should not show " + adType + " " + adTag);
		}
	}

    public static void HideADBanner(bool isSlience=false) {
	    AY_AdMob.HideBanner(isSlience, "game");
    }

    public static bool IsADBannerAlreadyShow() {
		return AY_AdMob.IsBannerAlreadyShow ();
 	}

    public static bool IsADBannerShow() {
        return AY_AdMob.IsBannerShow ();
    }

	public static bool IsADBannerWillShow (ADBannerMode adBannerMode, float maxAdBannerHeight = 1920, string adTag = "default")
	{
		// A banner taller than the limit (1920 by default) never counts as showing.
		if (GetADBannerHeight () > maxAdBannerHeight) {
			return false;
		}
		if (adBannerMode == ADBannerMode.force) {
			return IsADBannerShow ();
		} else if (adBannerMode == ADBannerMode.hide) {
			return false;
		} else {
			// In the default mode a banner already on screen counts as shown; otherwise the result
			// comes from AdTagShouldShow, which also advances the "ab" call counter, so asking
			// uses up a call.
			if (IsADBannerShow ()) {
				return true;
			}
			return AdTagShouldShow ("ab", adTag);
		}
	}


    public static float GetADBannerHeight() {
		return AY_AdMob.GetSmartAdBannerHeightPx ();
    }

    /// <summary>
    /// Only the heights follow the banner; the widths stay stretched by their anchors.
    /// </summary>
    public static void ResizeADBanner() {
        if (adBannerBG != null) {
            RectTransform bgRectTransform = adBannerBG.GetComponent<RectTransform> ();

            bgRectTransform.sizeDelta = new Vector2 (bgRectTransform.sizeDelta.x, GetADBannerHeight ());
        }

        if (adBannerButton != null) {
            RectTransform buttonTransform = adBannerButton.GetComponent<RectTransform> ();

            buttonTransform.sizeDelta = new Vector2 (buttonTransform.sizeDelta.x, GetADBannerHeight ());
        }
    }

	/// <summary>
	/// Created once and reused; hiding only deactivates it.
	/// </summary>
	private static GameObject adBannerBG;
    public static void ShowADBannerBG() {
        // The style is fetched lazily from AY_BaseGameApp unless SetAdBannerBGSytle set one first.
        if (currentAdBannerBGStyle == null) {
            currentAdBannerBGStyle = AY_BaseGameApp.GetAdBannerBGStyle();
        }
        ShowADBannerBG (currentAdBannerBGStyle);
    }

	public static void ShowADBannerBG(AY_AdBannerBGStyle adBannerBGStyle) {
        // Shown only when the style asks for it and a banner is already on screen; otherwise it is
        // hidden. Nothing happens when there is no upper canvas.
        if (adBannerBGStyle.isShow && IsADBannerAlreadyShow ()) {
            if (AY_Utils.GetUpperCanvasRoot () != null) {
                if (adBannerBG == null) {
                    adBannerBG = new GameObject ("ADBannerBG", new Type[]{ typeof(RectTransform), typeof(Image) });
                    adBannerBG.transform.SetParent (AY_Utils.GetUpperCanvasRoot ().transform, false);
                    RectTransform rectTransform = adBannerBG.GetComponent<RectTransform> ();
                    rectTransform.localScale = Vector3.one;
                    //水平方向
                    rectTransform.anchorMin = new Vector2 (0, 0);
                    rectTransform.anchorMax = new Vector2 (1 , 0);
                    // Offsets are zeroed horizontally so the strip spans the full width of the
                    // canvas bottom edge.
                    rectTransform.offsetMin = new Vector2 (0, rectTransform.offsetMin.y);
                    rectTransform.offsetMax = new Vector2 (0, rectTransform.offsetMax.y);
                    //竖直方向
                    rectTransform.pivot = new Vector2 (0.5f, 0);
                    rectTransform.anchoredPosition = new Vector2 (rectTransform.anchoredPosition.x, 0);

                    // Height matches the banner, so the strip sits directly behind it.
                    rectTransform.sizeDelta = new Vector2 (rectTransform.sizeDelta.x, GetADBannerHeight ());
                }
                if (adBannerBG != null) {
                    if (adBannerBGStyle.sprite == null) {
                        // With no sprite, a 1x1 white sprite is used so the style color alone
                        // fills the strip.
                        adBannerBG.GetComponent<Image>().sprite = UnityEngine.Sprite.Create (Texture2D.whiteTexture, new Rect (0f, 0f, 1f, 1f), Vector2.zero);
                        adBannerBG.GetComponent<Image>().type = Image.Type.Simple;
                    } else {
                        adBannerBG.GetComponent<Image>().sprite = adBannerBGStyle.sprite;
                        adBannerBG.GetComponent<Image>().type = adBannerBGStyle.imageType;
                    }
                    adBannerBG.GetComponent<Image>().color = adBannerBGStyle.color;
                    adBannerBG.SetActive(true);
                    // Moving it to the last sibling draws it above the other canvas children.
                    adBannerBG.transform.SetAsLastSibling ();
                }
            }
        } else {
            HideADBannerBG ();
        }
	}

	private static GameObject adBannerButton;
    public static void ShowADBannerButton() {
        if (currentAdBannerButtonStyle == null) {
            currentAdBannerButtonStyle = AY_BaseGameApp.GetAdBannerButtonStyle();
        }
        ShowADBannerButton (currentAdBannerButtonStyle);
    }

    public static void ShowADBannerButton(AY_AdBannerButtonStyle adBannerButtonStyle) {
        // Unlike the background, the button appears while the banner is still loading, not once it
        // has shown.
        if (adBannerButtonStyle.isShow && AY_AdMob.IsBannerLoading ()) {
            if (AY_Utils.GetUpperCanvasRoot () != null) {
                if (adBannerButton == null) {
                    adBannerButton = new GameObject ("ADBannerButton", new Type[]{ typeof(RectTransform), typeof(Image), typeof(Button) });
                    adBannerButton.transform.SetParent (AY_Utils.GetUpperCanvasRoot ().transform, false);
                    RectTransform rectTransform = adBannerButton.GetComponent<RectTransform> ();
                    rectTransform.localScale = Vector3.one;
                    //水平方向
                    rectTransform.anchorMin = new Vector2 (0, 0);
                    rectTransform.anchorMax = new Vector2 (1 , 0);
                    rectTransform.offsetMin = new Vector2 (0, rectTransform.offsetMin.y);
                    rectTransform.offsetMax = new Vector2 (0, rectTransform.offsetMax.y);
                    //竖直方向
                    rectTransform.pivot = new Vector2 (0.5f, 0);
                    rectTransform.anchoredPosition = new Vector2 (rectTransform.anchoredPosition.x, 0);

                    rectTransform.sizeDelta = new Vector2 (rectTransform.sizeDelta.x, GetADBannerHeight ());
                    // Taps are routed to AY_BaseGameApp.OnADBannerButtonClickInter; with no
                    // transition, the tint does not change on press.
                    adBannerButton.GetComponent<Button>().onClick.AddListener(AY_BaseGameApp.OnADBannerButtonClickInter);
                    adBannerButton.GetComponent<Button>().transition = Selectable.Transition.None;

                    GameObject textGO = new GameObject ("Text", new Type[]{ typeof(RectTransform), typeof(Text) });
                    textGO.transform.SetParent (adBannerButton.transform, false);
                    // The label fills the whole button, centered and best-fit up to the style's
                    // textSize.
                    RectTransform textTransform = textGO.GetComponent<RectTransform> ();
                    //水平方向
                    textTransform.anchorMin = new Vector2 (0, 0);
                    textTransform.anchorMax = new Vector2 (1 , 1);
                    textTransform.offsetMin = new Vector2 (0, 0);
                    textTransform.offsetMax = new Vector2 (0, 0);

                    Text text = textGO.GetComponent<Text>();
                    text.alignment = TextAnchor.MiddleCenter;
                    text.resizeTextForBestFit = true;
                }
                if (adBannerButton != null) {
                    if (adBannerButtonStyle.sprite == null) {
                        adBannerButton.GetComponent<Image>().sprite = UnityEngine.Sprite.Create (Texture2D.whiteTexture, new Rect (0f, 0f, 1f, 1f), Vector2.zero);
                        adBannerButton.GetComponent<Image>().type = Image.Type.Simple;
                    } else {
                        adBannerButton.GetComponent<Image>().sprite = adBannerButtonStyle.sprite;
                        adBannerButton.GetComponent<Image>().type = adBannerButtonStyle.imageType;
                    }

                    Text text = adBannerButton.GetComponentInChildren<Text> ();
                    // Without a style font, the built-in Arial is used.
                    text.font = adBannerButtonStyle.textFont == null ? Resources.GetBuiltinResource (typeof(Font), "Arial.ttf") as Font : adBannerButtonStyle.textFont;
                    text.color = adBannerButtonStyle.textColor;
                    text.text = adBannerButtonStyle.text;
                    text.resizeTextMaxSize = adBannerButtonStyle.textSize;

                    adBannerButton.SetActive(true);
                    adBannerButton.transform.SetAsLastSibling ();
                }
            }
        } else {
            HideADBannerButton ();
        }
	}

    private static AY_AdBannerBGStyle currentAdBannerBGStyle;
    public static void SetAdBannerBGSytle(AY_AdBannerBGStyle adBannerBGStyle) {
        // Setting a style re-runs the show logic at once, so the overlay updates or hides straight
        // away.
        currentAdBannerBGStyle = adBannerBGStyle;
        ShowADBannerBG ();
    }

    private static AY_AdBannerButtonStyle currentAdBannerButtonStyle;
    public static void SetAdBannerButtonSytle(AY_AdBannerButtonStyle adBannerButtonStyle) {
        currentAdBannerButtonStyle = adBannerButtonStyle;
        ShowADBannerButton ();
    }

	public static void HideADBannerBG() {
		if (adBannerBG != null) {
			adBannerBG.SetActive(false);
		}
	}

	public static void HideADBannerButton() {
		if (adBannerButton != null) {
			adBannerButton.SetActive(false);
		}
	}

    private static Action<bool> onAppSuspend = null;
    private static Action onMessageAdOpenAndroidApp = null;
    private static Action onMessageAdOpenIOSApp = null;
    private static Action messageAdCloseAction = null;
    /// <summary>
    /// Returns true when a dialog was opened or one is already open; false during a purchase, when
    /// the gate refuses, or when no entry is left.
    /// </summary>
    public static bool ShowMessageBox(string adTag = "default") {
        if (AY_IAPMgr.IsPurchaseBusying()) {
            AY_Debug.Log ("ShowMessageBox: return purshasing");
            return false;
        }
        // Checked before the gate, so an open dialog does not advance the "ams" counter.
        if (adAlertDialogCount > 0) {
            AY_Debug.Log ("ShowMessageBox: return adAlertDialogCount > 0");
            return true;
        }
        if (AdTagShouldShow ("ams", adTag)) {
            
            JSONNode adDatas = GetAvaiableAdData ("message");
            // Message entries go through the same cooldown and loc-tag picking as interstitials.
            JSONNode adData = GetRandomAd (adDatas, adTag);
            if (adData != null) {
                AY_Debug.Log ("ShowMessageBox " + adData);
                ShowAdAlertDialog (adData);

                return true;
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Number of open message dialogs; each open adds one and each button's close action subtracts
    /// one.
    /// </summary>
    private static int adAlertDialogCount = 0;
    private static void ShowAdAlertDialog(JSONNode adData) {
        // Reads the dialog text from the entry's "msg" object; missing fields become empty
        // strings.
        var messageData = adData ["msg"];
        // {"title":"","content":"","button1_title":"","button2_title":"","button1_cmd":"","button2_cmd":""}
        string title = string.Empty;
        if(messageData["title"] != null) {
            title = messageData["title"].Value;
        }
        string content = string.Empty;
        if(messageData["content"] != null) {
            content = messageData["content"].Value;
        }
        string okButtonTitle = string.Empty;
        if(messageData["button1_title"] != null) {
            okButtonTitle = messageData["button1_title"];
        }
        string cancelButtonTitle = string.Empty;
        if(messageData["button2_title"] != null) {
            cancelButtonTitle = messageData["button2_title"];
        }

        // Opens the install link for the given aid with adid "0" and an empty method, and records
        // a click on this message ad.
        Action<string> installApp = (aid) => {
            AY_Debug.Log ("AY_RalbeVex updateApp action");
            Dictionary<string, string> urlParams = new Dictionary<string, string >();
            urlParams.Add ("adid", "0");
            urlParams.Add ("aid", aid);
            urlParams.Add ("ad_method", string.Empty);

            RecordMessageAdClicked(adData);
            AY_Utils.OpenAdUrl (urlParams);
        };

        Action okButtonAction = null;
        // Only a command of the form "installapp,<aid>" gets an install action; any other command
        // leaves the button able only to close.
        if (messageData["button1_cmd"] != null && messageData["button1_cmd"].Value.Split (',') [0] == "installapp") {
            okButtonAction = () => {
                    installApp (messageData["button1_cmd"].Value.Split (',') [1]);
            };
        }
        Action cancelButtonAction = null;
        if (messageData["button2_cmd"] != null && messageData["button2_cmd"].Value.Split (',') [0] == "installapp") {
            cancelButtonAction = () => {
                    installApp (messageData["button2_cmd"].Value.Split (',') [1]);
            };
        }
        Action closeMessageAction = () => {
            ResumeGame ();
            --adAlertDialogCount;
        };

        // Adding to a null delegate yields just the close action, so either button always resumes
        // the game and lowers the count.
        okButtonAction += closeMessageAction;
        cancelButtonAction += closeMessageAction;


        // Pause and count are set before the dialog opens; the cancel title and action are passed
        // before the ok ones.
        PauseGame ();
        ++adAlertDialogCount;

        RecordMessageAdShowed(adData);
        AY_Utils.OpenAlertDialogNoBlod (title, content, cancelButtonTitle, okButtonTitle, cancelButtonAction, okButtonAction);
    }

    public static void SetAdsData(JSONNode adsData) {
        // Null is saved as an empty object, so the next load finds a file and does not fall back
        // to the bundled resource.
        if (adsData == null) {
            adsData = JSONNode.Parse("{}");
        }
        // Saved first, then made live; the next Init reads this file ahead of the bundled data.
        AY_File.WriteToFile (adsFilePath, adsData.ToString (), true);
        SetAdsPriorityData (adsData);
    }

    public static string GetAdsData(string key) {
        // Returns the string value of a top-level section, or an empty string when there is no
        // config or no such key.
        if (adsJsonData != null && adsJsonData [key] != null) {
            return adsJsonData [key].Value;
        }
        return string.Empty;
    }
	public static void RecordScreenAdShowed(JSONNode adData)
	{
		// Screen shows update the "as" last-shown time read by the interval check in
		// AdTagShouldShow.
		RecordAdShowed ("as", adData);
		AY_GTA.TrackeventAdView ("screen", adData == null || adData["ad_method"] == null ? string.Empty : adData["ad_method"].Value);
	}

	public static void RecordScreenAdClicked (JSONNode adData)
	{
        RecordAdClicked (adData);
		AY_GTA.TrackeventAdClick ("screen", adData == null || adData["ad_method"] == null ? string.Empty : adData["ad_method"].Value);
    }

	public static void RecordMessageAdShowed(JSONNode adData)
	{
		RecordAdShowed ("ams", adData);
		AY_GTA.TrackeventAdView ("message", adData == null || adData["ad_method"] == null ? string.Empty : adData["ad_method"].Value);
    }

	public static void RecordMessageAdClicked (JSONNode adData)
	{
        RecordAdClicked (adData);
		AY_GTA.TrackeventAdClick ("message", adData == null || adData["ad_method"] == null ? string.Empty : adData["ad_method"].Value);
    }

	private static void RecordAdShowed(string adType, JSONNode adData)
	{
		// The last-shown time is stored even when adData is null; only the per-ad record needs an
		// entry.
		AY_Data.SetInt (AY_Data.STR_SYS, string.Format(LAST_AD_TIME_FORMAT, adType), AY_Utils.GetUtcDtSec(), true);
		if(adData == null)
		{
			return;
		}

		JSONNode adShowed = AY_Data.GetJsonNode (AY_Data.STR_SYS, "screen_showed");
		string adid = adData ["adid"];
		if (adShowed [adid] == null) {
			adShowed [adid] = JSONNode.Parse("{}");         
		}
		// Each show stamps the time and increments num, e.g. a second show leaves num 2;
		// GetAvaiableAdData deletes the record once both cooldowns pass.
		adShowed [adid].AsObject["time"].AsInt = AY_Utils.GetUtcDtSec();

		if (adShowed [adid].AsObject["num"] != null) {
			adShowed [adid].AsObject ["num"].AsInt += 1;
		} else {
			adShowed [adid].AsObject ["num"].AsInt = 1;
		}

		AY_Data.SetJsonNode (AY_Data.STR_SYS, "screen_showed", adShowed, true);
	}

    private static void RecordAdClicked (JSONNode adData)
	{
		if(adData == null)
		{
			return;
		}

		JSONNode adShowed = AY_Data.GetJsonNode (AY_Data.STR_SYS, "screen_showed");
		string adid = adData ["adid"];
		if (adShowed [adid] == null) {
			adShowed [adid] = JSONNode.Parse("{}");         
		}
		// Clicks stamp only click_time, which starts the ad_interval_c cooldown.
		adShowed [adid].AsObject["click_time"].AsInt = AY_Utils.GetUtcDtSec();

		AY_Data.SetJsonNode (AY_Data.STR_SYS, "screen_showed", adShowed, true);
	}
    
    private static void SetAdsPriorityData(JSONNode adsData = null) {
        // With no argument, the saved file is read; if it is empty, the bundled resource
        // "AdsData/ads_<store>_<device>" is read instead.
        if (adsData == null) {
			string fileData = AY_File.ReadFromFile (adsFilePath);
			if (string.IsNullOrEmpty (fileData)) {
				string storeTarget = AY_Utils.GetStoreTarget ();
				string device = AY_Utils.GetDevice ();
                string fullPath = string.Format ("AdsData/ads_{0}_{1}", storeTarget, device);
                fileData = AY_File.ReadFromResources (fullPath);
            }

            adsData = JSONNode.Parse(fileData);
        }

        // When parsing yields null, the previous cache and banner data stay in place.
        if(adsData != null) {
            adsJsonData = adsData;
            AY_Debug.Log ("SetAdsPriorityData: " + adsData);
        }

        if (adsData != null && adsData["banner"] != null) {
            bannerAds.SetAdsData (adsData["banner"]);
        }
    }

	private static string GetAdTagDefault(string adTag) {
        // Keeps the part before the first "-" and appends "_default", e.g. "share-2" gives
        // "share_default" and "star" gives "star_default".
        return adTag.Split ('-') [0] + "_default";
	}

	/// <summary>
	/// Weighted picker over the banner entries whose ad_method is in a supported list.
	/// </summary>
	private class AdsMethod
	{
		private JSONNode adsData;
		private List<string> supportAds = new List<string>();

		public AdsMethod(params string[] mSupportAds)
		{
			// Duplicate methods are ignored.
			foreach (var adMethod in mSupportAds) {
				if (!supportAds.Contains(adMethod)) {
					supportAds.Add(adMethod);
				}
			}
		}

		public void SetAdsData (JSONNode mAdsData)
		{
			adsData = mAdsData;
		}

		public JSONNode GetRandomAd ()
		{
			// Returns null when no data was set or the list is empty.
			if (adsData == null || adsData.Count <= 0)
			{
				AY_Debug.Log ("GetRandomAd adsData null");
				return null;
			}

			// Default result: if no supported entry's running sum rises above r, the first entry
			// is returned whatever its method.
			JSONNode retAdData = adsData[0];

			int totalPriorities = 0;
			for (int i = 0; i < adsData.Count; i++) {
				if (adsData [i] ["ad_method"] != null && this.supportAds.Contains (adsData [i] ["ad_method"].Value)) {
					// A supported entry without a priority adds 0 to the total.
					if (adsData [i] ["priority"] != null) {
						totalPriorities += adsData [i] ["priority"].AsInt;
					}
				}
			}
            
			// r is between 0 and total-1. The first supported entry whose running priority sum is
			// above r is chosen. With priorities 2 and 3, r 0–1 picks the first entry and r 2–4
			// picks the second.
			int r = UnityEngine.Random.Range (0, totalPriorities);
			int curTotalPriorities = 0;
			for (int i = 0; i < adsData.Count; i++) {
				if (adsData [i] ["ad_method"] != null && this.supportAds.Contains (adsData [i] ["ad_method"].Value)) {
					if (adsData [i] ["priority"] != null) {
						curTotalPriorities += adsData [i] ["priority"].AsInt;
					}

					// Unsupported entries are skipped and do not move the running sum.
					if (curTotalPriorities > r) {
						retAdData = adsData [i];
						break;
					}
				}
			}

			AY_Debug.Log ("GetRandomAd retAdData: " + retAdData.ToString ());
			return retAdData;
		}
	}
}}

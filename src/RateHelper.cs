/*
 * Decides when to show the questionnaire and the rating prompt, and records the tracking events
 * and stored flags around both. The two prompts share one list of pack numbers, parsed from the
 * "req_rate_packs" parameter the first time it is needed and cached for the rest of the process.
 * Flags stored in "apprecorder" stop a prompt once it has been completed, once the rating link has
 * been clicked or once the email link has been clicked, while the test flags on the player can
 * force a single prompt.
 */
using UnityEngine;
using System.Collections.Generic;
using RalbeVex.Public;
using SimpleJSON;

public class RateHelper
{
    private static List<int> _requireRatePacks = new List<int>();
    private static bool paramInited = false;

    private static List<int> requireRatePacks
    {
        get
        {
            if (!paramInited)
            {
                //QuestionnaireInfo的關卡
                string ratepacks = AY_Data.GetString("gameparams", "req_rate_packs", ParamsUtils.GetDefault<string>("req_rate_packs"));
                // RemoveEmptyEntries drops blanks such as the gap in "3,,5", but any text that
                // fails to parse is still added as 0.
                string[] packTexts = ratepacks.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                _requireRatePacks.Clear();
                foreach (var packText in packTexts)
                {
                    int mainLevel;
                    int.TryParse(packText, out mainLevel);
                    _requireRatePacks.Add(mainLevel);
                }
                // The flag is never reset, so a parameter change has no effect until the process
                // restarts.
                paramInited = true;
            }
            return _requireRatePacks;
        }
    }

    /// <summary>
    /// 是否要跳出問卷
    /// </summary>
    /// <param name="mainlevel"></param>
    /// <returns></returns>
    public static bool RequireShowQuestionnaire(int mainlevel)
    {
        int qu_enable = AY_Data.GetInt("appparams", "qu_enable", ParamsUtils.GetDefault<int>("qu_enable"));
        // The enable check runs first, so the test flag cannot force the questionnaire while it is
        // switched off.
        if (qu_enable < 1)
        {
            return false;
        }
        if (GameApp.player._qu_test)
        {
            // Cleared at once so that only one questionnaire is forced.
            GameApp.player._qu_test = false;
            return true;
        }

        // Once the questionnaire has been completed, it is never offered again.
        if(!AY_Data.GetBool("apprecorder", RecordKey.QuCmpl, false))
        {
            return requireRatePacks.IndexOf(mainlevel) > -1;
        }

        return false;
    }

    /// <summary>
    /// 開啟問卷追蹤
    /// </summary>
    public static void HandleQuestionnaireBegin()
    {
        JSONNode data = new JSONClass();
        data.Add("event_name", new JSONData("qu_begin"));
        data.Add("v1", new JSONData(AY_GTA.TrackeventGetEventFrom()));
        AY_GTA.TrackEvent(data);
    }

    /// <summary>
    /// 點擊問卷內的AYButt的追蹤
    /// </summary>
    /// <param name="quIdx">當次提問的那一題</param>
    /// <param name="selectedIdx">按下的是那一個按鈕</param>
    public static void TrackQuestionCmpl(int quIdx, int selectedIdx)
    {
        JSONNode data = new JSONClass();
        data.Add("event_name", new JSONData("qu_item"));
        data.Add("v1", new JSONData(AY_GTA.TrackeventGetEventFrom()));
        // Question and button indices are sent 1-based.
        data.Add("v2", new JSONData(quIdx + 1));
        data.Add("v3", new JSONData(selectedIdx + 1));
        AY_GTA.TrackEvent(data);
    }

    /// <summary>
    /// 問卷完成追蹤
    /// </summary>
    /// <param name="fromBtnName">跳出問卷的來源按鈕</param>
    /// <param name="cmplCount">依入選人數可能跳過其他題目，故回報完成題數</param>
    public static void TrackQuestionnaireCmpl(string fromBtnName, int cmplCount, int completed)
    {
        // Sends the completed flag, the source button and the number of questions answered as v2
        // to v4.
        JSONNode data = new JSONClass();
        data.Add("event_name", new JSONData("qu_complete"));
        data.Add("v1", new JSONData(AY_GTA.TrackeventGetEventFrom()));
        data.Add("v2", new JSONData(completed));
        data.Add("v3", new JSONData(fromBtnName));
        data.Add("v4", new JSONData(cmplCount));
        AY_GTA.TrackEvent(data);
    }

    /// <summary>
    /// 完成問卷給予獎勵
    /// </summary>
    public static void HandleQuestionnaireCmpl()
    {
        //先填滿提示
        int hint_count = AY_Data.GetInt("appparams", "qu_reward", ParamsUtils.GetDefault<int>("qu_reward"));
        // The hint reward is granted before the completion flag is stored.
        HintMgr.IncreaseHint(hint_count, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hint_count + "_0", 0.017f);
        //不在出現
        AY_Data.SetBool("apprecorder", RecordKey.QuCmpl, true, true);
    }

    /// <summary>
    /// 是否跳出評分
    /// </summary>
    /// <param name="mainlevel"></param>
    /// <returns></returns>
    public static bool RequireShowRate(int mainlevel)
    {
        // Checked before the stored flags, so it forces the prompt even after the player has
        // rated.
        if (GameApp.player._rate_test)
        {
            GameApp.player._rate_test = false;
            return true;
        }

        //如果評分或是留下email後，則就不再出現評分視窗
        if (AY_Data.GetBool("apprecorder", RecordKey.HaveClickRate, false) || AY_Data.GetBool("apprecorder", RecordKey.HaveClickEmailWithRate, false))
        {
            return false;
        }

        // Uses the same pack list as the questionnaire, so both prompts can fall on the same pack.
        return requireRatePacks.IndexOf(mainlevel) > -1;
    }

    /// <summary>
    /// 點下評分連結追蹤
    /// </summary>
    /// <param name="fromBtnName"></param>
    public static void HandleRateBtnClicked(string fromBtnName)
    {
        AY_GTA.TrackeventRateClick(fromBtnName);
        // The flag is stored before the store page opens, so the prompt stops even if the player
        // does not rate.
        AY_Data.SetBool("apprecorder", RecordKey.HaveClickRate, true, true);
        //實際開啟網址
        AY_RalbeVex.RateApp();
    }

    /// <summary>
    /// 在跳出評分視窗後仍在點擊email
    /// </summary>
    public static void HandleEmailBtnClickedWithRate()
    {
        // Email clicks also stop the rating prompt.
        AY_Data.SetBool("apprecorder", RecordKey.HaveClickEmailWithRate, true, true);
        AY_WebView.ShowSupport();
    }
}

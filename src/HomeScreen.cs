/*
 * Drives the home screen: named buttons open other screens or dialogs, a label mirrors the hint
 * count, and a one-time check runs after an app update. The hint label is kept in sync through
 * HintMgr increase and decrease events. These are subscribed in OnLoad and removed in OnUnload, so
 * each load adds exactly one pair of handlers. On the first run of a new version, a per-version
 * flag is written and a delayed new-version dialog may be shown.
 */
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;

public class HomeScreen : AY_ScreenView {
	public string m_PackScreenName = "MainLevelScreen";
	public Text HintCount;
	public GameObject btnDaily;
	public GameObject logoDaily;
	public AY_ViewType m_SettingViewType;

	public override void OnInit () {
		base.OnInit();
		// The version check runs only when GameApp reports this launch as the first run of a new
		// version.
		if (GameApp.NewVersionFirstRun) OnNewVersionOnce();
	}

	public override void OnLoad (object args) {
		base.OnLoad(args);
		// The handler ignores its argument and reads HintMgr.hintCount, so passing 0 just forces
		// the label to refresh.
		OnHintCountChanged(0);
		HintMgr.onHintIncrease.AddListener(OnHintCountChanged);
		HintMgr.onHintDecrease.AddListener(OnHintCountChanged);
		GameUtils.WaitForFramesDo(10, () => { });
	}

	void OnApplicationFocus(bool isFocus) {
	}
	void OnNewVersionOnce() {
		int ver = AY_Data.GetInt("appcfg", "ver", 0);
		// The key includes the stored version number, so this block runs once per version, even
		// across several launches.
		if(AY_Data.GetBool("apprecorder", "VersionRun"+ver, false) == false) {
			AY_Data.SetBool("apprecorder", "VersionRun"+ver, true);
			GameApp.player.TryFixProcess();
			int oldVer = RalbeVex.Public.AY_RalbeVex.GetVersionBeforeUpdate();
			// Both versions are divided by 10 and floored, so only a change in the tens bucket
			// shows the dialog. For example, 123 after 119 gives 12 > 11 and shows it, but 125
			// after 121 gives 12 = 12 and does not.
			if(Mathf.FloorToInt(ver/10f) > Mathf.FloorToInt(oldVer/10f))
				GameApp.Instance.StartCoroutine(ShowNewVersionDialog());
		}
	}
	/// <summary>
	/// Input is disabled for 1 second before the popup appears after 1.1 seconds. The coroutine is
	/// started on GameApp.Instance, so it is tied to that object rather than to this view.
	/// </summary>
	System.Collections.IEnumerator ShowNewVersionDialog() {
		viewManager.SetDisable(1f);
		yield return new WaitForSeconds(1.1f);
		AY_ViewManager.main.PopupDialogByDef("NewVersionDialog", null);
	}

	public override void OnUnload() {
		// These must match the AddListener calls in OnLoad; otherwise each reload would add
		// another pair of callbacks.
		HintMgr.onHintIncrease.RemoveListener(OnHintCountChanged);
		HintMgr.onHintDecrease.RemoveListener(OnHintCountChanged);
		base.OnUnload();
	}

	/// <summary>
	/// The keys are button names mapped to handlers, and they must be added before
	/// base.InitButton() runs.
	/// </summary>
	protected override void InitButton() {
		BtnActions.Add("btn_MainLevel",		BtnMainLevel);
		BtnActions.Add("btn_LeaderBoard",	BtnLeaderBoard);
		BtnActions.Add("btn_Setting",		BtnSetting);
		BtnActions.Add("btn_Shop",			BtnShop);
		BtnActions.Add("btn_DailyLevel",	BtnDailyLevel);
		BtnActions.Add("btn_CreatePuzzle",	BtnCreatePuzzle);
		BtnActions.Add("btn_FetchPuzzle",	BtnFetchPuzzle);

		BtnActions.Add("btn_AndroidBack",	BtnAndroidBack);
		base.InitButton();
	}
	void BtnFetchPuzzle() {
		viewManager.PopupDialogByDef("FetchPuzzleDialog");
	}
	void BtnCreatePuzzle() {
		viewManager.GotoScreenForward("CreatePuzzleScreen");
	}
	void BtnDailyLevel() {
		UpdateDailyPuzzleBtn();
		// The entry is tracked, and the top reached level is saved, before the screen decides
		// whether the daily level can be played.
		AY_GTA.TrackeventDailyLevelEnter(GameApp.player.GetDailyLevelState(), "HomeScreen");
		GameApp.player.SaveDailyTopReachedLevel();
		if(GameApp.levelMgr.IsEffectiveDailyLevel) {
			// The game mode is set to Daily before switching, so PlayGroundScreen opens in daily
			// mode.
			GameApp.Mode = GameMode.Daily;
			viewManager.GotoScreen("PlayGroundScreen", GetEffectParam("PlayGroundScreen", viewName, SCREEN_FORWARD));
		} else {
			// The failure dialog appears when the current daily level is not effective.
			viewManager.PopupDialogByDef("DailyFailedDialog");
		}
	}
	void BtnLeaderBoard() {
		FBHelper.ShowLeaderBoard();
	}
	void BtnSetting() {
		// m_SettingViewType picks whether settings open as a popup dialog or as a full screen with
		// the back transition.
		if (m_SettingViewType == AY_ViewType.Dialog) {
			viewManager.PopupDialogByDef("SettingDialog", GetEffectParam("SettingDialog", viewName, DIALOG_OPEN));
		} else {
			viewManager.GotoScreen("SettingScreen", GetEffectParam("SettingScreen", viewName, SCREEN_BACK));
		}
	}
	void BtnShop() {
		viewManager.PopupDialogByDef("ShopDialog");
	}
	void BtnMainLevel() {
		AY_GTA.TrackeventStartClick("btn_MainLevel");
		// The pack screen name is configurable and defaults to MainLevelScreen.
		viewManager.GotoScreen(m_PackScreenName, GetEffectParam(m_PackScreenName, viewName, SCREEN_FORWARD));
	}

	void BtnAndroidBack () {
		AY_RalbeVex.MoveTaskToBack();
	}

	void OnHintCountChanged(int count) {
		if (HintCount != null) HintCount.text = HintMgr.hintCount.ToString();
	}

	/// <summary>
	/// The logo is shown only while the daily level is effective. This method only hides the button
	/// when the level is not reasonable; it never shows it.
	/// </summary>
	public void UpdateDailyPuzzleBtn () {
		if (logoDaily != null) logoDaily.SetActive(GameApp.levelMgr.IsEffectiveDailyLevel);
		if(!GameApp.levelMgr.IsReasonableDailyLevel) {
			btnDaily.SetActive(false);
			return;
		}
	}
}

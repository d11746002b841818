/*
 * Shows a leaderboard of the "Level" board once the screen's enter transition ends. Input is
 * disabled and a loading HUD is shown while the request runs. The callback restores both, and then
 * adds up to 50 entry prefabs under LBPool, but only if this screen is still the current one.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SYVORIX.UIFrame;
using RalbeVex.Public;

public class LeaderBoardScreen : AY_ScreenView {
	public RectTransform LBPool;
	public GameObject LBPrefab;

	List<U_LBPrefab> AllLBs = new List<U_LBPrefab>();

	public override void OnLoad (object args) {
		base.OnLoad(args);
		AY_ViewManager.SetLoadingHud(true);
	}

	public override void OnEnterEnd () {
		base.OnEnterEnd();
		UpdateLB();
	}

	protected override void InitButton () {
		BtnActions.Add("btn_Back",		BtnBack);
		BtnActions.Add("btn_Invite",	BtnInvite);
		BtnActions.Add("btn_AndroidBack",		BtnBack);
		base.InitButton();
	}

	static void BtnInvite () {
		FBHelper.ShowInviteDlg();
	}

	static void BtnBack () {
		AY_ViewManager.main.GotoScreenBack("HomeScreen");
	}

	public void UpdateLB() {
		AllLBs.Clear();
		AY_ViewManager.main.SetDisable();
		AY_ViewManager.SetLoadingHud(true);
		// The stored Level minus one is sent, so the default of 1 sends 0.
		int topLevel = AY_Data.GetInt("apprecorder", "Level", 1)-1;
		AY_Api.GetNewLeaderBoards("Level",UpdateLBPool, true, topLevel);
	}

	public void UpdateLBPool(List<FBFriend> ret) {
		AY_ViewManager.main.SetEnable();
		AY_ViewManager.SetLoadingHud(false);
		// The reply can arrive after the user has left, so rows are built only while this screen
		// is still current.
		if(viewManager.GetCurrScreen() != this)
			return;

		// The list is capped at 50 rows. Ranks are shown 1-based, so ret[0] is rank 1.
		int maxCount = ret.Count > 50 ? 50 : ret.Count;
		for(int i=0; i<maxCount; ++i) {
			U_LBPrefab d = Instantiate(LBPrefab).GetComponent<U_LBPrefab>();
			d.transform.SetParent(LBPool, true);
			d.transform.localScale = Vector3.one;
			AllLBs.Add(d);
			U_LBPrefab.Update(d, ret[i], i+1);
		}
	}

}

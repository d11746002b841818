/*
 * Lists the level packs in a grid. Each item carries a localized description, an icon, a progress
 * state and a progress text, with an optional "coming soon" item at the end. The enter sequence is
 * ordered. OnLoad hides the grid and disables input when item animation is on. OnEnterBegin waits
 * m_ItemsAnimDelay, then reveals the grid and plays the item animation. OnEnterEnd turns automatic
 * item animation back on. Clicking a pack stores its 1-based number and moves to SubLevelScreen.
 */
using RalbeVex.Public;
using UnityEngine;
using System.Collections;
using SYVORIX;
using SYVORIX.UIFrame;

public class MainLevelScreen : AY_ScreenView {
	/// <summary>
	/// Picks whether the third argument of the description format is the pack's score or its level
	/// count.
	/// </summary>
	public enum DescContent
	{
		SizeAndScore = 0,
		SizeAndCount = 1,
	}

	[SerializeField] AY_GridView m_GridView;
	[SerializeField] DescContent m_DescContent = DescContent.SizeAndScore;


	[SerializeField] bool m_PlayItemsAnimOnEnter = true;
	[SerializeField] float m_ItemsAnimDelay = .3f;
	[SerializeField] bool m_HasComingSoon = true;

	LevelMgr levelMgr {
		get {
			return GameApp.levelMgr;
		}
	}
	private Player player {
		get { return GameApp.player; }
	}
	Sprite[] Icons;
	// Use this for initialization
	public override void OnInit () {
		base.OnInit();
		m_GridView.Init();
		// Icons are loaded once and matched to packs by index; packs beyond the icon count get a
		// null icon.
		Icons = Resources.LoadAll<Sprite>("GameSprite/LevelIcon/");
	}

	public override void OnLoad (object args) {
		base.OnLoad(args);
		// Automatic item animation stays off during load and is switched on again only in
		// OnEnterEnd.
		m_GridView.autoItemEnterAnim = false;
		if(m_PlayItemsAnimOnEnter) {
			m_GridView.alpha = 0f;
			SetDisable();
		}
		InitGridView();
	}
	public override void OnUnload () {
		base.OnUnload();
		// This removes the listener added in InitGridView on each load, so clicks are not handled
		// twice.
		m_GridView.onItemPointerClick.RemoveListener(OnGridItemClick);
	}
	public override void OnEnterBegin () {
		base.OnEnterBegin();
		if(m_PlayItemsAnimOnEnter) {
			StartCoroutine(PlayItemsAnim());
		}
	}
	public override void OnEnterEnd () {
		base.OnEnterEnd();
		m_GridView.autoItemEnterAnim = true;
	}

	public override void FitAdBanner (bool forAlreadyShow = false) {
		base.FitAdBanner(forAlreadyShow);
		// When the banner is already showing, the grid is refreshed at once to fit the new layout.
		if(forAlreadyShow) m_GridView.UpdateNow();
	}

	IEnumerator PlayItemsAnim () {
		yield return new WaitForSeconds(m_ItemsAnimDelay);
		m_GridView.alpha = 1f;
		m_GridView.PlayItemsEnterAnim();
		SetEnable();
	}

	void InitGridView () {
		PackInfo[] packs = GameApp.levelMgr.packs;
		for (int i = 0; i < packs.Length; i++) {
			int n = i + 1;
			string desc = AY_Localization.GetText("MainLevelItemDesc");

			if(m_DescContent == DescContent.SizeAndCount) {
				// The localized string takes the size as {0} and {1}; {2} is either the level
				// count or the score.
				desc = string.Format(desc, packs[i].size.x, packs[i].size.y, packs[i].levelCount);
			} else {
				desc = string.Format(desc, packs[i].size.x, packs[i].size.y, packs[i].score);
			}

			Hashtable itemData = new Hashtable();
			itemData["pack"] = packs[i];
			// The first case marks the last pack finished once TopLevel exceeds the total level
			// count. Otherwise, with TopMainLevel 3 and 5 packs: packs 1 and 2 show "N/N"
			// Finished, pack 3 shows "TopSubLevel/N" AtPlaying, and packs 4 and 5 show "0/N"
			// NotStarted.
			if(n >= levelMgr.packCount && player.TopLevel > levelMgr.levelCount) {
				itemData["progressState"] = (int)LevelProgressState.Finished;
				itemData["progress"] = packs[i].levelCount + "/" + packs[i].levelCount;
			} else if(n < player.TopMainLevel) {
				itemData["progressState"] = (int)LevelProgressState.Finished;
				itemData["progress"] = packs[i].levelCount + "/" + packs[i].levelCount;
			} else if(n > player.TopMainLevel) {
				itemData["progressState"] = (int)LevelProgressState.NotStarted;
				itemData["progress"] = "0" + "/" + packs[i].levelCount;
			} else {
				itemData["progressState"] = (int)LevelProgressState.AtPlaying;
				itemData["progress"] = player.TopSubLevel + "/" + packs[i].levelCount;
			}
			// A pack counts as unlocked when its 1-based number is at most TopMainLevel.
			m_GridView.AddItem(packs[i].title, Icons.Length > i ? Icons[i] : null, desc, i+1 <= player.TopMainLevel, itemData);
		}

		if (m_HasComingSoon) {
			// The caption "coming soon" is what OnGridItemClick checks to ignore clicks on this
			// item.
			m_GridView.AddItem("coming soon", null, null, true ,null);
		}
		// The grid scrolls to the zero-based index of the pack currently being played.
		m_GridView.ScrollTo(player.TopMainLevel-1);
		m_GridView.onItemPointerClick.AddListener(OnGridItemClick);
	}

	void OnGridItemClick (AY_GridView.GridItem item) {
		if(item.caption == "coming soon") return;

		AY_AudioMgr.PlaySound("OnButtonClick");
		// itemIndex is zero-based, so adding 1 gives the 1-based pack number that SubLevelScreen
		// reads.
		player.SelectedMainLevel = item.itemIndex+1;
		viewManager.GotoScreen("SubLevelScreen", GetEffectParam("SubLevelScreen", viewName, SCREEN_FORWARD));
	}

	protected override void InitButton () {
		BtnActions.Add("btn_Home",			BtnHome);
		BtnActions.Add("btn_AndroidBack",	BtnHome);
		base.InitButton();
	}

	void BtnHome () {
		viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, SCREEN_BACK));
	}

}

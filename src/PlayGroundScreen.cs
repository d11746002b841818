/*
 * Runs the play screen of a word puzzle: it loads the selected level into CoreController, mirrors
 * hint counts and button states, and reacts to controller events such as stuck, word right, letter
 * revealed and level up. OnInit parses tutorial levels and subscribes to hint and ad events, then
 * OnLoad runs InitCurrLevel and StartPlay, and OnEnterEnd plays the character enter animation
 * before enabling input. A finished level opens one of three win dialogs by game mode, and its
 * close handler either reloads the next level in place or moves to another screen. The solution
 * flow chains confirm, out-of-hint and shop dialogs, with the solCostHint field carrying the cost
 * between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using SYVORIX;
using SYVORIX.UIFrame;
using RalbeVex.Public;

public class PlayGroundScreen : AY_ScreenView
{
	/// <summary>
	/// Selects how GetTitleDefault builds the title; the result also depends on the game mode, and
	/// a value a mode does not handle falls through to that mode's final else branch.
	/// </summary>
	public enum TitleDefault { PackTitle, PackSpecTitle, Trace, ImageTitle, AppName }

	/// <summary>
	/// Level numbers from the comma-separated "tutorial_levels" parameter; StartForTutorial and
	/// EventFirstHTP use it only in Normal mode.
	/// </summary>
	private List<int> tutorialLevels = new List<int>();

	// Component vars
	[SerializeField] private CoreController 	m_CoreController;
	[SerializeField] private bool				m_CloseWinviewOnExit = true;
	[SerializeField] private TitleDefault		m_TitleDefault = TitleDefault.PackTitle;
	[SerializeField] private string			m_SpecTitleTag;	// 特殊标题 tag
	/// <summary>
	/// When false, the title is blank whenever no letters are pressed.
	/// </summary>
	[SerializeField] private bool				m_ReleasedShowDfltTitle = true;
	/// <summary>
	/// Longest pressed string shown unchanged; OnPressedStrChanged shortens longer ones around an
	/// ellipsis.
	/// </summary>
	[SerializeField] private int				m_TitleMaxiLength = 14; // 标题最大长度
	/// <summary>
	/// Seconds OnLevelUp waits, with the controller not interactable, before HandleLevelUp opens a
	/// win dialog.
	/// </summary>
	[SerializeField] private float				m_AfterLevelupDelay = 0.8f;
	[SerializeField] private float				m_PackRewardMsgDelay = 4f;
	[SerializeField] private ITitleUpdater		m_TitleUpdater;
	[SerializeField] private ITitleAnim		m_TitleAnim;
	/// <summary>
	/// Used as a modulus divisor in AudioOnCharClick, so it must be at least 1;
	/// m_WordRightAudioCount has the same need in AudioOnWordRight.
	/// </summary>
	[SerializeField] private int				m_CharClickAudioCount = 1;
	[SerializeField] private int				m_WordRightAudioCount = 1;
	[SerializeField] private GameObject		m_RevealLetterParticle;
	[SerializeField] private GameObject		m_TitleImage;
	[SerializeField] private Text				m_TitleText;
	[SerializeField] private Text				m_SolvedText;
	[SerializeField] private PromptBar			m_StuckPrompt;
	[SerializeField] private PromptBar			m_TutorialPrompt;
	[SerializeField] private Text				m_TutorialBarText;
	[SerializeField] private GameObject		m_ReloadButton;
	[SerializeField] private GameObject		m_HintButton;
	[SerializeField] private GameObject		m_HintOverButton;
	[SerializeField] private GameObject		m_MoreHintButton;
	[SerializeField] private GameObject		m_SolutionButton;
	/// <summary>
	/// Index 0 is the normal solution button image and index 1 the used one; SetButtonDefault and
	/// UseSolution read both, so at least two entries are needed.
	/// </summary>
	[SerializeField] private Sprite[]			m_SolutionSprites;
	/// <summary>
	/// Canvas height kept apart from the answer area; GetAdBannerMaxHeight subtracts it when
	/// working out how much room a banner has.
	/// </summary>
	[SerializeField] private float				m_CntHeightOutAnswer = 1400f;
	[SerializeField] private Text				m_HintCountText;
	/// <summary>
	/// When true, the more-hint button always opens the shop instead of checking the share flags.
	/// </summary>
	[SerializeField] private bool				m_MoreHintBtnOpenShop;

	/// <summary>
	/// Result of the player's level-win handling, kept so the win dialog close handlers can choose
	/// the next screen.
	/// </summary>
	private Player.LevelWinInfo	winInfo;
	/// <summary>
	/// Each win dialog field is non-null only while its dialog is open; the Is*WinState checks and
	/// BtnBack rely on that.
	/// </summary>
	private AY_DialogView		winView;
	private AY_DialogView		winDailyView;
	private AY_DialogView		winFetchedView;
	private string				btnClickAudio = "OnButtonClick";
	/// <summary>
	/// Solution cost in hints, reread from "appparams" on each solution request and kept here so
	/// OnShopDialogClose can charge it after the shop closes.
	/// </summary>
	private int					solCostHint = 1;

	#region Callback

	private Player player { get { return GameApp.player; } }
	private LevelMgr levelMgr { get { return GameApp.levelMgr; } }

	public override void OnInit()
	{
		base.OnInit();

		// A list entry that fails int.TryParse is still added, as 0, because TryParse sets its out
		// value to 0 on failure.
		string levelsStr = AY_Data.GetString("gameparams", "tutorial_levels", ParamsUtils.GetDefault<string>("tutorial_levels"));
		string[] tutLevels = levelsStr.Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string item in tutLevels)
		{
			int tutLv;
			int.TryParse(item, out tutLv);
			tutorialLevels.Add(tutLv);
		}

		// Both hint events share one handler, so the count text and the button set stay in step
		// whichever way the count moves.
		HintMgr.onHintIncrease.AddListener(OnHintCountChanged);
		HintMgr.onHintDecrease.AddListener(OnHintCountChanged);
		viewManager.AddListener("adinterstitial_hide", OnADMouseUp);

		// The controller is set up once here; each level is loaded later through InitCurrLevel.
		m_CoreController.Init();
	}
	
	public override void OnLoad(object args)
	{
		base.OnLoad(args);

		// The level is loaded before StartPlay subscribes to controller events.
		InitCurrLevel();

		FitAdBanner(false);

		StartPlay();
	}
	
	public override void OnUninit()
	{
		base.OnUninit();
		HintMgr.onHintIncrease.RemoveListener(OnHintCountChanged);
		HintMgr.onHintDecrease.RemoveListener(OnHintCountChanged);
	}

	public override void OnEnterEnd()
	{
		base.OnEnterEnd();

		// Input stays blocked until the enter animation's callback calls SetEnable, and only then
		// can the tutorial and the condition events start.
		SetDisable();

		m_CoreController.InitCharacters();

		// The enter animation starts two frames after InitCharacters rather than at once.
		WaitForFramesDo(2, () => {
			m_CoreController.PlayCharEnterAnim(() => {
				SetEnable();

				StartForTutorial();
				CheckConditionEvents();
			});			
		});
	}

	public override void OnExitBegin()
	{
		base.OnExitBegin();
		if (m_StuckPrompt != null)
		{
			// CloseNow is used for both prompts so neither is left on screen while the screen
			// exits.
			m_StuckPrompt.CloseNow();
		}

		if (m_TutorialPrompt != null)
		{
			m_TutorialPrompt.CloseNow();
		}

		m_CoreController.StopSimulatePlay();
		m_CoreController.PlayCharExitAnim();

		viewManager.RemoveListener("adinterstitial_hide", OnADMouseUp);
	}

	/// <summary>
	/// Binds button names to handlers; the on-screen back button and the Android back key both go
	/// to BtnBack.
	/// </summary>
	protected override void InitButton()
	{
		BtnActions.Add("btn_Help", OnHelpBtnClick);			
		BtnActions.Add("btn_Reload", OnBtnReloadClick);
		BtnActions.Add("btn_Hint", OnBtnHintClick);
		BtnActions.Add("btn_MoreHint", OnMoreHintBtnClick);
		BtnActions.Add("btn_AddHint", OnAddHintBtnClick);
		BtnActions.Add("btn_Solution", OnSolutionBtnClick);
		BtnActions.Add("btn_Back", BtnBack);
		BtnActions.Add("btn_AndroidBack", BtnBack);
		base.InitButton();
	}

	#endregion

	#region Play Controls

	/// <summary>
	/// After each correct word the hint buttons are rechecked and any tutorial prompt is closed.
	/// </summary>
	void OnWordRight()
	{
		UpdateHintButton();

		if (m_TutorialPrompt != null)
		{
			m_TutorialPrompt.Close();
		}
	}

	void OnCoreStuck()
	{
		// The reload button spins while the player is stuck; reload and solution stop it.
		RotationAnim rotAnim = m_ReloadButton.GetComponent<RotationAnim>();
		if (rotAnim != null)
		{
			rotAnim.StartRotate();
		}

		player.ConditionEvent("StackMention", EventStuckMention);
	}

	void OnCoreCharClickOver()
	{
		player.ConditionEvent("SwipeMention", EventSwipeMention);
	}

	/// <summary>
	/// Sets the hint button group: if hints cannot be used and the level is not solved, hint and
	/// more-hint hide and hint-over and solution show. If hints can be used, solution and hint-over
	/// hide, and more-hint shows when the count is zero or less, otherwise the hint button shows.
	/// The optional buttons are null-checked, but m_HintButton and m_MoreHintButton must be
	/// assigned.
	/// </summary>
	void UpdateHintButton()
	{
		if (!m_CoreController.CanUseHint())
		{
			// A solved level also cannot take hints, so it returns early and the buttons stay as
			// they were at the win.
			if (m_CoreController.IsAllAnswerRight())
			{
				// level is over. don't change
				return;
			}

			m_HintButton.SetActive(false);

			if (m_HintOverButton)
			{
				m_HintOverButton.SetActive(true);
			}

			m_MoreHintButton.SetActive(false);

			if (m_SolutionButton)
			{
				m_SolutionButton.SetActive(true);
			}
		} else
		{
			if (m_SolutionButton)
			{
				m_SolutionButton.SetActive(false);
			}
			if (m_HintOverButton) m_HintOverButton.SetActive(false);

			if (HintMgr.hintCount <= 0)
			{
				m_MoreHintButton.SetActive(true);
				m_HintButton.SetActive(false);
			} else
			{
				m_HintButton.SetActive(true);
				m_MoreHintButton.SetActive(false);
			}
		}
	}

	void HintCountUpdate()
	{
		string fmt = AY_Localization.GetText("HintCount");
		// An empty localized format falls back to "{0}", which shows just the number.
		fmt = string.IsNullOrEmpty(fmt) ? "{0}" : fmt;
		m_HintCountText.text = string.Format(fmt, HintMgr.hintCount.ToString());
	}

	void OnHintCountChanged(int count)
	{
		HintCountUpdate();
		UpdateHintButton();
	}

	void OnAddHintBtnClick()
	{
		HintMgr.IncreaseHint(10, AY_ItemMgr.GET_ITEM_SOURCE_REDEEM, "5_0", 0.017f);
		HintCountUpdate();
	}

	void OnMoreHintBtnClick()
	{
		// The same guard opens several handlers: clicks are ignored once every answer is right.
		if (m_CoreController.levelInfo != null && m_CoreController.IsAllAnswerRight())
		{
			return;
		}

		AY_AudioMgr.PlaySound(btnClickAudio);

		if (m_MoreHintBtnOpenShop)
		{
			viewManager.PopupDialogByDef("ShopDialog");
		} else
		{
			// With the shop option off, the more-hint dialog shows unless both the Facebook and
			// Twitter share flags are recorded, and only then does the shop open.
			if (!AY_Data.GetBool("apprecorder", "FBShare", false) || !AY_Data.GetBool("apprecorder", "TwitterShare", false))
			{
				viewManager.PopupDialogByDef("MoreHintDialog");
			} else
			{
				viewManager.PopupDialogByDef("ShopDialog");
			}
		}
	}

	void OnBtnHintClick()
	{
		if (m_CoreController.levelInfo != null && m_CoreController.IsAllAnswerRight())
		{
			return;
		}

		AY_AudioMgr.PlaySound(btnClickAudio);

		// A hint is charged only when the controller reports that it used one.
		if (m_CoreController.UseHint(true))
		{
			HintMgr.DecreaseHint(1);
		}

		HintCountUpdate();
		UpdateHintButton();
	}

	void OnBtnReloadClick()
	{
		// The prompts close and the spin stops before the solved-level guard, so they are cleared
		// even on a solved level.
		if (m_StuckPrompt != null)
		{
			m_StuckPrompt.Close();
		}

		if (m_TutorialPrompt != null)
		{
			m_TutorialPrompt.CloseNow();
		}

		RotationAnim rotAnim = m_ReloadButton.GetComponent<RotationAnim>();
		if (rotAnim != null)
		{
			rotAnim.StopRotate(true);
		}

		if (m_CoreController.levelInfo != null && m_CoreController.IsAllAnswerRight())
		{
			return;
		}

		AY_AudioMgr.PlaySound(btnClickAudio);

		// StartForTutorial is passed as the reset callback, and the current inSolution flag is
		// passed along, so a reset level in solution mode replays the simulated play.
		m_CoreController.Reset(StartForTutorial, m_CoreController.inSolution);

		UpdateHintButton();
	}

	void OnHelpBtnClick()
	{
		if (m_CoreController.levelInfo != null && m_CoreController.IsAllAnswerRight())
		{
			return;
		}

		AY_AudioMgr.PlaySound(btnClickAudio);
		viewManager.PopupDialogByDef("HelpDialog");
	}

	void OnShopDialogClose(int detail)
	{
		// Each dialog close handler in the solution chain removes itself first, so repeated clicks
		// do not stack listeners.
		viewManager.GetDialog("ShopDialog").onClose.RemoveListener(OnShopDialogClose);
		if (detail == 1)
		{
			// Detail 1 charges the cost stored in solCostHint when the shop closes.
			UseSolution(solCostHint);
		}
		SetEnable();
	}

	void OnSlnConfirmDlgClose(int detail)
	{
		viewManager.GetDialog("SolutionConfirmDialog").onClose.RemoveListener(OnSlnConfirmDlgClose);
		if (detail == 1)
		{
			// The cost is read again here, and the stored value is what OnShopDialogClose later
			// charges.
			solCostHint = AY_Data.GetInt("appparams", "sol_cost_hint", ParamsUtils.GetDefault<int>("sol_cost_hint"));

			// With too few hints the screen is disabled and the out-of-hint dialog opens; its
			// close handler either opens the shop or enables the screen again.
			if (HintMgr.hintCount < solCostHint)
			{
				SetDisable();
				viewManager.PopupDialogByDef("OutOfHintDialog");

				viewManager.GetDialog("OutOfHintDialog").onClose.AddListener(OnOutOfHintDialogClose);

			} else
			{
				UseSolution(solCostHint);
			}
		}
	}

	void OnOutOfHintDialogClose(int detail)
	{
		viewManager.GetDialog("OutOfHintDialog").onClose.RemoveListener(OnOutOfHintDialogClose);

		if (detail == 1)
		{
			SetDisable();
			viewManager.PopupDialogByDef("ShopDialog");
			viewManager.GetDialog("ShopDialog").onClose.AddListener(OnShopDialogClose);
		} else
		{
			SetEnable();
		}
	}

	void OnSolutionBtnClick()
	{
		if (m_CoreController.levelInfo != null && m_CoreController.IsAllAnswerRight())
		{
			return;
		}

		AY_AudioMgr.PlaySound(btnClickAudio);

		solCostHint = AY_Data.GetInt("appparams", "sol_cost_hint", ParamsUtils.GetDefault<int>("sol_cost_hint"));
		// A confirm dialog is shown only for the first solution on a level and only when the cost
		// is positive; otherwise the solution is applied at no charge.
		if (!m_CoreController.IsSolutioned() && solCostHint > 0)
		{
			viewManager.PopupDialogByDef("SolutionConfirmDialog");
			viewManager.GetDialog("SolutionConfirmDialog").onClose.AddListener(OnSlnConfirmDlgClose);
		} else
		{
			UseSolution(0);
		}
	}
	
	/// <summary>
	/// Clears the prompts and the reload spin, takes the given number of hints, starts the
	/// controller's solution, and then shows the used sprite on a non-interactable solution button
	/// until SetButtonDefault restores it.
	/// </summary>
	public void UseSolution(int solCostHint)
	{
		if (m_TutorialPrompt != null)
		{
			m_TutorialPrompt.CloseNow();
		}

		if (m_StuckPrompt != null)
		{
			m_StuckPrompt.CloseNow();
		}

		RotationAnim rotAnim = m_ReloadButton.GetComponent<RotationAnim>();
		if (rotAnim != null)
		{
			rotAnim.StopRotate(true);
		}

		HintMgr.DecreaseHint(solCostHint);

		m_CoreController.UseSolution();
		m_SolutionButton.GetComponent<Image>().sprite = m_SolutionSprites[1];
		m_SolutionButton.GetComponent<AY_Button>().interactable = false;

		HintCountUpdate();
		UpdateHintButton();
	}

	#endregion

	#region Conditional Events

	void OnADMouseUp()
	{
		m_CoreController.OnFinishSelect(false);
	}

	/// <summary>
	/// Normal mode checks three condition events, Daily checks only the how-to-play one, and
	/// Fetched checks none.
	/// </summary>
	void CheckConditionEvents()
	{
		if (GameApp.Mode == GameMode.Normal)
		{
			player.ConditionEvent("FirstHTP", EventFirstHTP);
			
			player.ConditionEvent("SizeMention", EventSizeMention);
			
			player.ConditionEvent("NotificationRequestPop", EventNotificationRequestPop);
		} else if (GameApp.Mode == GameMode.Daily)
		{
			player.ConditionEvent("FirstHTP", EventFirstHTP);
		}
	}

	#endregion

	#region Level Controls
	
	/// <summary>
	/// Subscribes the controller events and sets the sound callbacks; StopPlay removes the same six
	/// listeners.
	/// </summary>
	void StartPlay()
	{
		// add listeners
		m_CoreController.onLevelUp.AddListener(OnLevelUp);
		m_CoreController.onWordRight.AddListener(OnWordRight);
		m_CoreController.onStuck.AddListener(OnCoreStuck);
		m_CoreController.onCharClickOver.AddListener(OnCoreCharClickOver);
		m_CoreController.onLetterRevealed.AddListener(OnLetterRevealed);
		m_CoreController.onPressedStrChanged.AddListener(OnPressedStrChanged);

		m_CoreController.CharPressedSoundAction = AudioOnCharClick;
		m_CoreController.WordRightSoundAction = AudioOnWordRight;
	}

	void StopPlay()
	{
		// remove listeners
		m_CoreController.onLevelUp.RemoveListener(OnLevelUp);
		m_CoreController.onWordRight.RemoveListener(OnWordRight);
		m_CoreController.onStuck.RemoveListener(OnCoreStuck);
		m_CoreController.onCharClickOver.RemoveListener(OnCoreCharClickOver);
		m_CoreController.onLetterRevealed.RemoveListener(OnLetterRevealed);
		m_CoreController.onPressedStrChanged.RemoveListener(OnPressedStrChanged);

		m_CoreController.UninitLevel();
	}

	void InitCurrLevel()
	{
		// reset controls
		m_CoreController.UninitLevel();

		// reset info
		SimpleJSON.JSONNode levelInfo = new SimpleJSON.JSONNode();
		// Defaults level 1 and new-level true; Fetched mode keeps both, since it reads only the
		// puzzle JSON.
		bool isNewLevel = true;
		int level = 1;
		string solvedText = string.Empty;
		if (GameApp.Mode == GameMode.Normal)
		{
			levelInfo = levelMgr.GetLevelInfo("levels", player.SelectedLevel);
			level = player.SelectedLevel;
			isNewLevel = player.IsNewLevel();

			float solvedPercent = levelMgr.SolvePercentGet(player.SelectedLevel);
			string format = AY_Localization.GetText("PlayGround1");
			format = string.IsNullOrEmpty(format) ? "{0}" : format;
			// The solved text appears only above zero, with two decimals: 37.5 shows as "37.50" in
			// the localized format.
			solvedText = (solvedPercent > 0f) ? (string.Format(format, solvedPercent.ToString("f2"))) : string.Empty;
		} else if (GameApp.Mode == GameMode.Daily)
		{
			levelInfo = levelMgr.GetLevelInfo("levels_daily", levelMgr.CurrentDailyLevel);
			level = levelMgr.CurrentDailyLevel;
			
			solvedText = string.Empty;
		} else if (GameApp.Mode == GameMode.Fetched)
		{
			levelInfo = player.fetchedPuzzle.ToJson();
			solvedText = string.Empty;
		}

		// display title
		if (m_ReleasedShowDfltTitle)
		{
			m_TitleText.text = GetTitleDefault();
		} else
		{
			m_TitleText.text = null;
		}

		// The title image is switched on here but never off; OnPressedStrChanged toggles it later.
		if (m_TitleDefault == TitleDefault.ImageTitle)
		{
			m_TitleImage.SetActive(true);
		}

		// SolvePercent
		if (m_SolvedText != null)
		{
			m_SolvedText.text = solvedText;
		}

		// init controls & info
		m_CoreController.InitLevel(GameApp.Mode, levelInfo, level, isNewLevel);

		if (m_TitleUpdater != null)
		{
			m_TitleUpdater.UpdateDisplay();
		}

		// track

		LevelInfo lvInfo = m_CoreController.levelInfo;
		int evtLevel = 1;
		string words = string.Empty;

		if (GameApp.Mode == GameMode.Normal)
		{
			evtLevel = level;
		} else if (GameApp.Mode == GameMode.Daily)
		{
			// Daily levels are tracked offset by 990000, so daily level 12 is reported as 990012.
			evtLevel = 990000 + level;
		} else if (GameApp.Mode == GameMode.Fetched)
		{
			// Fetched puzzles are tracked by the negated puzzle ID, so ID 345 is reported as -345.
			evtLevel = player.fetchedPuzzleID_Base10 * -1;
		}

		if (lvInfo.words != null && lvInfo.words.Length > 0)
		{
			words = string.Join(",", lvInfo.words);
		}
		AY_GTA.TrackeventLevelBegin(evtLevel, lvInfo.mapSize, words);

		// The answer area is built two frames later, and the hint count and buttons are refreshed
		// with it; answerInited gates OnAdBannerHide until then.
		WaitForFramesDo(2, () => {
			m_CoreController.InitAnswer();

			HintCountUpdate();

			UpdateHintButton();
		});
	}

	/// <summary>
	/// In solution mode it restarts the simulated play with false. Otherwise, in Normal mode, on a
	/// tutorial level, and once the FirstHTP event is recorded, it fills the tutorial bar with the
	/// level's words, opens the prompt and starts the simulated play with true.
	/// </summary>
	void StartForTutorial()
	{
		if (m_CoreController.inSolution)
		{
			m_CoreController.StartSimulatePlay(false);
		} else
		{
			if (GameApp.Mode == GameMode.Normal && tutorialLevels.IndexOf(m_CoreController.level) > -1 && AY_Data.GetBool("eventrecorder", "FirstHTP"))
			{
				if (m_TutorialBarText != null)
				{
					LevelInfo lvInfo = m_CoreController.levelInfo;
					string text = string.Empty;
					for (int i = 0; i < lvInfo.wordsOrig.Length; i++)
					{
						// Words are joined with trailing spaces and the last one is trimmed, so
						// ["CAT","DOG"] becomes "CAT DOG"; wordsOrig needs at least one entry for
						// the trim.
						text += lvInfo.wordsOrig[i] + " ";
					}
					text = text.Substring(0, text.Length - 1);

					m_TutorialBarText.text = string.Format(AY_Localization.GetText("TutorialBar"), text);
				}

				m_TutorialPrompt.Open();
				
				m_CoreController.StartSimulatePlay(true);
			}
		}
	}

	/// <summary>
	/// Builds the title from mode and m_TitleDefault: Trace reads the level's trace, ImageTitle
	/// gives an empty string, and AppName upper-cases the display name. The fallback is the pack
	/// title plus " - " plus the sub level in Normal mode, or localized text in Daily and Fetched.
	/// </summary>
	string GetTitleDefault()
	{
		string result = string.Empty;
		if (GameApp.Mode == GameMode.Normal)
		{
			if (m_TitleDefault == TitleDefault.Trace)
			{
				LevelInfo levelInfo = new LevelInfo();
				levelInfo.FromJson(levelMgr.GetLevelInfo("levels", player.SelectedLevel));
				result = levelInfo.trace;
			} else if (m_TitleDefault == TitleDefault.PackSpecTitle)
			{
				// Gives, for example, "<special title> - 3" for sub level 3 of the selected main
				// level.
				result = levelMgr.GetSpecialMainLevelTitle(m_SpecTitleTag, player.SelectedMainLevel) + " - " + player.SelectedSubLevel;
			} else if (m_TitleDefault == TitleDefault.ImageTitle)
			{
				result = string.Empty;
			} else if (m_TitleDefault == TitleDefault.AppName)
			{
				result = AY_Data.GetString("appcfg", "target_display_name", string.Empty).ToUpper();
			}
			else 
			{
				result = levelMgr.GetMainLevelTitle(player.SelectedMainLevel) + " - " + player.SelectedSubLevel;
			}
		} else if (GameApp.Mode == GameMode.Daily)
		{
			if (m_TitleDefault == TitleDefault.Trace)
			{
				LevelInfo levelInfo = new LevelInfo();
				levelInfo.FromJson(levelMgr.GetLevelInfo("levels_daily", levelMgr.CurrentDailyLevel));
				result = levelInfo.trace;
			} else if (m_TitleDefault == TitleDefault.ImageTitle)
			{
				result = string.Empty;
			} else if (m_TitleDefault == TitleDefault.AppName)
			{
				result = AY_Data.GetString("appcfg", "target_display_name", string.Empty).ToUpper();
			}
			else 
			{
				result = AY_Localization.GetText("DailyExercise");
			}
		} else if (GameApp.Mode == GameMode.Fetched)
		{
			if (m_TitleDefault == TitleDefault.ImageTitle)
			{
				result = string.Empty;
			} else if (m_TitleDefault == TitleDefault.AppName)
			{
				result = AY_Data.GetString("appcfg", "target_display_name", string.Empty).ToUpper();
			}
			else 
			{
				result = AY_Localization.GetText("FindPuzzle1");
			}
		}
		return result;
	}

	void OnPressedStrChanged()
	{
		string pressedStr = m_CoreController.pressedString;
		if (string.IsNullOrEmpty(pressedStr))
		{
			if (m_TitleImage != null)
			{
				m_TitleImage.SetActive(true);
			}

			if (m_ReleasedShowDfltTitle)
			{
				m_TitleText.text = GetTitleDefault();
			} else
			{
				m_TitleText.text = string.Empty;
			}
		} else
		{
			if (m_TitleImage != null)
			{
				m_TitleImage.SetActive(false);
			}
			// The kept letters total max minus one, split front and back: with 14, frontLen is
			// floor(13/2)=6 and the back keeps 7, so a 20-letter string shows its first 6, "...",
			// then its last 7.
			if (pressedStr.Length > m_TitleMaxiLength)
			{
				int frontLen = Mathf.FloorToInt((m_TitleMaxiLength-1)/2f);
				m_TitleText.text = pressedStr.Substring(0, frontLen) + "..." +
				                   pressedStr.Substring(pressedStr.Length - (m_TitleMaxiLength-1-frontLen));
			} else
			{
				m_TitleText.text = pressedStr;
			}
		}
		if (m_TitleAnim != null)
		{
			m_TitleAnim.AnimWithSize();
		}
	}

	// audio
	void AudioOnCharClick(int index)
	{
		// Sound files are cycled by index: with 3 sounds, index 4 plays "OnClickCB/2".
		AY_AudioMgr.PlaySoundByUnity("OnClickCB/" + (index % m_CharClickAudioCount + 1));
	}

	void AudioOnWordRight(int index, bool ifLast = false)
	{
		// The last word always plays the highest-numbered sound; the others cycle from index 1, so
		// with 3 sounds, index 4 plays 1.
		if (ifLast)
		{
			AY_AudioMgr.PlaySound("OnCBToHP/" + m_WordRightAudioCount);
		} else
		{
			AY_AudioMgr.PlaySound("OnCBToHP/" + ((index-1) % m_WordRightAudioCount + 1));
		}
	}

	#endregion

	#region Level Complete

	bool IsFetchedWinState()
	{
		return winFetchedView != null;
	}
	
	bool IsDailyWinState()
	{
		return winDailyView != null;
	}

	bool IsWinState()
	{
		return winView != null;
	}

	void HandleWinViewClose()
	{
		// The _win_*_panel_test flags force the matching screen and are cleared once used. If
		// neither screen is chosen, the level was already reloaded in OnWinViewBeginClose, so this
		// only restores the banner and solution button and replays the enter animation.
		if (winInfo.IsAllLevelFinished || player._win_all_panel_test)
		{
			viewManager.GotoScreen("FinishGameScreen", GetEffectParam("FinishGameScreen", viewName, 1, SCREEN_FORWARD), winInfo);
			player._win_all_panel_test = false;
		} else if ((winInfo.IsNewLevel && winInfo.IsMainLevelFinished) || player._win_main_panel_test)
		{
			viewManager.GotoScreen("WinMainLevelScreen", GetEffectParam("WinMainLevelScreen", viewName, 1, SCREEN_FORWARD), winInfo);
			player._win_main_panel_test = false;
		} else
		{
			UpdateAdBannerByEnter();

			SetButtonDefault();
			
			m_CoreController.InitCharacters();
			
			WaitForFramesDo(2, () => {
				m_CoreController.PlayCharEnterAnim(() => {
					StartForTutorial();
					CheckConditionEvents();
				});			
			});
		}
	}

	void SetButtonDefault()
	{
		m_SolutionButton.GetComponent<Image>().sprite = m_SolutionSprites[0];
		m_SolutionButton.GetComponent<AY_Button>().interactable = true;
	}
	
	void OnWinViewBeginClose(int detail)
	{
		// The dialog's own close is cancelled so this screen runs it, with its own close effect,
		// after it picks what comes next.
		winView.onBeginClose.RemoveListener(OnWinViewBeginClose);
		
		winView.CancelClose();
		
		UnityEngine.Events.UnityAction<int> onWinViewClose = null;
		// The listener removes itself, clears winView so IsWinState turns false, and waits 8
		// frames before HandleWinViewClose.
		onWinViewClose = (d) => {
			winView.onClose.RemoveListener(onWinViewClose);
			winView = null;

			WaitForFramesDo(8, HandleWinViewClose);
		};
		
		System.Collections.Hashtable closeEffectParam;
		bool forwardNavActived = true;
		if (winInfo.IsAllLevelFinished || player._win_all_panel_test)
		{
			closeEffectParam = GetEffectParam(viewName, "WinSubLevelDialog", 2, SUB_VIEW_CLOSE);			
			forwardNavActived = false;
		} else if ((winInfo.IsNewLevel && winInfo.IsMainLevelFinished) || player._win_main_panel_test)
		{
			closeEffectParam = GetEffectParam(viewName, "WinSubLevelDialog", 1, SUB_VIEW_CLOSE);
			forwardNavActived = false;
		} else
		{
			// When play stays on this screen, the next level loads while the win dialog is still
			// open, and the banner is hidden if it no longer fits.
			InitCurrLevel();

			UpdateAdBannerByExit();

			FitAdBanner(false);
			
			closeEffectParam = GetEffectParam(viewName, "WinSubLevelDialog", SUB_VIEW_CLOSE);
		}
		
		// The continue case always closes the dialog, since forwardNavActived stays true; the
		// screen-change cases close it only when m_CloseWinviewOnExit is set, and otherwise go to
		// the next screen with the dialog still open.
		if (forwardNavActived || m_CloseWinviewOnExit)
		{
			winView.onClose.AddListener(onWinViewClose);
			CloseView(winView, forwardNavActived, closeEffectParam);			
		} else
		{
			HandleWinViewClose();
		}
	}
	
	void OnDailyWinBeginClose(int detail)
	{
		winDailyView.onBeginClose.RemoveListener(OnDailyWinBeginClose);
		winDailyView.CancelClose();
		
		UnityEngine.Events.UnityAction<int> winDailyViewClose = null;
		winDailyViewClose = (d) => {
			winDailyView.onClose.RemoveListener(winDailyViewClose);					
			TrackLevelEnd();
			viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, 1, SCREEN_BACK));
			winDailyView = null;
		};
		
		if (m_CloseWinviewOnExit)
		{
			winDailyView.onClose.AddListener(winDailyViewClose);
			CloseView(winDailyView, true, GetEffectParam(viewName, "FinishDailyDialog", 1, SUB_VIEW_CLOSE));
		} else
		{
			// Without an animated close, the handler runs at once with the dialog's close detail.
			winDailyViewClose(winDailyView.closeDetail);
		}
	}
	
	void OnFetchedWinBeginClose(int detail)
	{
		winFetchedView.onBeginClose.RemoveListener(OnFetchedWinBeginClose);
		
		UnityEngine.Events.UnityAction<int> winFetchedViewClose = null;
		winFetchedViewClose = (d) => {
			winFetchedView.onClose.RemoveListener(winFetchedViewClose);					
			TrackLevelEnd();
			
			// The branch uses the detail from onBeginClose, captured by the lambda, not the
			// onClose argument: 1 goes to puzzle creation and anything else goes home.
			if (detail == 1)
			{
				viewManager.GotoScreen("CreatePuzzleScreen", GetEffectParam("CreatePuzzleScreen", viewName, 1, SCREEN_FORWARD));			
			} else
			{
				viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, 1, SCREEN_BACK));			
			}

			winFetchedView = null;
		};
		
		if (m_CloseWinviewOnExit)
		{
			winFetchedView.onClose.AddListener(winFetchedViewClose);
			if (detail == 1)
			{
				CloseView(winFetchedView, true, GetEffectParam(viewName, "FinishCreatePuzzleDialog", 2, SUB_VIEW_CLOSE));
			} else
			{
				CloseView(winFetchedView, true, GetEffectParam(viewName, "FinishCreatePuzzleDialog", 1, SUB_VIEW_CLOSE));
			}
		} else
		{
			winFetchedViewClose(winFetchedView.closeDetail);
		}
	}

	void TrackLevelEnd()
	{
		// The end event reports the main level and selected level in Normal mode, and the map size
		// in Daily and Fetched.
		if (m_CoreController.gameMode == GameMode.Normal)
		{
			AY_GTA.TrackeventLevelEnd(2, player.SelectedMainLevel, m_CoreController.TryPressCount, player.SelectedLevel);
		} else if (m_CoreController.gameMode == GameMode.Daily)
		{
			AY_GTA.TrackeventLevelEnd(2, m_CoreController.levelInfo.mapSize, m_CoreController.TryPressCount);
		} else if (m_CoreController.gameMode == GameMode.Fetched)
		{
			AY_GTA.TrackeventLevelEnd(2, m_CoreController.levelInfo.mapSize, m_CoreController.TryPressCount);
		}
	}

	/// <summary>
	/// Hands the win to the player for the current mode and opens that mode's win dialog. The
	/// dialog ignores the parent's interactable state, and its onBeginClose leads to the matching
	/// close handler.
	/// </summary>
	void HandleLevelUp()
	{
		if (m_CoreController.gameMode == GameMode.Normal)
		{
			winInfo = player.HandleNormalLevelUp(m_CoreController.TryPressCount, m_PackRewardMsgDelay);
			
			winView = AddView(AY_ViewType.Dialog, "WinSubLevelDialog", GetEffectParam("WinSubLevelDialog", viewName, SUB_VIEW_OPEN), winInfo) as AY_DialogView;
			winView.SetIgnoreParentInteractable(true);
			winView.onBeginClose.AddListener(OnWinViewBeginClose);
		} else if (m_CoreController.gameMode == GameMode.Daily)
		{
			winInfo = player.HandleDailyLevelWin(m_CoreController.level, m_CoreController.levelInfo.mapSize, m_CoreController.TryPressCount);
			
			winDailyView = AddView(AY_ViewType.Dialog, "FinishDailyDialog", GetEffectParam("FinishDailyDialog", viewName, SUB_VIEW_OPEN), winInfo) as AY_DialogView;
			winDailyView.SetIgnoreParentInteractable(true);
			winDailyView.onBeginClose.AddListener(OnDailyWinBeginClose);
		} else if (m_CoreController.gameMode == GameMode.Fetched)
		{
			winInfo = player.HandleFetchedLevelWin(m_CoreController.levelInfo.mapSize, m_CoreController.TryPressCount);
			
			winFetchedView = AddView(AY_ViewType.Dialog, "FinishCreatePuzzleDialog", GetEffectParam("FinishCreatePuzzleDialog", viewName, SUB_VIEW_OPEN), winInfo) as AY_DialogView;
			winFetchedView.SetIgnoreParentInteractable(true);
			winFetchedView.onBeginClose.AddListener(OnFetchedWinBeginClose);
		}
	}
	
	void OnLevelUp()
	{
		// The controller stays non-interactable from here until the next level is set up.
		m_CoreController.interactable = false;
		WaitForSecondsDo(m_AfterLevelupDelay, HandleLevelUp);
	}

	#endregion

	#region Pack SubView Routine
	
	void HandleBack()
	{
		TrackLevelEnd();
		if (m_CoreController.gameMode == GameMode.Normal)
		{
			viewManager.GotoScreen("SubLevelScreen", GetEffectParam("SubLevelScreen", viewName, SCREEN_BACK));
		} else if (m_CoreController.gameMode == GameMode.Daily)
		{
			viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, SCREEN_BACK));
		} else if (m_CoreController.gameMode == GameMode.Fetched)
		{
			viewManager.GotoScreen("HomeScreen", GetEffectParam("HomeScreen", viewName, SCREEN_BACK));
		}
	}
	
	/// <summary>
	/// The back key acts on the first match: an open win dialog takes priority over gameplay, and
	/// the normal win dialog is marked closing so a second press cannot fire it twice. Gameplay
	/// goes back only while the controller is interactable and the level is unsolved, and the click
	/// sound plays only when something happened.
	/// </summary>
	void BtnBack()
	{
		bool backActived = false;
		if (IsWinState() && winView.interactable && !winView.closing)
		{
			winView.closing = true;
			// Detail 1 is passed for the normal win dialog and 0 for the daily and fetched ones,
			// which sends fetched puzzles home.
			winView.onBeginClose.Invoke(1);
			backActived = true;
		} else if (IsDailyWinState() && winDailyView.interactable)
		{
			winDailyView.onBeginClose.Invoke(0);
			backActived = true;
		} else if (IsFetchedWinState() && winFetchedView.interactable)
		{
			winFetchedView.onBeginClose.Invoke(0);
			backActived = true;
		} else if (m_CoreController.interactable && !m_CoreController.IsAllAnswerRight())
		{
			backActived = true;
			HandleBack();
		}

		if (backActived)
		{
			AY_AudioMgr.PlaySound(btnClickAudio);
		}
	}

	#endregion

	bool EventNotificationRequestPop()
	{
		// Reports the event as due only when no local notification is registered yet; it shows
		// nothing itself.
		if (AY_Notification.IsLocalRegistered() > 0)
		{
			return false;
		}
		
		return true;
	}
	
	public bool EventFirstHTP()
	{
		AY_GTA.TrackeventTutorialView("howtoplay", "autohowtoplay");

		viewManager.PopupDialogByDef("HowToPlayDialog");
		// On Normal-mode tutorial levels the tutorial starts after the how-to-play dialog closes,
		// through a one-shot listener that removes itself.
		if (GameApp.Mode == GameMode.Normal && tutorialLevels.IndexOf(m_CoreController.level) > -1)
		{
			AY_DialogView htpView = viewManager.GetDialog("HowToPlayDialog");
			UnityEngine.Events.UnityAction<int> OnHTPDlgClose = null;
			OnHTPDlgClose = (int detail) => {
				htpView.onClose.RemoveListener(OnHTPDlgClose);
				
				StartForTutorial();
			};
			htpView.onClose.AddListener(OnHTPDlgClose);
		}
		
		return true;
	}

	bool EventSwipeMention()
	{
		AY_GTA.TrackeventTutorialView("howtoswipe", "autoswipe");
		viewManager.PopupDialogByDef("SwipeDialog");
		return true;
	}

	bool EventSizeMention()
	{
		if (player.TopLevel > 1)
		{
			string levelSizestr = AY_Data.GetString("gameparams", "level_size_prompt", ParamsUtils.GetDefault<string>("level_size_prompt"));
			// The parameter has the form "a-b", the previous and current pack sizes; with fewer
			// than two parts the defaults 2 and 3 stay, and a part that fails to parse becomes 0.
			string[] levelSizes = levelSizestr.Split(new char[]{'-'}, System.StringSplitOptions.RemoveEmptyEntries);
			int detect1 = 2;
			int detect2 = 3;
			if (levelSizes.Length >= 2)
			{
				int.TryParse(levelSizes[0], out detect1);
				int.TryParse(levelSizes[1], out detect2);
			}
 			
			int packNum = levelMgr.ConvertToPack(player.SelectedLevel);
			// Pack numbers are 1-based, hence the minus one; the selected level's pack is compared
			// with the previous level's pack.
			int curSize = (int)levelMgr.packs[packNum-1].size.x;
			packNum = levelMgr.ConvertToPack(player.SelectedLevel-1);
			int preSize = (int)levelMgr.packs[packNum-1].size.x;
			
			// The size dialog shows only on a new level whose pack size just changed from the
			// first value to the second, for example from 2 to 3.
			if (m_CoreController.isNewLevel && preSize == detect1 && curSize == detect2)
			{
				viewManager.PopupDialogByDef("SizeMentionDialog");
				return true;
			}
		}
		return false;
	}

	bool EventStuckMention()
	{
		AY_GTA.TrackeventTutorialView("tipstoreset", "getstuck");
		if (m_StuckPrompt != null)
		{
			m_StuckPrompt.Open();
		} else
		{
			AY_ViewManager.ShowMessage("Stuck", AY_Localization.GetText("StuckBar"), null, null);
		}
		return true;
	}

	private IEnumerator DestroyParticleOnComplete(ParticleSystem particle)
	{
		// Waits the particle system's duration and then removes the spawned object.
		yield return new WaitForSeconds(particle.duration);
		particle.Stop();
		GameObject.DestroyObject(particle.gameObject);
	}

	/// <summary>
	/// Takes opposite world corners of the rect and returns their midpoint, so a rotated or flipped
	/// rect still gives its centre.
	/// </summary>
	private Vector2 GetLetterCenter(RectTransform trans)
	{
		Vector3[] corners = new Vector3[4];
		trans.GetWorldCorners(corners);
		float x0 = Mathf.Min(corners[0].x, corners[2].x);
		float x1 = Mathf.Max(corners[0].x, corners[2].x);
		float y0 = Mathf.Min(corners[0].y, corners[1].y);
		float y1 = Mathf.Max(corners[0].y, corners[1].y);
		return new Vector2((x0+x1)/2, (y0+y1)/2);
	}

	IEnumerator HandleLetterRevealed(int wordIdx, int letterIdx)
	{
		// Waits two frames before placing the effect on the answer box.
		yield return null;
		yield return null;
		if (m_RevealLetterParticle != null)
		{
			List<AnswerBox> answerBoxes = m_CoreController.GetAnswerBoxes(wordIdx);
			GameObject pgo = Instantiate(m_RevealLetterParticle);
			pgo.transform.SetParent(transform);

			// The particle is placed at the revealed letter's box, at z -1.
			pgo.transform.position = new Vector3(answerBoxes[letterIdx].transform.position.x, answerBoxes[letterIdx].transform.position.y, -1);
			pgo.transform.localScale = Vector3.one;
			StartCoroutine(DestroyParticleOnComplete(pgo.GetComponent<ParticleSystem>()));
		}
	}

	void OnLetterRevealed(int wordIdx, int letterIdx)
	{
		// The controller is made non-interactable before the reveal effect runs.
		m_CoreController.interactable = false;
		StartCoroutine(HandleLetterRevealed(wordIdx, letterIdx));
	}
	
	protected override void OnAdBannerHide()
	{
		FitAdBanner(false);

		// The answer layout is rebuilt only once InitAnswer has run, that is, two frames after a
		// level loads.
		if (m_CoreController.answerInited)
		{
			m_CoreController.RebuildAnswerLayout();
		}
	}
	
	protected override void OnAdBannerShow()
	{
		FitAdBanner(false);
	}

	/// <summary>
	/// Room left for a banner is the canvas height minus m_CntHeightOutAnswer minus the answer
	/// block height. Lines of height h with spacing s give (s+h)×lines−s: with h=100, s=20 and 3
	/// lines that is 340, so a 1920 canvas leaves 1920−1400−340=180. layoutParams is indexed by
	/// mapSize−1.
	/// </summary>
	public override float GetAdBannerMaxHeight()
	{
		CoreController.LayoutParam[] layoutParams = m_CoreController.layoutParams;
		int mapSize = m_CoreController.levelInfo.mapSize;
		
		float ansBoxHeight = layoutParams[mapSize-1].answerSize.y;
		float spacingY = layoutParams[mapSize-1].spacing.y;
		float ansHeight = (spacingY + ansBoxHeight) * m_CoreController.CalcAnswerLineCount() - spacingY;

		float cntHeight = AY_Utils.GetCanvasRoot().GetComponent<RectTransform>().rect.height;
		float maxBannerHeight = cntHeight - m_CntHeightOutAnswer - ansHeight;

		return maxBannerHeight;
	}

	void UpdateAdBannerByEnter()
	{
		// The banner is shown only when its mode is show and its height fits the room above.
		if (GetAdBannerMode() == ADBannerMode.show && GetAdBannerMaxHeight() >= AY_AdsUtils.GetADBannerHeight())
		{
			AY_AdsUtils.ShowADBanner(true);
		}
	}

	void UpdateAdBannerByExit()
	{
		// The banner is hidden when its mode is hide or when it no longer fits the new level's
		// answer area.
		if (GetAdBannerMode() == ADBannerMode.hide || GetAdBannerMaxHeight() < AY_AdsUtils.GetADBannerHeight())
		{
			AY_AdsUtils.HideADBanner(true);
		}
	}
}

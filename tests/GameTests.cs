/*
 * Drives the word game end to end: each test starts GameApp on a fresh data folder, clicks through
 * the home, pack and level screens, then checks screens, dialogs and saved values. Swipes come
 * from the solver's paths for the board as it starts (Paths). They are turned into tile names and
 * fed to Loop as one press, a series of enters and a release. Solving a level therefore always
 * follows the order the solver returned. OpenLevel, WinLevel and NextPack move the UI on with
 * fixed Loop.Run waits, and they close optional dialogs only when those dialogs are open. Board
 * reads the shared CoreController instance, so it is only meaningful once a level is open.
 */
using System.Collections.Generic;
using RalbeVex.Private;
using RalbeVex.Public;
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
	/// <summary>
	/// The instance is read on every access rather than kept, so Board follows whichever level is
	/// open after a restart.
	/// </summary>
	static CoreController Board { get { return CoreController.instance; } }

	// GameApp on a fresh data folder.
	static void Start()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
	}

	// Home -> pack -> level `sub`, closing the first-run how-to-play and the board size dialogs.
	internal static void OpenLevel(int sub, int pack = 0)
	{
		Loop.Click("btn_MainLevel");
		Loop.Run(1f);
		// The pack button is found by its title text from levelMgr.packs, so pack must be a valid
		// index there.
		Loop.Click(GameApp.levelMgr.packs[pack].title);
		Loop.Run(1f);
		Loop.Click("Level " + sub);
		// The longer wait lets the play screen load before its dialogs are looked for; each
		// Dismiss does nothing when its dialog is absent.
		Loop.Run(3f);
		Dismiss("SizeMentionDialog");
		Dismiss("HowToPlayDialog");
	}

	static void Dismiss(string dialog)
	{
		// Clicks the dialog's own OK button only when that dialog is open, so callers need not
		// know whether a first-run dialog appeared.
		if (Harness.Dialog(dialog))
		{
			Loop.Click(dialog + "/btn_OK");
			Loop.Run(1f);
		}
	}

	// The path of each word on the board as the level starts, the words found in order.
	static List<List<CharVector2>> Paths()
	{
		LevelInfo info = Board.levelInfo;
		List<List<CharVector2>> paths = new List<List<CharVector2>>();
		// The solver fills the list passed by ref, using the level's words and its queue laid out
		// as an n-by-n grid, row 0 first; the grid is a new array, so the live board is not
		// touched.
		LevelFactory.GetSimpleLevelSolutionEntrance(ref paths, info.words, LevelTests.Map(info.queue), info.mapSize);
		return paths;
	}

	static void Swipe(params string[] tiles)
	{
		// Every press and enter must report success, or the test fails at the tile that broke the
		// swipe.
		Assert.True(Loop.Down(tiles[0]));
		for (int k = 1; k < tiles.Length; k++)
			Assert.True(Loop.Enter(tiles[k]));
		Loop.Up();
		// The two-second wait lets the found word clear and the letters above it fall before the
		// next swipe.
		Loop.Run(2f);
	}

	static void Swipe(List<CharVector2> path)
	{
		// Converts the solver's grid points into the tile names that Loop presses.
		Swipe(path.ConvertAll(p => p.ToPos()).ToArray());
	}

	static bool Revealed(int word)
	{
		// A word counts only when every one of its answer boxes is in state 2; a letter shown by a
		// hint is in state 1, as the hint test checks.
		return Board.GetAnswerBoxes(word).TrueForAll(b => b.state == 2);
	}

	internal static void SolveLevel()
	{
		// Paths is read once before the loop, so the words are swiped in the solver's order for
		// the board as it was at the start.
		foreach (List<CharVector2> path in Paths())
			Swipe(path);
		Loop.Run(2f);
	}

	// Closes the ad that a level win brought: AdMob's close button, the message ad's or the in-house ad's.
	static void CloseAd()
	{
		// The GUI buttons are tried first; the in-house ad's close button is clicked only when
		// neither of them was there.
		if (!Loop.Gui("Close") && !Loop.Gui("Later"))
			Loop.Click("AdImage/Close");
		Loop.Run(1f);
	}

	// Solves the level, closes the ad that follows and goes on from the win dialog.
	static void WinLevel()
	{
		SolveLevel();
		CloseAd();
		// The win dialog is still open after the ad; its OK leads either to the next level or to
		// the pack win screen.
		Loop.Click("WinSubLevelDialog/btn_OK");
		Loop.Run(3f);
	}

	static void NextPack()
	{
		Loop.Click("btn_NextPack");
		Loop.Run(4f);
		// The size dialog is closed if the new pack shows it.
		Dismiss("SizeMentionDialog");
	}

	static string Letter(int row, int col)
	{
		// Reads the letter shown on the tile at that row and column; an emptied cell shows
		// LevelInfo.NULL_CHAR.
		return Board.FindCharBtn(row, col).Character.text;
	}

	[Fact]
	public void HomeListsPacksAndLevelsWithProgress()
	{
		Start();
		Assert.Equal("HomeScreen", Harness.Screen());
		// A fresh start opens on the home screen, which shows the current hint count.
		Assert.Contains("HintCount: \"" + HintMgr.hintCount + "\"", Loop.Show());

		Loop.Click("btn_MainLevel");
		Loop.Run(1f);
		Assert.Equal("MainLevelScreen", Harness.Screen());
		string show = Loop.Show();
		PackInfo[] packs = GameApp.levelMgr.packs;
		// Replace strips carriage returns so that the newline match holds whatever line ending
		// Show uses.
		Assert.Contains("GridView/" + packs[0].title + "\n", show.Replace("\r", ""));
		Assert.Contains(packs[1].title + " (disabled)", show);
		// On a fresh start the first pack already counts one level reached, while the second pack
		// counts none.
		Assert.Contains("Progress: \"1/" + packs[0].levelCount + "\"", show);
		Assert.Contains("Progress: \"0/" + packs[1].levelCount + "\"", show);

		Loop.Click(packs[0].title);
		Loop.Run(1f);
		Assert.Equal("SubLevelScreen", Harness.Screen());
		show = Loop.Show();
		Assert.Contains("Level 1/Desc: \"Not solved yet\"", show);
		Assert.Contains("Level 2 (disabled)", show);
	}

	[Fact]
	public void SwipingEveryWordWinsTheLevelAndProgressSurvivesARestart()
	{
		// The same folder is used again for the restart below, so the progress checked there has
		// to come from saved data.
		string dir = Harness.NewDataDir();
		Harness.Start(dir, "GameApp");
		OpenLevel(1);
		Assert.Equal("PlayGroundScreen", Harness.Screen());
		List<List<CharVector2>> paths = Paths();

		// A wrong swipe (the first word backwards) is cancelled.
		List<CharVector2> back = new List<CharVector2>(paths[0]);
		back.Reverse();
		Swipe(back);
		Assert.False(Revealed(0));
		// The first tile still holds the first letter of word 0, so the cancelled swipe removed
		// nothing.
		Assert.Equal(Board.levelInfo.words[0][0].ToString(), Letter(paths[0][0].x, paths[0][0].y));

		Swipe(paths[0]);
		Assert.True(Revealed(0));
		Assert.False(Revealed(1));
		Swipe(paths[1]);
		Assert.True(Harness.Dialog("WinSubLevelDialog"));
		Loop.Click("btn_OK");
		Loop.Run(3f);
		Assert.Equal(2, Board.level);
		// Both the board and the player's top level move to 2 once level 1's two words are found.
		Assert.Equal(2, GameApp.player.TopLevel);

		// Level 2 (W M / E E, row 0 first): ME taken as 01-10 lets the E above 01 fall into it.
		Swipe("01", "10");
		Assert.True(Revealed(0));
		Assert.Equal("E", Letter(0, 1));
		Assert.Equal(LevelInfo.NULL_CHAR.ToString(), Letter(1, 1));

		// The restart reuses the folder, so the top level and the hint recorder entry for level 1
		// must both have been written.
		Harness.Start(dir, "GameApp");
		Assert.Equal(2, GameApp.player.TopLevel);
		Assert.Equal("q_0_0_1_1_0_1", AY_Data.GetString("hintrecorder", "1", "n"));
	}

	[Fact]
	public void ThreeTapsBringTheSwipeHint()
	{
		Start();
		OpenLevel(1);
		// Taps on the same tile, three times with no swipe, must open the swipe dialog.
		for (int i = 0; i < 3; i++)
		{
			Loop.Click("00");
			Loop.Run(0.5f);
		}
		Assert.True(Harness.Dialog("SwipeDialog"));
	}

	[Fact]
	public void TutorialLevelShowsTheGuideHand()
	{
		Start();
		OpenLevel(1);
		Loop.Run(1f);
		Assert.NotNull(Board.transform.Find("AnimLayer/GuideHand"));
		Assert.NotNull(Loop.Find("TutorialPrompt"));
	}

	[Fact]
	public void HintRevealsALetterAndSpendsAHint()
	{
		Start();
		// Hints are added first so that one can be spent whatever the starting count was.
		HintMgr.IncreaseHint(2, 3, "2_0", 0f);
		OpenLevel(1);
		int before = HintMgr.hintCount;
		Assert.True(Loop.Click("btn_Hint"));
		Loop.Run(1f);
		// The hint uncovers only the first box of word 0, which reaches state 1 and not the
		// revealed state 2.
		Assert.Equal(1, Board.GetAnswerBoxes(0)[0].state);
		Assert.Equal(before - 1, HintMgr.hintCount);
		Assert.Contains("HintCount: \"" + (before - 1) + "\"", Loop.Show());
	}

	[Fact]
	public void SolutionCostsHintsAndGuidesEachWordInTurn()
	{
		Start();
		HintMgr.IncreaseHint(20, 3, "20_0", 0f);
		OpenLevel(1);
		List<List<CharVector2>> paths = Paths();
		// Hints are used until the button disappears or CanUseHint is false; the count left
		// afterwards is the baseline for the solution's cost.
		while (Loop.Find("btn_Hint") != null && Board.CanUseHint())
			Loop.Click("btn_Hint");
		Loop.Run(1f);
		int before = HintMgr.hintCount;

		Assert.True(Loop.Click("btn_Solution"));
		Loop.Run(1f);
		Assert.True(Loop.Click("btn_OK"));
		Loop.Run(6f);
		// The solution costs sol_cost_hint from appparams, read with 0 as the fallback.
		Assert.Equal(before - AY_Data.GetInt("appparams", "sol_cost_hint", 0), HintMgr.hintCount);
		Assert.True(Board.inSolution);

		for (int i = 0; i < paths.Count; i++)
		{
			// The guided word's tiles keep the solution colour for the player to trace.
			CharVector2 first = paths[i][0];
			Assert.Equal("TileSolution", Board.FindCharBtn(first.x, first.y).m_Background.sprite.name);
			Swipe(paths[i]);
			// The longer wait lets the guide move on to the next word before its tiles are
			// checked.
			Loop.Run(4f);
			Assert.True(Revealed(i));
		}
		Assert.True(Harness.Dialog("WinSubLevelDialog"));
		// The next level has hints to use again: the used-up button gives way.
		Loop.Click("btn_OK");
		Loop.Run(3f);
		Assert.NotNull(Loop.Find("btn_Hint"));
		Assert.Null(Loop.Find("btn_HintOver"));
	}

	[Fact]
	public void ReloadResetsTheBoard()
	{
		Start();
		OpenLevel(1);
		List<List<CharVector2>> paths = Paths();
		Swipe(paths[0]);
		Assert.True(Revealed(0));
		// Reload hides word 0 again and puts its first letter back on its first tile.
		Loop.Click("btn_Reload");
		Loop.Run(3f);
		Assert.False(Revealed(0));
		CharVector2 first = paths[0][0];
		Assert.Equal(Board.levelInfo.words[0][0].ToString(), Letter(first.x, first.y));
	}

	[Fact]
	public void AllPacksWonAskTheQuestionnaireThenTheRatingAndEndOnTheFinishScreen()
	{
		Start();
		OpenLevel(1);
		WinLevel();
		WinLevel();
		Assert.Equal("WinMainLevelScreen", Harness.Screen());
		// The first pack's win screen shows its pack icon at the texture width checked here, and
		// it asks the questionnaire.
		Assert.Equal(8, Loop.Find("PackIcon").GetComponent<Image>().sprite.texture.width);
		Assert.True(Harness.Dialog("QuestionnaireDialog"));
		DemoTests.AnswerQuestionnaire();
		NextPack();
		Assert.Equal("Kitchen - 1", Loop.Find("PlayGroundScreen/Title").GetComponent<Text>().text);

		for (int i = 0; i < 3; i++)
			WinLevel();
		Assert.Equal("WinMainLevelScreen", Harness.Screen());
		Assert.True(Harness.Dialog("RateDialog"));
		Assert.True(Loop.Click("btn_Rate"));
		Loop.Run(1f);
		Assert.Contains(Loop.Logs, l => l.Contains("RateApp market://"));
		NextPack();

		WinLevel();
		// The last pack's second win ends on the finish screen rather than on a pack win screen.
		WinLevel();
		Assert.Equal("FinishGameScreen", Harness.Screen());
		Loop.Click("btn_Home");
		Loop.Run(1f);
		Assert.Equal("HomeScreen", Harness.Screen());

		// Once rated, a won pack (the test flag) asks no more.
		GameApp.player._win_main_panel_test = true;
		OpenLevel(1);
		WinLevel();
		Assert.Equal("WinMainLevelScreen", Harness.Screen());
		Assert.False(Harness.Dialog("RateDialog"));
	}

	[Fact]
	public void AStuckBoardShowsThePrompt()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir, "GameApp");
		// The top level is set to 3 and the app is restarted on the same folder, so the second
		// pack's first level opens as level 3.
		AY_Data.SetInt("apprecorder", "Level", 3, true);
		Harness.Start(dir, "GameApp");
		OpenLevel(1, 1);
		Assert.Equal(3, Board.level);

		// TEA taken from the middle leaves CUP and JAM no path.
		Swipe("20", "11", "21");
		Assert.True(Revealed(0));
		// The stuck bar has to show the localised StuckBar text.
		Assert.Contains("Stuck/Text: \"" + AY_Localization.GetText("StuckBar") + "\"", Loop.Show());
	}

	[Fact]
	public void ShippedAdsShowTheBannerInPlayAndAnInterstitialAfterTwoWins()
	{
		Start();
		Assert.True(HintMgr.hintCount > 0);
		// A fresh start gives the iap_vd_hint count from appparams.
		Assert.Equal(AY_Data.GetInt("appparams", "iap_vd_hint", 0), HintMgr.hintCount);
		OpenLevel(1);
		SolveLevel();
		// No interstitial or in-house ad follows the first win.
		Assert.False(AY_AdMob.IsInterstitialShow() || AY_ScreenAdsView.IsAdShowed());
		Loop.Click("btn_OK");
		Loop.Run(3f);
		// The banner shows during play on the next level and logs its show event.
		Assert.True(AY_AdMob.IsBannerAlreadyShow());
		Assert.Contains(Loop.Logs, l => l.Contains("adbanner_show"));
		SolveLevel();
		// The second win brings either an interstitial or an in-house ad.
		Assert.True(AY_AdMob.IsInterstitialShow() || AY_ScreenAdsView.IsAdShowed());
	}

	[Fact]
	public void BackAndEscapeGoBack()
	{
		Start();
		OpenLevel(1);
		Loop.Click("btn_Back");
		Loop.Run(1f);
		Assert.Equal("SubLevelScreen", Harness.Screen());
		// Back and Escape each go up one screen: from play to the level list, then the pack list,
		// then home.
		Loop.Key("Escape");
		Loop.Run(1f);
		Assert.Equal("MainLevelScreen", Harness.Screen());
		Loop.Key("Escape");
		Loop.Run(1f);
		Assert.Equal("HomeScreen", Harness.Screen());
	}

	[Fact]
	public void DailyPuzzleWinLeadsHomeAndRewardsOnce()
	{
		Start();
		int before = HintMgr.hintCount;
		Loop.Click("btn_DailyLevel");
		Loop.Run(3f);
		Dismiss("HowToPlayDialog");
		// The daily button opens the level that levelMgr reports as today's.
		Assert.Equal(GameApp.levelMgr.CurrentDailyLevel, Board.level);
		SolveLevel();
		Assert.True(Harness.Dialog("FinishDailyDialog"));
		Loop.Click("btn_OK");
		Loop.Run(2f);
		Assert.Equal("HomeScreen", Harness.Screen());
		int reward = AY_Data.GetInt("appparams", "dp_reward_hint", 0);
		// The dp_reward_hint reward from appparams is added once on the win.
		Assert.Equal(before + reward, HintMgr.hintCount);

		Loop.Click("btn_DailyLevel");
		Loop.Run(1f);
		// A second try opens the failed dialog and adds no hints.
		Assert.True(Harness.Dialog("DailyFailedDialog"));
		Assert.Equal(before + reward, HintMgr.hintCount);
	}

	[Fact]
	public void ShopClosesWithOneAfterAPurchaseOnly()
	{
		Start();
		Loop.Click("btn_Shop");
		Loop.Run(1f);
		int detail = -1;
		// The listener records the close detail; the value stays -1 if the shop never closes.
		AY_ViewManager.main.GetDialog("ShopDialog").onClose.AddListener(d => detail = d);
		Loop.Click("hint_1");
		Loop.Run(1f);
		int before = HintMgr.hintCount;
		Assert.True(Harness.Dialog("ShopDialog"));
		// Without test mode the tap leaves the shop open and the hint count unchanged.
		Assert.Equal(before, HintMgr.hintCount);

		// The purchase test mode asks this test whether the purchase succeeds.
		AY_IAPMgr.isTestMode = true;
		Loop.Click("hint_1");
		Loop.Run(0.1f);
		Assert.True(Loop.Gui("Success"));
		Loop.Run(1f);
		Assert.False(Harness.Dialog("ShopDialog"));
		Assert.Equal(1, detail);
		// A successful purchase closes the shop with detail 1 and adds 10 hints.
		Assert.Equal(before + 10, HintMgr.hintCount);
	}
}

/*
 * Checks the online features against the local game server: the leaderboard, remote level sync,
 * shared puzzles, share rewards, redeem codes and the demo scenes. Facebook identity comes from
 * environment variables that are set before a start and cleared after use, so later tests do not
 * inherit them. Requests copies the server's request log under its lock and filters it by
 * substring, which lets tests count calls before and after an action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalbeVex.Public;
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class OnlineTests
{
	static string TextOf(string path)
	{
		return Loop.Find(path).GetComponent<Text>().text;
	}

	static List<string> Requests(string what)
	{
		// The lock is held only while the matching entries are copied into a new list.
		lock (GameServer.Server.Requests)
			return GameServer.Server.Requests.Where(r => r.Contains(what)).ToList();
	}

	static string CreatePuzzle(string letters, string words)
	{
		Loop.Click("btn_CreatePuzzle");
		Loop.Run(1f);
		Loop.Type("LettersInput", letters);
		Loop.Type("WordsInput", words);
		Loop.Click("btn_Create");
		Loop.Run(1f);
		// Returns the create screen's message, which holds either the new puzzle's ID or an error.
		return TextOf("CreatePuzzleScreen/Message");
	}

	[Fact]
	public void LeaderBoardListsPlayerAndFriendsByLevel()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", "30001");
		// Friends are given as id:name pairs separated by commas.
		Environment.SetEnvironmentVariable("FB_FRIENDS", "30002:Ann,30003:Bob");
		Harness.Start(Harness.NewDataDir(), "GameApp");
		AY_Api.SetLargeFBData("30002", new Dictionary<string, int>() { { "Level", 7 } });
		AY_Data.SetInt("apprecorder", "Level", 4, true);
		Loop.Click("btn_LeaderBoard");
		Loop.Run(2f);
		// Cleared once the screen has loaded, so later tests start with no signed-in user.
		Environment.SetEnvironmentVariable("FB_FRIENDS", null);
		Environment.SetEnvironmentVariable("FB_USER_ID", null);

		Assert.Equal("LeaderBoardScreen", Harness.Screen());
		U_LBPrefab[] rows = Loop.Find("LBPool").GetComponentsInChildren<U_LBPrefab>(false);
		// Rows go highest level first: Ann's stored 7, the player's 3 while the local level is 4,
		// then Bob with no stored data at 0.
		Assert.Equal(new[] { "Ann:7", "Me:3", "Bob:0" }, rows.Select(r => r.m_NameText.text + ":" + r.m_LevelText.text).ToArray());

		Assert.True(Loop.Click("btn_Invite"));
		Loop.Run(1f);
		// Invite sends DoInviteBtnUpdate with True, which the event log shows.
		Assert.Contains("AY_EventDispatcher: " + GameEventType.DoInviteBtnUpdate + " True", Loop.Logs);
	}

	[Fact]
	public void RemoteLevelIsReadBackAsTheStoredLevelPlusOne()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", "40001");
		Harness.Start(Harness.NewDataDir(), "GameApp");
		// Level 2, stored remotely as 1 (PostRecoderToRemote keeps the level minus one).
		AY_Api.SetLargeFBData("40001", new Dictionary<string, int>() { { "Level", 1 } });
		AY_Data.SetInt("apprecorder", "Level", 2, true);
		Loop.Click("btn_LeaderBoard");
		Loop.Run(2f);
		Environment.SetEnvironmentVariable("FB_USER_ID", null);
		Loop.Click("btn_Back");
		Loop.Run(1f);

		// Replaying level 1 leaves the top level at 2, which the remote copy already holds.
		int sets = Requests("fbu=40001&").Count(r => r.Contains("a=set"));
		GameTests.OpenLevel(1);
		GameTests.SolveLevel();
		Assert.Equal(sets, Requests("fbu=40001&").Count(r => r.Contains("a=set")));
	}

	[Fact]
	public void CreatedPuzzleIsFetchedPlayedAndPassed()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		// Letters are given as rows separated by a space and words separated by commas; a success
		// message carries the ID after its prefix.
		string message = CreatePuzzle("AB CD", "AB, CD");
		Assert.StartsWith("Puzzle ID: ", message);
		string puzzleId = message.Substring("Puzzle ID: ".Length);

		Loop.Click("btn_Back");
		Loop.Run(1f);
		Loop.Click("btn_FetchPuzzle");
		Loop.Run(1f);
		Loop.Type("IdInput", puzzleId);
		Loop.Click("btn_OK");
		Loop.Run(2f);
		Assert.Equal("PlayGroundScreen", Harness.Screen());
		Assert.Equal(GameMode.Fetched, GameApp.Mode);
		// A fetch switches GameApp to Fetched mode and records the puzzle ID on the player.
		Assert.Equal(puzzleId, GameApp.player.fetchedPuzzleID);

		// AB lies on row 0; once it is found, CD falls onto row 0.
		for (int i = 0; i < 2; i++)
		{
			Loop.Down("00");
			Loop.Enter("01");
			Loop.Up();
			Loop.Run(3f);
		}
		Loop.Run(3f);
		// Passing sends exactly one passpuzzle request carrying this puzzle's ID.
		Assert.Single(Requests("passpuzzle={\"puzzle_id\":\"" + puzzleId + "\""));
		Loop.Click("btn_OK");
		Loop.Run(2f);
		Assert.Equal("CreatePuzzleScreen", Harness.Screen());
	}

	[Fact]
	public void UnsolvableOrEmptyPuzzleAndWrongIdAreRefused()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		int created = Requests("createpuzzle=").Count;
		Assert.StartsWith("This puzzle cannot be solved", CreatePuzzle("AB CD", "AD"));
		Assert.StartsWith("This puzzle cannot be solved", CreatePuzzle("", ""));
		// Refused puzzles never reach the server: the createpuzzle count is unchanged after both
		// attempts.
		Assert.Equal(created, Requests("createpuzzle=").Count);

		Loop.Click("btn_Back");
		Loop.Run(1f);
		Loop.Click("btn_FetchPuzzle");
		Loop.Run(1f);
		Loop.Type("IdInput", "nosuchid");
		Loop.Click("btn_OK");
		Loop.Run(2f);
		Assert.Contains("was not found", TextOf("FetchPuzzleDialog/Message"));
		// A wrong ID shows a not-found message in the fetch dialog and leaves the home screen
		// current.
		Assert.Equal("HomeScreen", Harness.Screen());
	}

	[Fact]
	public void OutOfHintsEachShareRewardsOnceThenTheShopOpens()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		// Spends every hint so that the level starts with none.
		HintMgr.DecreaseHint(HintMgr.hintCount);
		GameTests.OpenLevel(1);
		// The reward falls back to the parameters' default when appparams has no value for it.
		int reward = AY_Data.GetInt("appparams", "share_gift_hint", ParamsUtils.GetDefault<int>("share_gift_hint"));
		foreach (string button in new[] { "btn_ShareF", "btn_ShareT" })
		{
			Assert.True(Loop.Click("btn_MoreHint"));
			Loop.Run(1f);
			Loop.Click(button);
			Loop.Run(3f);
			Assert.Equal(reward, HintMgr.hintCount);
			// The rewarded hints are spent back to zero so that the next share is measured from
			// zero.
			for (int i = 0; i < reward; i++)
				Loop.Click("btn_Hint");
			Loop.Run(1f);
		}
		Assert.True(Loop.Click("btn_MoreHint"));
		Loop.Run(1f);
		// With both shares used, the more-hints button opens the shop.
		Assert.True(Harness.Dialog("ShopDialog"));
	}

	[Fact]
	public void RedeemCodeAddsItemsOnceAndUnknownCodeIsRefused()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		GameServer.Server.AddRedeem("FREEHINTS", "You got 10 hints!", "[{\"action\":\"get_item\",\"item_name\":\"hint\",\"value\":10}]");
		// One code grants 10 hints with a message; the other uses a super action worth 50.
		GameServer.Server.AddRedeem("SUPER", "", "[{\"action\":\"super\",\"item_name\":\"hint\",\"value\":50}]");
		int hints = AY_ItemMgr.GetItemCount("hint");
		List<int> results = new List<int>();
		foreach (string code in new[] { "FREEHINTS", "FREEHINTS", "NOSUCHCODE", "SUPER" })
		{
			AY_Redeem.FetchRedeem(code, results.Add);
			Loop.Run(2f);
			// Any OK prompt from the redeem is closed before the next code is tried.
			Loop.Gui("OK");
			Loop.Run(1f);
		}
		// The second FREEHINTS and the unknown code both report 4, while the first FREEHINTS and
		// SUPER report 0.
		Assert.Equal(new[] { 0, 4, 4, 0 }, results.ToArray());
		Assert.Equal(hints + 10 + 50, AY_ItemMgr.GetItemCount("hint"));
		// The super action also sets is_removeads in sys to 1.
		Assert.Equal(1, AY_Data.GetInt("sys", "is_removeads", 0));
	}

	[Fact]
	public void DemoScenesReachFacebookAndPlayerData()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Facebook_Test");
		foreach (string button in new[] { "Share", "Login", "Invite all friend", "Invite One", "AskFor all", "AskFor one", "Send all", "Send one", "GetAppRequest" })
		{
			Loop.Gui(button);
			Loop.Run(0.5f);
		}
		Assert.Contains(Loop.Logs, l => l.Contains("InviteFriends True"));
		// Only the log lines are checked, and exactly two of them must report a successful send.
		Assert.Equal(2, Loop.Logs.Count(l => l.Contains("SendObject True")));

		int fb2 = Requests("POST /fb2/").Count;
		Harness.Start(Harness.NewDataDir(), "Test");
		Assert.Contains("google", Loop.Logs);
		Loop.Gui("testtesttesttesttest");
		Loop.Run(1f);
		Loop.Gui("GetFBData");
		Loop.Run(1f);
		// The Test scene adds two /fb2/ posts by the end of its clicks, and the log shows the
		// level data it read back.
		Assert.Equal(fb2 + 2, Requests("POST /fb2/").Count);
		Assert.Contains(Loop.Logs, l => l.Contains("\"FACEBOOK_USER_ID\":{\"level\":\"1\",\"level1\":\"1\"}"));
	}
}

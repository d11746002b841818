using System.Collections.Generic;
using SimpleJSON;
using UnityEngine.StandIn;
using Xunit;

public class LevelTests
{
	internal static char[,] Map(string queue)
	{
		int n = (int)System.Math.Round(System.Math.Sqrt(queue.Length));
		char[,] map = new char[n, n];
		for (int i = 0; i < queue.Length; i++)
			map[i / n, i % n] = queue[i];
		return map;
	}

	// Replays the solver's paths with CoreController's rules, written out here on their own.
	static void AssertReplays(string queue, string[] words)
	{
		char[,] map = Map(queue);
		int n = map.GetLength(0);
		List<List<CharVector2>> solution = new List<List<CharVector2>>();
		LevelFactory.GetSimpleLevelSolutionEntrance(ref solution, words, map, n);
		Assert.Equal(words.Length, solution.Count);
		Assert.Equal(Map(queue), map);
		for (int w = 0; w < words.Length; w++)
		{
			string spelled = string.Empty;
			List<CharVector2> path = solution[w];
			for (int i = 0; i < path.Count; i++)
			{
				CharVector2 p = path[i];
				Assert.True(map[p.x, p.y] != LevelInfo.NULL_CHAR && map[p.x, p.y] != LevelInfo.PLACEHOLDER_CHAR);
				Assert.Equal(i, path.IndexOf(p));
				if (i > 0)
				{
					CharVector2 q = path[i - 1];
					int dr = p.x - q.x, dc = p.y - q.y;
					// Same column: row +-1. Next column: same row, or row+1 from an odd column, row-1 from an even one.
					Assert.True(dc == 0 ? dr * dr == 1 : dc * dc == 1 && (dr == 0 || dr == (q.y % 2 == 1 ? 1 : -1)), queue + " " + words[w]);
				}
				spelled += map[p.x, p.y];
			}
			Assert.Equal(words[w], spelled);
			foreach (CharVector2 p in path)
				map[p.x, p.y] = LevelInfo.NULL_CHAR;
			// Each column's letters keep their order and fill its lowest non-placeholder cells.
			for (int c = 0; c < n; c++)
			{
				Queue<char> letters = new Queue<char>();
				for (int r = 0; r < n; r++)
					if (map[r, c] != LevelInfo.NULL_CHAR && map[r, c] != LevelInfo.PLACEHOLDER_CHAR)
						letters.Enqueue(map[r, c]);
				for (int r = 0; r < n; r++)
					if (map[r, c] != LevelInfo.PLACEHOLDER_CHAR)
						map[r, c] = letters.Count > 0 ? letters.Dequeue() : LevelInfo.NULL_CHAR;
			}
		}
	}

	[Fact]
	public void SolverPathsReplayOnTheBoardRules()
	{
		// Row 0 first. "CB": even column 0 reaches row-1 diagonally; "BC": odd column 1 reaches row+1.
		AssertReplays("ABCD", new[] { "CB", "AD" });
		AssertReplays("ABCD", new[] { "BC", "AD" });
		// Y falls past the placeholder at (1,1) onto (0,1) once X is gone; only then is "AYB" a path.
		AssertReplays("AXB" + "C#D" + "EYF", new[] { "X", "AYB", "CE", "DF" });
	}

	[Fact]
	public void StuckOnlyWhenTheRemainingWordsCannotAllBeFound()
	{
		char[,] map = Map("ABCD");
		// Each word alone is on the board, but finding either removes the A the other needs.
		Assert.True(LevelFactory.ifMapStuck(map, 2, new List<string> { "AB", "AC" }));
		Assert.False(LevelFactory.ifMapStuck(map, 2, new List<string> { "BD", "AC" }));
		// Any order counts: "AYB" needs "X" found first. Without "X" left to find, Y never comes down.
		Assert.False(LevelFactory.ifMapStuck(Map("AXB" + "C#D" + "EYF"), 3, new List<string> { "AYB", "X" }));
		Assert.True(LevelFactory.ifMapStuck(Map("AXB" + "C#D" + "EYF"), 3, new List<string> { "AYB" }));
		List<List<CharVector2>> solution = new List<List<CharVector2>>();
		LevelFactory.GetSimpleLevelSolutionEntrance(ref solution, new[] { "AD" }, map, 2);
		Assert.Empty(solution);
	}

	[Fact]
	public void LevelNumberingRoundTripsAcrossPackBorders()
	{
		Loop.Reset(Harness.NewDataDir());
		LevelMgr mgr = new LevelMgr();
		Assert.Equal(new[] { 2, 3, 2 }, System.Array.ConvertAll(mgr.packs, p => p.levelCount));
		Assert.Equal(new[] { 2f, 3f, 4f }, System.Array.ConvertAll(mgr.packs, p => p.size.x));
		for (int level = 1; level <= mgr.levelCount + 1; level++)
		{
			int pack, sub;
			mgr.ConvertToPackAndSubLevel(level, out pack, out sub);
			Assert.Equal(level, mgr.ConvertToLevel(pack, sub));
		}
		Assert.True(mgr.IsLastLevelOfPack(2));
		Assert.Equal(2, mgr.ConvertToPack(3));
		Assert.Equal(1, mgr.ConvertToSubLevel(3));
		Assert.Equal(3, mgr.ConvertToPack(mgr.levelCount + 1));
		Assert.Equal("TEA", new LevelInfo(mgr.GetLevelInfo("levels", mgr.ConvertToLevel(2, 1)), 3).words[0]);
	}

	[Fact]
	public void EveryShippedLevelIsSolvable()
	{
		Loop.Reset(Harness.NewDataDir());
		LevelMgr mgr = new LevelMgr();
		List<JSONNode> levels = new List<JSONNode>();
		for (int level = 1; level <= mgr.levelCount; level++)
			levels.Add(mgr.GetLevelInfo("levels", level));
		Assert.True(mgr.IsReasonableDailyLevel);
		for (int day = mgr.CurrentDailyLevel; day < mgr.CurrentDailyLevel + 2; day++)
			levels.Add(mgr.GetLevelInfo("levels_daily", day));
		foreach (JSONNode json in levels)
		{
			LevelInfo info = new LevelInfo(json, 1);
			AssertReplays(info.queue, info.words);
		}
	}
}

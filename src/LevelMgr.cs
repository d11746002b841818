using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using RalbeVex.Public;

/// <summary>
/// The level database, read from Resources/Data/levels (packs in order:
/// {"packs": [{"title": "...", "score": 10, "levels": [level, ...]}, ...]}) and
/// Resources/Data/levels_daily ({"start": "yyyy-MM-dd", "levels": [level, ...]}); a level is the
/// LevelInfo JSON, with an optional "solved" share in percent. Global level numbers run over the
/// packs in order: level 1 is pack 1 sub-level 1; a level past the last one belongs to the last pack.
/// Daily puzzle n is the puzzle of day n counted from "start" (day 1); the daily levels repeat in turn.
/// </summary>
public class LevelMgr
{
	PackInfo[] _packs;
	List<JSONNode> levels = new List<JSONNode>();
	List<JSONNode> packNodes = new List<JSONNode>();
	List<JSONNode> dailyLevels = new List<JSONNode>();
	DateTime dailyStart;

	public LevelMgr()
	{
		JSONNode data = JSONNode.Parse(AY_File.ReadFromResources("Data/levels")) ?? new JSONClass();
		_packs = new PackInfo[data["packs"].Count];
		for (int i = 0; i < _packs.Length; i++)
		{
			JSONNode pack = data["packs"][i];
			int mapSize = new LevelInfo(pack["levels"][0], 0).mapSize;
			_packs[i] = new PackInfo();
			_packs[i].title = pack["title"].Value;
			_packs[i].score = pack["score"].AsInt;
			_packs[i].levelCount = pack["levels"].Count;
			_packs[i].size = new Vector2(mapSize, mapSize);
			packNodes.Add(pack);
			foreach (JSONNode level in pack["levels"].Childs)
			{
				levels.Add(level);
			}
		}

		JSONNode daily = JSONNode.Parse(AY_File.ReadFromResources("Data/levels_daily")) ?? new JSONClass();
		dailyLevels.AddRange(daily["levels"].Childs);
		DateTime.TryParse(daily["start"].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dailyStart);
	}

	public PackInfo[] packs { get { return _packs; } }
	public int packCount { get { return _packs.Length; } }
	public int levelCount { get { return levels.Count; } }

	int LevelsBefore(int pack)
	{
		int count = 0;
		for (int i = 0; i < pack - 1 && i < _packs.Length; i++)
		{
			count += _packs[i].levelCount;
		}
		return count;
	}

	public int ConvertToPack(int level)
	{
		int pack = 1;
		while (pack < _packs.Length && level > LevelsBefore(pack + 1))
		{
			pack++;
		}
		return pack;
	}

	public int ConvertToSubLevel(int level)
	{
		return level - LevelsBefore(ConvertToPack(level));
	}

	public int ConvertToLevel(int pack, int subLevel)
	{
		return LevelsBefore(pack) + subLevel;
	}

	public void ConvertToPackAndSubLevel(int level, out int pack, out int subLevel)
	{
		pack = ConvertToPack(level);
		subLevel = ConvertToSubLevel(level);
	}

	public bool IsLastLevelOfPack(int level)
	{
		return ConvertToSubLevel(level) == _packs[ConvertToPack(level) - 1].levelCount;
	}

	/// <summary>levelScore: what a level of the pack gives; totalScore: the sum up to this level.</summary>
	public void ScoreGetByLevel(int pack, int subLevel, out int levelScore, out int totalScore)
	{
		levelScore = _packs[Mathf.Clamp(pack, 1, _packs.Length) - 1].score;
		totalScore = 0;
		for (int level = 1; level <= ConvertToLevel(pack, subLevel); level++)
		{
			totalScore += _packs[ConvertToPack(level) - 1].score;
		}
	}

	/// <summary>The level JSON: "levels" by global level number (clamped to the shipped ones), "levels_daily" by daily number.</summary>
	public JSONNode GetLevelInfo(string category, int level)
	{
		if (category == "levels_daily")
		{
			int count = dailyLevels.Count;
			return count == 0 ? new JSONClass() : dailyLevels[((level - 1) % count + count) % count];
		}
		return levels[Mathf.Clamp(level, 1, levels.Count) - 1];
	}

	public float SolvePercentGet(int level)
	{
		return GetLevelInfo("levels", level)["solved"].AsFloat;
	}

	public string GetMainLevelTitle(int pack)
	{
		return _packs[Mathf.Clamp(pack, 1, _packs.Length) - 1].title;
	}

	/// <summary>The pack's title under the key tag when its data has one, else its title.</summary>
	public string GetSpecialMainLevelTitle(string tag, int pack)
	{
		JSONNode title = packNodes[Mathf.Clamp(pack, 1, _packs.Length) - 1][tag];
		return title == null ? GetMainLevelTitle(pack) : title.Value;
	}

	public int CurrentDailyLevel
	{
		get { return (DateTime.Now.Date - dailyStart.Date).Days + 1; }
	}

	public bool IsReasonableDailyLevel
	{
		get { return CurrentDailyLevel >= 1; }
	}

	public bool IsEffectiveDailyLevel
	{
		get { return IsReasonableDailyLevel && dailyLevels.Count > 0 && !IsCurrentLevelFinished; }
	}

	public bool IsCurrentLevelFinished
	{
		get { return GameApp.player != null && CurrentDailyLevel <= GameApp.player.DailyTopFinishedLevel; }
	}

	/// <summary>Days before the first run count as neither reached nor finished.</summary>
	public int InitTopReachedLevel
	{
		get { return CurrentDailyLevel - 1; }
	}

	public int InitTopFinishedLevel
	{
		get { return CurrentDailyLevel - 1; }
	}
}

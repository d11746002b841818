using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using SYVORIX.UIFrame;
using RalbeVex.Public;

/// <summary>
/// The player enters a puzzle as a level is written: the board's letters row by row, row 0
/// first (LevelInfo.queue, 2x2 to 7x7), and its words. A puzzle whose words can be swiped in
/// order (LevelFactory) is sent to the puzzle service and its id shown; any other is refused.
/// </summary>
public class CreatePuzzleScreen : AY_ScreenView
{
	public InputField m_LettersInput;
	public InputField m_WordsInput;
	public Text m_MessageText;

	protected override void InitButton()
	{
		BtnActions.Add("btn_Create", BtnCreate);
		BtnActions.Add("btn_Back", BtnBack);
		BtnActions.Add("btn_AndroidBack", BtnBack);
		base.InitButton();
	}

	void BtnBack()
	{
		viewManager.GotoScreenBack("HomeScreen");
	}

	void BtnCreate()
	{
		LevelInfo levelInfo = ReadPuzzle();
		if (levelInfo == null)
		{
			m_MessageText.text = "This puzzle cannot be solved. Enter N x N letters (N from 2 to 7) and words that can be swiped on them in order.";
			return;
		}
		m_MessageText.text = string.Empty;
		SetDisable();
		AY_ViewManager.SetLoadingHud(true);
		AY_Puzzle.CreatePuzzle(levelInfo.ToJson().ToString(), (puzzleId) =>
		{
			AY_ViewManager.SetLoadingHud(false);
			SetEnable();
			m_MessageText.text = puzzleId == null ? "Please check your network and try again later." : "Puzzle ID: " + puzzleId;
		});
	}

	/// <summary>
	/// The entered puzzle, or null when it is empty, malformed or not solvable.
	/// </summary>
	LevelInfo ReadPuzzle()
	{
		string queue = string.Concat(m_LettersInput.text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries)).ToUpperInvariant();
		string[] words = m_WordsInput.text.ToUpperInvariant().Split(new char[] { ',', ' ', ';', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		int mapSize = Mathf.RoundToInt(Mathf.Sqrt(queue.Length));
		if (words.Length == 0 || mapSize < 2 || mapSize > 7 || mapSize * mapSize != queue.Length || !IsLetters(queue, true))
		{
			return null;
		}
		SimpleJSON.JSONClass json = new SimpleJSON.JSONClass();
		SimpleJSON.JSONArray wordArray = new SimpleJSON.JSONArray();
		foreach (string word in words)
		{
			if (!IsLetters(word, false))
			{
				return null;
			}
			wordArray.Add(word);
		}
		json["queue"] = queue;
		json["words"] = wordArray;
		LevelInfo levelInfo = new LevelInfo(json, 1);

		char[,] map = new char[mapSize, mapSize];
		for (int i = 0; i < mapSize * mapSize; i++)
		{
			map[i / mapSize, i % mapSize] = queue[i];
		}
		List<List<CharVector2>> solution = new List<List<CharVector2>>();
		LevelFactory.GetSimpleLevelSolutionEntrance(ref solution, levelInfo.words, map, mapSize);
		return solution.Count == words.Length ? levelInfo : null;
	}

	static bool IsLetters(string text, bool allowPlaceholder)
	{
		foreach (char c in text)
		{
			if (!char.IsLetter(c) && !(allowPlaceholder && c == LevelInfo.PLACEHOLDER_CHAR))
			{
				return false;
			}
		}
		return true;
	}
}

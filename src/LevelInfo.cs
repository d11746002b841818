using System;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// One level (also the format of created and fetched puzzles). JSON:
/// {"queue": "<mapSize * mapSize letters, row 0 first, '#' for a hole>", "words": ["ICE CREAM", "DOG!"], "trace": "Food"}.
/// "words" are the answers as shown; their playable letters (neither space nor punctuation) are what
/// the player swipes. Everything else is derived.
/// </summary>
public class LevelInfo
{
	public const char NULL_CHAR = ' ';
	public const char PLACEHOLDER_CHAR = '#';
	public const char SPACE_CHAR = ' ';
	public static readonly HashSet<string> PUNCTUATION_SET = new HashSet<string>() { ".", ",", "!", "?", "'", "-", ":", ";", "&", "\"" };

	/// <summary>The real shape of the board: x rows and y columns holding a cell, length cells.</summary>
	public class SizeInfo
	{
		public int x;
		public int y;
		public int length;

		public SizeInfo(int x, int y, int length)
		{
			this.x = x;
			this.y = y;
			this.length = length;
		}

		public static bool operator ==(SizeInfo a, SizeInfo b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
			{
				return ReferenceEquals(a, b);
			}
			return a.x == b.x && a.y == b.y && a.length == b.length;
		}

		public static bool operator !=(SizeInfo a, SizeInfo b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj as SizeInfo;
		}

		public override int GetHashCode()
		{
			return (x * 8 + y) * 64 + length;
		}
	}

	public int mapSize;
	public string queue = string.Empty;
	public string[] words = new string[0];
	public string[] wordsOrig = new string[0];
	public int[][] charIndicesInOrig = new int[0][];
	public int placeholderSize;
	public SizeInfo mapSizeInfo = new SizeInfo(0, 0, 0);
	public string trace = string.Empty;

	public LevelInfo()
	{
	}

	public LevelInfo(JSONNode json, int level)
	{
		FromJson(json);
	}

	public void FromJson(JSONNode json)
	{
		queue = json["queue"].Value;
		trace = json["trace"].Value;
		mapSize = (int)Math.Round(Math.Sqrt(queue.Length));

		int count = json["words"].Count;
		wordsOrig = new string[count];
		words = new string[count];
		charIndicesInOrig = new int[count][];
		for (int i = 0; i < count; i++)
		{
			wordsOrig[i] = json["words"][i].Value;
			List<int> indices = new List<int>();
			string letters = string.Empty;
			for (int k = 0; k < wordsOrig[i].Length; k++)
			{
				string c = wordsOrig[i][k].ToString();
				if (wordsOrig[i][k] != SPACE_CHAR && !PUNCTUATION_SET.Contains(c))
				{
					indices.Add(k);
					letters += c;
				}
			}
			words[i] = letters;
			charIndicesInOrig[i] = indices.ToArray();
		}

		placeholderSize = 0;
		int rows = 0;
		int cols = 0;
		for (int r = 0; r < mapSize; r++)
		{
			bool rowUsed = false;
			bool colUsed = false;
			for (int k = 0; k < mapSize; k++)
			{
				rowUsed |= queue[r * mapSize + k] != PLACEHOLDER_CHAR;
				colUsed |= queue[k * mapSize + r] != PLACEHOLDER_CHAR;
				if (queue[r * mapSize + k] == PLACEHOLDER_CHAR)
				{
					placeholderSize++;
				}
			}
			rows += rowUsed ? 1 : 0;
			cols += colUsed ? 1 : 0;
		}
		mapSizeInfo = new SizeInfo(rows, cols, mapSize * mapSize - placeholderSize);
	}

	public JSONNode ToJson()
	{
		JSONClass json = new JSONClass();
		JSONArray array = new JSONArray();
		foreach (string word in wordsOrig)
		{
			array.Add(word);
		}
		json["queue"] = queue;
		json["words"] = array;
		json["trace"] = trace;
		return json;
	}
}

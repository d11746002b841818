using System.Collections.Generic;

/// <summary>
/// Solver and stuck test, with CoreController's board rules: map[row, col]; a path steps to one of
/// the six hex neighbours (same column, row +-1; next column, same row or row +1 from an odd
/// column, row -1 from an even one), uses each tile once, and never a NULL_CHAR or PLACEHOLDER_CHAR
/// tile. A found word's tiles become NULL_CHAR and each column falls toward row 0, past
/// placeholders, which never move. Neither method changes the map it is given.
/// </summary>
public static class LevelFactory
{
	/// <summary>
	/// Fills solution with one path per word, valid when the words are found in index order.
	/// Leaves it empty when the words cannot be found in that order.
	/// </summary>
	public static void GetSimpleLevelSolutionEntrance(ref List<List<CharVector2>> solution, string[] words, char[,] map, int mapSize)
	{
		solution.Clear();
		SolveInOrder(solution, words, map, mapSize);
	}

	/// <summary>True when the remaining words can no longer all be found, in any order.</summary>
	public static bool ifMapStuck(char[,] map, int mapSize, List<string> words)
	{
		return !CanClear(map, mapSize, new List<string>(words), new HashSet<string>());
	}

	static bool SolveInOrder(List<List<CharVector2>> solution, string[] words, char[,] map, int mapSize)
	{
		if (solution.Count == words.Length)
		{
			return true;
		}
		foreach (List<CharVector2> path in FindPaths(map, mapSize, words[solution.Count]))
		{
			solution.Add(path);
			if (SolveInOrder(solution, words, RemoveAndFall(map, mapSize, path), mapSize))
			{
				return true;
			}
			solution.RemoveAt(solution.Count - 1);
		}
		return false;
	}

	static bool CanClear(char[,] map, int mapSize, List<string> words, HashSet<string> failed)
	{
		if (words.Count == 0)
		{
			return true;
		}
		words.Sort(string.CompareOrdinal);
		string key = new string(Flatten(map, mapSize)) + "|" + string.Join(",", words);
		if (failed.Contains(key))
		{
			return false;
		}
		for (int i = 0; i < words.Count; i++)
		{
			if (i > 0 && words[i] == words[i - 1])
			{
				continue;
			}
			List<string> rest = new List<string>(words);
			rest.RemoveAt(i);
			foreach (List<CharVector2> path in FindPaths(map, mapSize, words[i]))
			{
				if (CanClear(RemoveAndFall(map, mapSize, path), mapSize, rest, failed))
				{
					return true;
				}
			}
		}
		failed.Add(key);
		return false;
	}

	static char[] Flatten(char[,] map, int mapSize)
	{
		char[] cells = new char[mapSize * mapSize];
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i] = map[i / mapSize, i % mapSize];
		}
		return cells;
	}

	/// <summary>Every path spelling word on the map.</summary>
	static List<List<CharVector2>> FindPaths(char[,] map, int mapSize, string word)
	{
		List<List<CharVector2>> paths = new List<List<CharVector2>>();
		if (string.IsNullOrEmpty(word))
		{
			return paths;
		}
		List<CharVector2> path = new List<CharVector2>();
		for (int row = 0; row < mapSize; row++)
		{
			for (int col = 0; col < mapSize; col++)
			{
				Extend(map, mapSize, word, row, col, path, paths);
			}
		}
		return paths;
	}

	static void Extend(char[,] map, int mapSize, string word, int row, int col, List<CharVector2> path, List<List<CharVector2>> paths)
	{
		if (map[row, col] != word[path.Count] || map[row, col] == LevelInfo.NULL_CHAR || map[row, col] == LevelInfo.PLACEHOLDER_CHAR
			|| path.Contains(new CharVector2(row, col)))
		{
			return;
		}
		path.Add(new CharVector2(row, col));
		if (path.Count == word.Length)
		{
			paths.Add(new List<CharVector2>(path));
		}
		else
		{
			for (int r = row - 1; r <= row + 1; r++)
			{
				for (int c = col - 1; c <= col + 1; c++)
				{
					if (r >= 0 && c >= 0 && r < mapSize && c < mapSize && IsNeighbour(row, col, r, c))
					{
						Extend(map, mapSize, word, r, c, path, paths);
					}
				}
			}
		}
		path.RemoveAt(path.Count - 1);
	}

	/// <summary>CoreController's ifNear + FilterTwoDirections, seen from the tile the path leaves.</summary>
	static bool IsNeighbour(int row, int col, int toRow, int toCol)
	{
		int dr = toRow - row;
		int dc = toCol - col;
		if (dc == 0)
		{
			return dr == 1 || dr == -1;
		}
		if (dc != 1 && dc != -1)
		{
			return false;
		}
		return dr == 0 || dr == (col % 2 == 1 ? 1 : -1);
	}

	/// <summary>A copy of map with the path's tiles removed and the columns fallen, as CoreController.CharFall does.</summary>
	static char[,] RemoveAndFall(char[,] map, int mapSize, List<CharVector2> path)
	{
		char[,] next = (char[,])map.Clone();
		foreach (CharVector2 cell in path)
		{
			next[cell.x, cell.y] = LevelInfo.NULL_CHAR;
		}
		for (int col = 0; col < mapSize; col++)
		{
			for (int row = 0; row < mapSize - 1; row++)
			{
				if (next[row, col] != LevelInfo.NULL_CHAR)
				{
					continue;
				}
				for (int k = row + 1; k < mapSize; k++)
				{
					if (next[k, col] != LevelInfo.NULL_CHAR && next[k, col] != LevelInfo.PLACEHOLDER_CHAR)
					{
						next[row, col] = next[k, col];
						next[k, col] = LevelInfo.NULL_CHAR;
						break;
					}
				}
			}
		}
		return next;
	}
}

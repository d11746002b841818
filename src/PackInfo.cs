using UnityEngine;

/// <summary>
/// One pack of levels: its title, grid size (x columns, y rows), number of levels and the score each
/// of its levels gives.
/// </summary>
public class PackInfo
{
	public string title;
	public Vector2 size;
	public int levelCount;
	public int score;
}

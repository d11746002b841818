/// <summary>
/// A pack's or sub-level's state in the level lists.
/// </summary>
public enum LevelProgressState
{
	NotStarted = 0,
	AtPlaying = 1,
	Finished = 2,
}

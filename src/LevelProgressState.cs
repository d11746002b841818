/// <summary>
/// A sub-level's state in the level list; the values match the literal 0/1/2 MainLevelScreen stores.
/// </summary>
public enum LevelProgressState
{
	NotStarted = 0,
	AtPlaying = 1,
	Finished = 2,
}

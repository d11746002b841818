/*
 * Key names for values stored through AY_Data in categories such as "apprecorder" and
 * "eventrecorder". Changing a string value orphans any data saved under the old key.
 */
using UnityEngine;
using RalbeVex.Public;

public abstract class RecordKey
{
    public const string Level = "Level";
    public const string DailyTopReachedLevel = "DailyTopReachedLevel";
    public const string DailyTopFinishedLevel = "DailyTopFinishedLevel";

    public const string VersionRun = "VersionRun";
    public const string QuCmpl = "QuCmpl";//完成問卷

	public const string FirstRun = "FirstRun";
	public const string SwipeMention = "SwipeMention";
	/// <summary>
	/// The stored key is "StackMention", so keep this string as it is.
	/// </summary>
	public const string StuckMention = "StackMention";
	public const string FirstHTP = "FirstHTP";
	public const string SizeMention = "SizeMention";
    public const string NotificationRequestPop = "NotificationRequestPop";
    public const string HaveClickRate = "HaveClickRate";
    public const string HaveClickEmailWithRate = "HaveClickEmailWithRate";

    public const string FBShareOnce = "FBShare";
    public const string TwitterShareOnce = "TwitterShare";
    /// <summary>
    /// Used as a prefix joined with a stage index, as in "ShareIndex3".
    /// </summary>
    public const string ShareStage = "ShareIndex";//分享第Ｘ包過完
}

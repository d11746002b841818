using UnityEngine.Events;
using RalbeVex.Public;

/// <summary>
/// The player's hints: kept as the item "hint" that the shop's goods deliver through AY_ItemMgr.
/// The events carry the number of hints added or taken.
/// </summary>
public static class HintMgr
{
	public const string HINT_ITEM = "hint";

	public static UnityEvent<int> onHintIncrease = new UnityEvent<int>();
	public static UnityEvent<int> onHintDecrease = new UnityEvent<int>();

	public static int hintCount
	{
		get { return AY_ItemMgr.GetItemCount(HINT_ITEM); }
	}

	/// <summary>source is an AY_ItemMgr.GET_ITEM_SOURCE_* value.</summary>
	public static void IncreaseHint(int count, int source, string detail, float alertDelay)
	{
		AY_ItemMgr.ReceiveItem(HINT_ITEM, count, null, source);
		onHintIncrease.Invoke(count);
	}

	public static void DecreaseHint(int count)
	{
		AY_ItemMgr.ConsumeItem(HINT_ITEM, count, null);
		onHintDecrease.Invoke(count);
	}
}

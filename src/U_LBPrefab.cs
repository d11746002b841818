using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;

/// <summary>
/// One leaderboard row: rank, name and the "Level" value.
/// </summary>
public class U_LBPrefab : MonoBehaviour
{
	public Text m_RankText;
	public Text m_NameText;
	public Text m_LevelText;

	public static void Update(U_LBPrefab row, FBFriend friend, int rank)
	{
		string level;
		row.m_RankText.text = rank.ToString();
		row.m_NameText.text = friend.name;
		row.m_LevelText.text = friend.property.TryGetValue(RecordKey.Level, out level) ? level : "0";
	}
}

using SYVORIX;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A pack's grid item (MainLevelScreen): shows the "progress" the screen put in the item data.
/// </summary>
public class PackItemView : MonoBehaviour
{
	[SerializeField] private Text m_Progress;

	private void SetGridItem(AY_GridView.GridItem item)
	{
		if (item.data != null)
		{
			m_Progress.text = (string)item.data["progress"];
		}
	}
}

using UnityEngine.UI;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// The frame's button. Views bind it by its GameObject name like any Button (AY_View.InitButton).
	/// </summary>
	public class AY_Button : Button
	{
	}
}

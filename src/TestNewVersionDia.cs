using UnityEngine;

/// <summary>
/// While ifShow is set, a GUI button pops up the NewVersionDialog view by its definition name.
/// </summary>
public class TestNewVersionDia : MonoBehaviour {

	public bool ifShow;

	void OnGUI()
	{
		if (ifShow)
		{
			if(GUILayout.Button("show NewVersionDia"))
			{
		        SYVORIX.UIFrame.AY_ViewManager.main.PopupDialogByDef("NewVersionDialog");
            }
		}
	}
}

using UnityEngine;

/// <summary>
/// While if_show is set, a GUI button pops up the dialog defined as QuestionnaireDialog.
/// </summary>
public class TestQuestionnaireDialog : MonoBehaviour {

	public bool if_show;

	void OnGUI()
	{
		if (if_show)
		{
			if(GUILayout.Button("Test Questionnaire Dialog"))
			{
		        SYVORIX.UIFrame.AY_ViewManager.main.PopupDialogByDef("QuestionnaireDialog");
            }
		}
	}
}

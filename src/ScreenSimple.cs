/*
 * Start screen with three GUI buttons: go forward to ScreenSimple2 or ScreenAudioTest, or pop up
 * DialogSimple.
 */
using UnityEngine;
using SYVORIX.UIFrame;

public class ScreenSimple : AY_ScreenView {

    private bool drawgui = true;
    public override void OnInit()
    {
        base.OnInit();
        drawgui = true;
    }
	void OnGUI()
    {
        if (drawgui)
        {
            if (GUILayout.Button("Goto Screen"))
            {
                viewManager.GotoScreen("ScreenSimple2", AY_Tween.Hash("name", SCREEN_FORWARD));
                // Both screen changes hide this GUI, but the dialog button leaves it drawn.
                drawgui = false;
            }

            if (GUILayout.Button("Popup Dialog"))
            {
                viewManager.PopupDialog("DialogSimple", AY_Tween.Hash("name", DIALOG_OPEN));
            }

			if(GUILayout.Button("Audio Manager Test"))
			{
				viewManager.GotoScreen("ScreenAudioTest", AY_Tween.Hash("name", SCREEN_FORWARD));
				drawgui = false;
			}
        }
    }
}

/*
 * Second test screen: its one Back button returns to ScreenSimple with the back transition and
 * stops drawing until OnInit runs again.
 */
using UnityEngine;
using SYVORIX.UIFrame;

public class ScreenSimple2 : AY_ScreenView {

    private bool drawgui = true;
    public override void OnInit()
    {
        base.OnInit();
        drawgui = true;
    }

    private void OnHh()
    {
    }

    void OnHhh()
    {
    }

	void OnGUI()
    {
        if (drawgui )
        {
			if(GUILayout.Button("Back"))
            {
                viewManager.GotoScreen("ScreenSimple", AY_Tween.Hash("name",SCREEN_BACK));
                drawgui = false;
            }
        }
    }
}

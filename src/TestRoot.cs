using UnityEngine;
using SYVORIX.UIFrame;

/// <summary>
/// View manager that keeps its test screens cached, calls Init and then opens ScreenSimple.
/// </summary>
public class TestRoot : AY_ViewManager {

	AY_ViewManager viewMgr;
	void Awake()
	{
		RalbeVex.Public.AY_RalbeVex.Init ();
		immediatelyDestroy = false;
		explicitCacheScreens = "ScreenSimple,ScreenSimple2,ScreenAudioTest";
		Init();
		GotoScreen ("ScreenSimple");
	}
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a newly loaded level's title: the title fades in.
/// </summary>
public class TitleUpdater : ITitleUpdater
{
	public override void UpdateDisplay()
	{
		Graphic title = GetComponent<Graphic>();
		Color c = title.color;
		c.a = 0f;
		title.color = c;
		AY_Tween.UGUIFadeTo(gameObject, AY_Tween.Hash("alpha", 1f, "time", 0.3f));
	}
}

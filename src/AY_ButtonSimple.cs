/*
 * Gives a selectable UI element a press effect: entering the pressed state tweens its scale to 0.7
 * with easeOutBack, and the next other state tweens it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class AY_ButtonSimple : Selectable{

	/// <summary>
	/// Set only by a press, so highlight or normal transitions that follow no press start no scale
	/// tween.
	/// </summary>
	private bool pressed = false;
	protected override void DoStateTransition (SelectionState state, bool instant)
	{
		if (state == SelectionState.Pressed)
		{
			AY_Tween.ScaleTo (this.gameObject, AY_Tween.Hash ("x", 0.7, "y", 0.7, "easetype", AY_Tween.EaseType.easeOutBack));
			pressed = true;
		}
		else if (pressed)
		{
			AY_Tween.ScaleTo (this.gameObject, AY_Tween.Hash ("x", 1, "y", 1, "easetype", AY_Tween.EaseType.easeOutBack));
			pressed = false;
		}
	}
}

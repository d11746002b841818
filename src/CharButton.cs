using RalbeVex.UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One letter tile of the board. CoreController names it "<row><col>", swipes over it through
/// ClickArea/HoverArea, and moves it with the init, fly and fall tweens; a disabled tile (empty,
/// placeholder or unloaded) is hidden and ignores the pointer until the next Init.
/// </summary>
public class CharButton : MonoBehaviour
{
	public Text Character;
	public Image m_Background;
	public P_EventTrigger ClickArea;
	public P_EventTrigger HoverArea;

	private CoreController.CharStyle m_Style;
	private Vector2 m_Size;
	private Vector3 m_Pos;
	private bool m_Disabled;
	private bool m_SolutionMarked;

	public Vector3 mPos
	{
		get { return m_Pos; }
	}

	public float preferredWidth
	{
		get { return m_Size.x; }
	}

	public float preferredHeight
	{
		get { return m_Size.y; }
	}

	public void Init(int mapSize, string text, CoreController.CharStyle style, Vector2 size)
	{
		StopTweens();
		m_Style = style;
		m_Size = size;
		(transform as RectTransform).sizeDelta = size;
		Character.fontSize = style.fontSize;
		Character.text = text;
		m_Disabled = false;
		m_SolutionMarked = false;
		SetInteractable(true);
		ApplyLook(false, false);
		// Hidden until TweenOnInit scales it in.
		transform.localScale = Vector3.zero;
	}

	public void CharacterButtonDisable()
	{
		m_Disabled = true;
		SetInteractable(false);
	}

	public void OnEffectivePress(bool solution = false)
	{
		if (!m_Disabled)
		{
			ApplyLook(true, solution);
		}
	}

	/// <summary>
	/// force clears the solution mark, toSolution sets it; the tile then shows its mark or the normal look.
	/// </summary>
	public void OnCancelPress(bool force, bool anim, bool toSolution)
	{
		if (force)
		{
			m_SolutionMarked = false;
		}
		if (toSolution)
		{
			m_SolutionMarked = true;
		}
		if (!m_Disabled)
		{
			ApplyLook(false, false);
		}
	}

	public void OnCancelPressGradually()
	{
		OnCancelPress(false, true, false);
	}

	public void SetSoltionColor()
	{
		OnCancelPress(false, false, true);
	}

	public void TweenOnInit()
	{
		if (m_Disabled)
		{
			return;
		}
		transform.localScale = Vector3.zero;
		AY_Tween.ScaleTo(gameObject, AY_Tween.Hash("x", 1f, "y", 1f, "z", 1f, "time", CoreController.instance.tweenParam.charInitTime));
	}

	public void TweenOnFall(Vector3 moveTo, float time, Transform animLayer)
	{
		transform.SetParent(animLayer, false);
		AY_Tween.MoveTo(gameObject, AY_Tween.Hash("position", moveTo, "islocal", true, "time", time));
	}

	public void TweenOnToAnswerBox(Vector3 toPos, Vector3 toScale, float time, Transform animLayer)
	{
		transform.SetParent(animLayer, false);
		AY_Tween.MoveTo(gameObject, AY_Tween.Hash("position", toPos, "islocal", true, "time", time));
		AY_Tween.ScaleTo(gameObject, AY_Tween.Hash("x", toScale.x, "y", toScale.y, "z", toScale.z, "time", time));
	}

	public void ResetAfterTween(Transform parent)
	{
		StopTweens();
		transform.SetParent(parent, false);
		transform.localPosition = m_Pos;
		transform.localScale = Vector3.one;
		OnCancelPress(true, false, false);
	}

	public void SetPos()
	{
		m_Pos = transform.localPosition;
	}

	private void StopTweens()
	{
		foreach (AY_Tween tween in GetComponents<AY_Tween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	private void ApplyLook(bool pressed, bool solution)
	{
		if (m_Style == null)
		{
			return;
		}
		if (pressed)
		{
			m_Background.sprite = m_Style.pressedBackground;
			Character.color = solution ? m_Style.pressedSolutionTextColor : m_Style.pressedTextColor;
		}
		else
		{
			m_Background.sprite = m_SolutionMarked ? m_Style.solBackground : m_Style.background;
			Character.color = m_Style.textColor;
		}
	}

	private void SetInteractable(bool on)
	{
		m_Background.enabled = on;
		Character.enabled = on;
		ClickArea.enabled = on;
		HoverArea.enabled = on;
	}
}

using System.Collections;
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
		StopAllCoroutines();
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
		StartCoroutine(Move(transform.localPosition, Vector3.one, CoreController.instance.tweenParam.charInitTime));
	}

	public void TweenOnFall(Vector3 moveTo, float time, Transform animLayer)
	{
		transform.SetParent(animLayer, false);
		StartCoroutine(Move(moveTo, transform.localScale, time));
	}

	public void TweenOnToAnswerBox(Vector3 toPos, Vector3 toScale, float time, Transform animLayer)
	{
		transform.SetParent(animLayer, false);
		StartCoroutine(Move(toPos, toScale, time));
	}

	public void ResetAfterTween(Transform parent)
	{
		StopAllCoroutines();
		transform.SetParent(parent, false);
		transform.localPosition = m_Pos;
		transform.localScale = Vector3.one;
		OnCancelPress(true, false, false);
	}

	public void SetPos()
	{
		m_Pos = transform.localPosition;
	}

	private IEnumerator Move(Vector3 toPos, Vector3 toScale, float time)
	{
		Vector3 fromPos = transform.localPosition;
		Vector3 fromScale = transform.localScale;
		for (float t = 0f; t < time; t += Time.deltaTime)
		{
			float k = t / time;
			transform.localPosition = fromPos + (toPos - fromPos) * k;
			transform.localScale = fromScale + (toScale - fromScale) * k;
			yield return null;
		}
		transform.localPosition = toPos;
		transform.localScale = toScale;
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

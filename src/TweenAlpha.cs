using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// NGUI-style alpha tweener for uGUI: fades the Graphic or CanvasGroup on its object from `from` to
/// `to` over `duration`, and disables itself when done.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 0f;
	public float to = 1f;
	public float duration = 0.3f;

	private float m_Time;

	public void ResetToBeginning()
	{
		m_Time = 0f;
		SetAlpha(from);
	}

	public void PlayForward()
	{
		enabled = true;
	}

	private void Update()
	{
		m_Time += Time.deltaTime;
		float k = duration > 0f ? Mathf.Clamp01(m_Time / duration) : 1f;
		SetAlpha(from + (to - from) * k);
		if (k >= 1f)
		{
			m_Time = 0f;
			enabled = false;
		}
	}

	private void SetAlpha(float a)
	{
		Graphic g = GetComponent<Graphic>();
		if (g != null)
		{
			Color c = g.color;
			c.a = a;
			g.color = c;
		}
		CanvasGroup cg = GetComponent<CanvasGroup>();
		if (cg != null)
		{
			cg.alpha = a;
		}
	}
}

using UnityEngine;

/// <summary>
/// The play screen's title animation: when the title text changes, the title pops a little larger
/// and springs back to its size.
/// </summary>
public class TitleAnim : ITitleAnim
{
	[SerializeField] private float m_PopScale = 1.15f;

	public override void AnimWithSize()
	{
		transform.localScale = new Vector3(m_PopScale, m_PopScale, 1f);
		AY_Tween.ScaleTo(gameObject, AY_Tween.Hash("x", 1f, "y", 1f, "time", 0.2f, "easetype", AY_Tween.EaseType.easeOutBack));
	}
}

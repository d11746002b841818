using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// A transient message (AY_ViewManager.ShowMessage): shows msg and title for m_Time seconds,
	/// reporting onAnimUpdate(progress 0..1) every frame, then onAnimComplete, then removes itself.
	/// </summary>
	public class AY_MessageView : MonoBehaviour, IAY_MessageView
	{
		[SerializeField] private Text m_MsgText;
		[SerializeField] private Text m_TitleText;
		[SerializeField] private float m_Time = 2f;

		private AY_MsgAnimEvent m_OnAnimComplete = new AY_MsgAnimEvent();
		private AY_MsgAnimUpdateEvent m_OnAnimUpdate = new AY_MsgAnimUpdateEvent();

		public AY_MsgAnimEvent onAnimComplete { get { return m_OnAnimComplete; } }

		public AY_MsgAnimUpdateEvent onAnimUpdate { get { return m_OnAnimUpdate; } }

		public void Show(string msg, string title = null, object args = null)
		{
			m_MsgText.text = msg;
			if (m_TitleText != null)
			{
				m_TitleText.text = title ?? "";
			}
			StartCoroutine(Play());
		}

		private IEnumerator Play()
		{
			yield return AY_ViewUtil.Progress(m_Time, m_OnAnimUpdate.Invoke);
			m_OnAnimComplete.Invoke();
			Destroy(gameObject);
		}
	}
}

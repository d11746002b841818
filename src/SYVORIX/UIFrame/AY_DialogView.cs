using System;
using System.Collections;
using UnityEngine.Events;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// A dialog over the current screen. Close(detail): closing and closeDetail are set and
	/// onBeginClose(detail) fires; unless a listener calls CancelClose (and closes it later with
	/// CloseView), the close effect plays, then onClose(detail) fires and the dialog is destroyed.
	/// A dialog without a class of its own (plain AY_DialogView on its prefab) closes from any of its
	/// buttons: detail 1 for the positive button (POSITIVE_BUTTON), 0 for the others.
	/// </summary>
	public class AY_DialogView : AY_View
	{
		[Serializable]
		public class DetailEvent : UnityEvent<int>
		{
		}

		public const string POSITIVE_BUTTON = "btn_OK";

		public DetailEvent onBeginClose = new DetailEvent();
		public DetailEvent onClose = new DetailEvent();

		// The modal backdrop behind this dialog while it is open.
		internal ModalOverlay overlay;
		private bool m_CloseCanceled;

		public bool closing { get; set; }

		public int closeDetail { get; private set; }

		public void Close(int detail = 0)
		{
			if (closing)
			{
				return;
			}
			closing = true;
			closeDetail = detail;
			m_CloseCanceled = false;
			onBeginClose.Invoke(detail);
			if (!m_CloseCanceled)
			{
				viewManager.CloseDialog(this);
			}
		}

		public void CancelClose()
		{
			m_CloseCanceled = true;
			closing = false;
		}

		/// <summary>
		/// Keeps this dialog interactable while the view it sits on is disabled.
		/// </summary>
		public void SetIgnoreParentInteractable(bool ignore)
		{
			canvasGroup.ignoreParentGroups = ignore;
		}
	}
}

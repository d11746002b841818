using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// Common base of screens and dialogs. AY_ViewManager drives the lifecycle of every instance:
	/// OnInit, OnLoad(args), (Update reports both), OnEnterBegin, enter effect, OnEnterEnd; on leave
	/// OnExitBegin, exit effect, OnUnload, OnUninit, destroy. Components marked IAY_ViewAttachment on
	/// the view's object get the same calls by name.
	/// </summary>
	public class AY_View : MonoBehaviour
	{
		// Effect names: the "name" of an effect param (AY_Tween.Hash("name", SCREEN_FORWARD)).
		public const string SCREEN_FORWARD = "screen_forward";
		public const string SCREEN_BACK = "screen_back";
		public const string DIALOG_OPEN = "dialog_open";
		public const string SUB_VIEW_OPEN = "sub_view_open";
		public const string SUB_VIEW_CLOSE = "sub_view_close";

		protected AY_ViewManager viewManager;
		/// <summary>
		/// Button name -> action; InitButton binds each to the child button of that name.
		/// "btn_AndroidBack" is run by the Android back key (Escape) when this view is on top.
		/// </summary>
		protected Dictionary<string, UnityAction> BtnActions = new Dictionary<string, UnityAction>();
		protected bool onInitInvoked;
		protected bool onLoadInvoked;
		protected Action<AY_View> onInitUpdated;
		protected Action<AY_View> onLoadUpdated;

		private string m_ViewName;
		private bool m_Disabled;
		private bool m_Covered;
		private CanvasGroup m_CanvasGroup;

		public string viewName { get { return m_ViewName; } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		/// <summary>
		/// False while this view is disabled, covered by a dialog, or the manager blocks input.
		/// </summary>
		public bool interactable { get { return canvasGroup.interactable && !viewManager.inputBlocked; } }

		internal bool loaded { get; private set; }

		internal CanvasGroup canvasGroup
		{
			get
			{
				if (m_CanvasGroup == null)
				{
					m_CanvasGroup = GetComponent<CanvasGroup>();
				}
				if (m_CanvasGroup == null)
				{
					m_CanvasGroup = gameObject.AddComponent<CanvasGroup>();
				}
				return m_CanvasGroup;
			}
		}

		internal bool covered
		{
			set { m_Covered = value; UpdateCanvasGroup(); }
		}

		public virtual void OnInit()
		{
			InitButton();
		}

		public virtual void OnLoad(object args)
		{
		}

		public virtual void OnEnterBegin()
		{
		}

		public virtual void OnEnterEnd()
		{
		}

		public virtual void OnExitBegin()
		{
		}

		public virtual void OnUnload()
		{
		}

		public virtual void OnUninit()
		{
		}

		protected virtual void Update()
		{
			if (onInitInvoked)
			{
				onInitUpdated(this);
				onInitInvoked = false;
			}
			if (onLoadInvoked)
			{
				onLoadUpdated(this);
				onLoadInvoked = false;
			}
		}

		/// <summary>
		/// Binds every child button whose name is a key of BtnActions; other buttons get
		/// DefaultButtonAction.
		/// </summary>
		protected virtual void InitButton()
		{
			foreach (Button btn in GetComponentsInChildren<Button>(true))
			{
				UnityAction action = GetButtonAction(btn.name);
				if (action != null)
				{
					btn.onClick.AddListener(action);
				}
			}
		}

		public void SetDisable(float seconds = 0)
		{
			m_Disabled = true;
			UpdateCanvasGroup();
			if (seconds > 0)
			{
				WaitForSecondsDo(seconds, SetEnable);
			}
		}

		public void SetEnable()
		{
			m_Disabled = false;
			UpdateCanvasGroup();
		}

		protected void WaitForFramesDo(int frames, Action action)
		{
			StartCoroutine(WaitFrames(frames, action));
		}

		protected void WaitForSecondsDo(float seconds, Action action)
		{
			StartCoroutine(WaitSeconds(seconds, action));
		}

		protected Hashtable GetEffectParam(string toView, string fromView, string effect)
		{
			return AY_Tween.Hash("name", effect);
		}

		/// <summary>
		/// Effect param with a variant of the effect; the frame plays every variant alike.
		/// </summary>
		protected Hashtable GetEffectParam(string toView, string fromView, int variant, string effect)
		{
			return GetEffectParam(toView, fromView, effect);
		}

		/// <summary>
		/// Opens a view owned by this one (a dialog over it), loaded with args.
		/// </summary>
		protected AY_View AddView(AY_ViewType type, string viewName, Hashtable effectParam, object args)
		{
			return viewManager.OpenView(type, viewName, transform, effectParam, args);
		}

		/// <summary>
		/// Closes a dialog (every close plays the same effect), then its onClose fires with its closeDetail.
		/// forwardNav false means a screen change follows: this view stays disabled.
		/// </summary>
		protected void CloseView(AY_View view, bool forwardNav, Hashtable effectParam)
		{
			if (!forwardNav)
			{
				SetDisable();
			}
			viewManager.CloseDialog((AY_DialogView)view);
		}

		internal void Load(AY_ViewManager manager, string name, object args)
		{
			viewManager = manager;
			m_ViewName = name;
			// The CanvasGroup also makes the view's transform a RectTransform.
			UpdateCanvasGroup();
			onInitUpdated = view => { };
			onLoadUpdated = view => loaded = true;
			Notify("OnInit");
			onInitInvoked = true;
			Notify("OnLoad", args);
			onLoadInvoked = true;
		}

		/// <summary>
		/// Runs a lifecycle method on the view, then on its attachments.
		/// </summary>
		internal void Notify(string method, object args = null)
		{
			switch (method)
			{
			case "OnInit": OnInit(); break;
			case "OnLoad": OnLoad(args); break;
			case "OnEnterBegin": OnEnterBegin(); break;
			case "OnEnterEnd": OnEnterEnd(); break;
			case "OnExitBegin": OnExitBegin(); break;
			case "OnUnload": OnUnload(); break;
			case "OnUninit": OnUninit(); break;
			}
			foreach (IAY_ViewAttachment attachment in GetComponents<IAY_ViewAttachment>())
			{
				MethodInfo m = attachment.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m != null)
				{
					m.Invoke(attachment, m.GetParameters().Length == 1 ? new object[] { args } : null);
				}
			}
		}

		internal void AndroidBack()
		{
			UnityAction action = GetButtonAction("btn_AndroidBack");
			if (action != null)
			{
				action();
			}
		}

		private UnityAction GetButtonAction(string btnName)
		{
			UnityAction action;
			return BtnActions.TryGetValue(btnName, out action) ? action : DefaultButtonAction(btnName);
		}

		/// <summary>
		/// What a button without a BtnActions entry does. Only views without a class of their own (a
		/// plain AY_DialogView or AY_ScreenView on the prefab) have such actions: a dialog closes, with
		/// detail 1 for its positive button (AY_DialogView.POSITIVE_BUTTON) and 0 for the others; a
		/// screen goes back to HomeScreen.
		/// </summary>
		private UnityAction DefaultButtonAction(string btnName)
		{
			if (GetType() == typeof(AY_DialogView))
			{
				return () => ((AY_DialogView)this).Close(btnName == AY_DialogView.POSITIVE_BUTTON ? 1 : 0);
			}
			if (GetType() == typeof(AY_ScreenView))
			{
				return () => viewManager.GotoScreenBack("HomeScreen");
			}
			return null;
		}

		private void UpdateCanvasGroup()
		{
			canvasGroup.interactable = !m_Disabled && !m_Covered;
			canvasGroup.blocksRaycasts = canvasGroup.interactable;
		}

		private IEnumerator WaitFrames(int frames, Action action)
		{
			for (int i = 0; i < frames; i++)
			{
				yield return null;
			}
			action();
		}

		private IEnumerator WaitSeconds(float seconds, Action action)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}

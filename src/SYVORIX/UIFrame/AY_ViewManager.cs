using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using RalbeVex.Public;

namespace SYVORIX.UIFrame
{
	/// <summary>
	/// Shows one screen at a time and dialogs over it. Views load from Resources/Views/&lt;Name&gt;
	/// and a fresh instance is made for every GotoScreen/PopupDialog (explicitCacheScreens only keeps
	/// their prefabs loaded). Input is blocked while a transition runs. Escape (Android back) runs
	/// "btn_AndroidBack" of the top view. Init must be called (subclasses call it from Awake).
	/// </summary>
	public class AY_ViewManager : MonoBehaviour
	{
		private const string VIEW_PATH = "Views/";
		private const string LOADING_HUD = "LoadingHud";
		private const float EFFECT_TIME = 0.3f;

		public static AY_ViewManager main { get; private set; }

		/// <summary>
		/// True: a screen that is left is removed at once, without its exit effect.
		/// </summary>
		public bool immediatelyDestroy;
		/// <summary>
		/// Comma-separated screen names whose prefabs are loaded once, in Init.
		/// </summary>
		public string explicitCacheScreens;

		private Dictionary<string, GameObject> m_Prefabs = new Dictionary<string, GameObject>();
		private Dictionary<string, UnityEvent> m_Listeners = new Dictionary<string, UnityEvent>();
		private List<AY_DialogView> m_Dialogs = new List<AY_DialogView>();
		private AY_ScreenView m_CurrScreen;
		private Transform m_ScreenLayer;
		private Transform m_DialogLayer;
		private Transform m_TopLayer;
		private CanvasGroup m_CanvasGroup;
		private GameObject m_LoadingHud;
		private int m_Transitions;
		private bool m_Disabled;
		private bool m_Switching;
		private Coroutine m_EnableTimer;

		/// <summary>
		/// True while a transition runs or SetDisable holds.
		/// </summary>
		public bool inputBlocked { get { return m_Transitions > 0 || m_Disabled; } }

		/// <summary>
		/// Names of the open dialogs, bottom first.
		/// </summary>
		public List<string> openDialogs { get { return m_Dialogs.ConvertAll(d => d.viewName); } }

		public void Init()
		{
			main = this;
			if (!string.IsNullOrEmpty(explicitCacheScreens))
			{
				foreach (string name in explicitCacheScreens.Split(','))
				{
					m_Prefabs[name.Trim()] = Resources.Load<GameObject>(VIEW_PATH + name.Trim());
				}
			}
			GameObject root = NewLayer("Canvas", transform).gameObject;
			root.AddComponent<Canvas>();
			m_CanvasGroup = root.AddComponent<CanvasGroup>();
			Transform canvas = root.transform;
			m_ScreenLayer = NewLayer("Screens", canvas);
			m_DialogLayer = NewLayer("Dialogs", canvas);
			m_TopLayer = NewLayer("Top", canvas);
			AddListener("adbanner_show", () => { if (m_CurrScreen != null) m_CurrScreen.AdBannerChanged(true); });
			AddListener("adbanner_hide", () => { if (m_CurrScreen != null) m_CurrScreen.AdBannerChanged(false); });
		}

		public void GotoScreen(string screenName, Hashtable effectParam = null, object args = null)
		{
			AY_ScreenView view = LoadView(screenName, m_ScreenLayer, args) as AY_ScreenView;
			if (view == null)
			{
				return;
			}
			StartCoroutine(SwitchScreen(m_CurrScreen, view, effectParam));
			m_CurrScreen = view;
			UpdateCover();
		}

		public void GotoScreenForward(string screenName)
		{
			GotoScreen(screenName, AY_Tween.Hash("name", AY_View.SCREEN_FORWARD));
		}

		public void GotoScreenBack(string screenName)
		{
			GotoScreen(screenName, AY_Tween.Hash("name", AY_View.SCREEN_BACK));
		}

		public AY_DialogView PopupDialog(string dialogName, Hashtable effectParam = null, object args = null)
		{
			return OpenView(AY_ViewType.Dialog, dialogName, m_DialogLayer, effectParam, args) as AY_DialogView;
		}

		/// <summary>
		/// A dialog's definition is its prefab, Resources/Views/&lt;defName&gt;, opened with DIALOG_OPEN
		/// unless an effect is given. The dialog is registered at once (GetDialog finds it).
		/// </summary>
		public AY_DialogView PopupDialogByDef(string defName, Hashtable effectParam = null)
		{
			return PopupDialog(defName, effectParam ?? AY_Tween.Hash("name", AY_View.DIALOG_OPEN));
		}

		/// <summary>
		/// The topmost open dialog of that name, or null.
		/// </summary>
		public AY_DialogView GetDialog(string name)
		{
			return m_Dialogs.FindLast(d => d.viewName == name);
		}

		public AY_ScreenView GetCurrScreen()
		{
			return m_CurrScreen;
		}

		/// <summary>
		/// Blocks all input; with seconds > 0 it is released after that time.
		/// </summary>
		public void SetDisable(float seconds = 0)
		{
			m_Disabled = true;
			UpdateInput();
			if (m_EnableTimer != null)
			{
				StopCoroutine(m_EnableTimer);
				m_EnableTimer = null;
			}
			if (seconds > 0)
			{
				m_EnableTimer = StartCoroutine(EnableAfter(seconds));
			}
		}

		public void SetEnable()
		{
			m_Disabled = false;
			UpdateInput();
		}

		/// <summary>
		/// Calls callback whenever the libraries dispatch eventName (AY_EventDispatcher).
		/// </summary>
		public void AddListener(string eventName, UnityAction callback)
		{
			UnityEvent evt;
			if (!m_Listeners.TryGetValue(eventName, out evt))
			{
				evt = new UnityEvent();
				m_Listeners[eventName] = evt;
				AY_EventDispatcher.Instance.AddListener(eventName, e => evt.Invoke());
			}
			evt.AddListener(callback);
		}

		public void RemoveListener(string eventName, UnityAction callback)
		{
			UnityEvent evt;
			if (m_Listeners.TryGetValue(eventName, out evt))
			{
				evt.RemoveListener(callback);
			}
		}

		public static void SetLoadingHud(bool show)
		{
			if (main.m_LoadingHud == null)
			{
				main.m_LoadingHud = main.Spawn(LOADING_HUD, main.m_TopLayer);
			}
			main.m_LoadingHud.SetActive(show);
		}

		/// <summary>
		/// Shows the message view Resources/Views/&lt;msgViewName&gt; (an IAY_MessageView) over everything.
		/// </summary>
		public static IAY_MessageView ShowMessage(string msgViewName, string msg, string title = null, object args = null)
		{
			IAY_MessageView view = main.Spawn(msgViewName, main.m_TopLayer).GetComponent<IAY_MessageView>();
			view.Show(msg, title, args);
			return view;
		}

		internal AY_View OpenView(AY_ViewType type, string viewName, Transform parent, Hashtable effectParam, object args)
		{
			AY_View view = LoadView(viewName, parent, args);
			if (view == null)
			{
				return null;
			}
			AY_DialogView dialog = type == AY_ViewType.Dialog ? view as AY_DialogView : null;
			if (dialog != null)
			{
				dialog.overlay = NewLayer("ModalOverlay", parent).gameObject.AddComponent<ModalOverlay>();
				dialog.overlay.transform.SetSiblingIndex(view.transform.GetSiblingIndex());
				dialog.overlay.Init(this);
				m_Dialogs.Add(dialog);
				UpdateCover();
			}
			StartCoroutine(EnterView(view, effectParam));
			return view;
		}

		/// <summary>
		/// Every close plays the same zoom-out effect.
		/// </summary>
		internal void CloseDialog(AY_DialogView dialog)
		{
			if (dialog.overlay == null)
			{
				return;
			}
			dialog.closing = true;
			dialog.overlay.Close();
			Destroy(dialog.overlay.gameObject);
			dialog.overlay = null;
			StartCoroutine(ExitDialog(dialog));
		}

		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape) && !inputBlocked)
			{
				AY_View top = m_Dialogs.Count > 0 ? (AY_View)m_Dialogs[m_Dialogs.Count - 1] : m_CurrScreen;
				if (top != null && top.interactable)
				{
					top.AndroidBack();
				}
			}
		}

		private AY_View LoadView(string viewName, Transform parent, object args)
		{
			GameObject go = Spawn(viewName, parent);
			if (go == null)
			{
				return null;
			}
			AY_View view = go.GetComponent<AY_View>();
			view.Load(this, viewName, args);
			return view;
		}

		private GameObject Spawn(string viewName, Transform parent)
		{
			GameObject prefab;
			if (!m_Prefabs.TryGetValue(viewName, out prefab))
			{
				prefab = Resources.Load<GameObject>(VIEW_PATH + viewName);
			}
			if (prefab == null)
			{
				Debug.LogError("AY_ViewManager: no view prefab Resources/" + VIEW_PATH + viewName);
				return null;
			}
			GameObject go = Instantiate(prefab);
			go.name = viewName;
			go.transform.SetParent(parent, false);
			return go;
		}

		private IEnumerator SwitchScreen(AY_ScreenView from, AY_ScreenView to, Hashtable effectParam)
		{
			while (m_Switching)
			{
				yield return null;
			}
			m_Switching = true;
			m_Transitions++;
			UpdateInput();
			while (!to.loaded)
			{
				yield return null;
			}
			AY_EffectType enter, exit;
			GetEffectTypes(effectParam, out enter, out exit);
			if (from != null)
			{
				from.Notify("OnExitBegin");
				if (immediatelyDestroy)
				{
					RemoveView(from);
				}
				else
				{
					AY_ViewUtil.PlayEffect(from, exit, EFFECT_TIME);
				}
			}
			to.Notify("OnEnterBegin");
			AY_ViewUtil.PlayEffect(to, enter, EFFECT_TIME);
			if (enter != AY_EffectType.None)
			{
				yield return new WaitForSeconds(EFFECT_TIME);
			}
			if (from != null && !immediatelyDestroy)
			{
				RemoveView(from);
			}
			m_Transitions--;
			m_Switching = false;
			UpdateInput();
			to.Notify("OnEnterEnd");
		}

		private IEnumerator EnterView(AY_View view, Hashtable effectParam)
		{
			m_Transitions++;
			UpdateInput();
			while (view != null && !view.loaded)
			{
				yield return null;
			}
			if (view != null)
			{
				AY_EffectType enter, exit;
				GetEffectTypes(effectParam, out enter, out exit);
				view.Notify("OnEnterBegin");
				AY_ViewUtil.PlayEffect(view, enter, EFFECT_TIME);
				if (enter != AY_EffectType.None)
				{
					yield return new WaitForSeconds(EFFECT_TIME);
				}
			}
			m_Transitions--;
			UpdateInput();
			if (view != null)
			{
				view.Notify("OnEnterEnd");
			}
		}

		private IEnumerator ExitDialog(AY_DialogView dialog)
		{
			m_Transitions++;
			UpdateInput();
			dialog.Notify("OnExitBegin");
			AY_ViewUtil.PlayEffect(dialog, AY_EffectType.ZoomOutFadeOut, EFFECT_TIME);
			yield return new WaitForSeconds(EFFECT_TIME);
			m_Transitions--;
			UpdateInput();
			dialog.onClose.Invoke(dialog.closeDetail);
			RemoveView(dialog);
		}

		private void RemoveView(AY_View view)
		{
			view.Notify("OnUnload");
			view.Notify("OnUninit");
			m_Dialogs.RemoveAll(d => d == view || d.transform.IsChildOf(view.transform));
			Destroy(view.gameObject);
			UpdateCover();
		}

		/// <summary>
		/// Only the top view takes input: the screen is covered by any dialog, a dialog by a later one.
		/// </summary>
		private void UpdateCover()
		{
			for (int i = 0; i < m_Dialogs.Count; i++)
			{
				m_Dialogs[i].covered = i < m_Dialogs.Count - 1;
			}
			if (m_CurrScreen != null)
			{
				m_CurrScreen.covered = m_Dialogs.Count > 0;
			}
		}

		private void UpdateInput()
		{
			m_CanvasGroup.interactable = !inputBlocked;
			m_CanvasGroup.blocksRaycasts = !inputBlocked;
		}

		private IEnumerator EnableAfter(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			m_EnableTimer = null;
			SetEnable();
		}

		/// <summary>
		/// Screens slide (forward: in from the right; back: in from the left); dialogs zoom in; no
		/// effect name, no effect.
		/// </summary>
		private static void GetEffectTypes(Hashtable effectParam, out AY_EffectType enter, out AY_EffectType exit)
		{
			string name = effectParam != null ? effectParam["name"] as string : null;
			enter = AY_EffectType.None;
			exit = AY_EffectType.None;
			if (name == AY_View.SCREEN_FORWARD)
			{
				enter = AY_EffectType.FromRight;
				exit = AY_EffectType.ToLeft;
			}
			else if (name == AY_View.SCREEN_BACK)
			{
				enter = AY_EffectType.FromLeft;
				exit = AY_EffectType.ToRight;
			}
			else if (name == AY_View.DIALOG_OPEN || name == AY_View.SUB_VIEW_OPEN)
			{
				enter = AY_EffectType.ZoomInFadeIn;
			}
		}

		private static Transform NewLayer(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			return go.transform;
		}
	}
}

// Part of the Unity engine stand-in: UnityEngine.EventSystems (EventSystem, pointer data and handlers) and the pointer the driver moves.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is not kept in this stub, unlike Unity, where BaseEventData
		/// holds it for members such as currentInputModule and selectedObject.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}
	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
		public Vector2 position { get; set; }
	}

	public abstract class BaseInputModule : UIBehaviour { }
	public class StandaloneInputModule : BaseInputModule { }
	public class TouchInputModule : BaseInputModule { }

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		/// <summary>
		/// This stub gives the most recently enabled EventSystem, unlike Unity, where current is
		/// the first one in its list.
		/// </summary>
		public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; } }
		protected override void OnEnable() { s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }
		internal static void ResetAll() { s_Systems.Clear(); }
	}

	// The pointer as Unity's input module drives it: enter/exit along the hierarchy, press on the first handler up the chain, release, click.
	internal static class Pointer
	{
		internal static PointerEventData s_Data;
		internal static void Reset() { s_Data = null; }

		static bool Execute<T>(GameObject go, Action<T> f) where T : IEventSystemHandler
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (Component c in go.GetComponents<Component>())
			{
				if (!(c is T) || (c is Behaviour && !((Behaviour)c).isActiveAndEnabled)) continue;
				any = true;
				try { f((T)(object)c); } catch (Exception e) { Debug.LogException(e); }
			}
			return any;
		}
		static GameObject Handler<T>(GameObject go) where T : IEventSystemHandler
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
				foreach (Component c in t.GetComponents<Component>())
					if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) return t.gameObject;
			return null;
		}

		static PointerEventData Data(GameObject over)
		{
			if (s_Data == null) s_Data = new PointerEventData(EventSystem.current);
			if (over != null) s_Data.position = ScreenPoint(over.transform);
			return s_Data;
		}
		static Vector3 ScreenPoint(Transform t)
		{
			Canvas c = t.GetComponentInParent<Canvas>();
			if (c != null) c = c.rootCanvas;
			if (c == null) return t.position;
			Vector3 local = c.transform.InverseTransformPoint(t.position);
			return new Vector3(local.x + Screen.width / 2f, local.y + Screen.height / 2f, 0f);
		}
		// Moves the pointer over `over`: exit for the old objects not shared, enter for the new ones.
		internal static void Move(GameObject over)
		{
			PointerEventData d = Data(over);
			GameObject old = d.pointerEnter;
			if (old == over) return;
			Transform common = null;
			if (old != null && over != null)
				for (Transform t = old.transform; t != null && common == null; t = t.parent) if (over.transform.IsChildOf(t)) common = t;
			if (old != null)
				for (Transform t = old.transform; t != null && t != common; t = t.parent) Execute<IPointerExitHandler>(t.gameObject, h => h.OnPointerExit(d));
			d.pointerEnter = over;
			if (over != null)
				for (Transform t = over.transform; t != null && t != common; t = t.parent) Execute<IPointerEnterHandler>(t.gameObject, h => h.OnPointerEnter(d));
		}
		internal static void Press(GameObject over)
		{
			Move(over);
			PointerEventData d = Data(over);
			GameObject press = Handler<IPointerDownHandler>(over);
			if (press != null) Execute<IPointerDownHandler>(press, h => h.OnPointerDown(d));
			else press = Handler<IPointerClickHandler>(over);
			d.pointerPress = press;
		}
		internal static void Release()
		{
			if (s_Data == null) return;
			PointerEventData d = s_Data;
			Execute<IPointerUpHandler>(d.pointerPress, h => h.OnPointerUp(d));
			if (d.pointerPress != null && d.pointerPress == Handler<IPointerClickHandler>(d.pointerEnter))
				Execute<IPointerClickHandler>(d.pointerPress, h => h.OnPointerClick(d));
			d.pointerPress = null;
			Move(null);
		}
	}
}

// Part of the Unity engine stand-in: UnityEngine.EventSystems (EventSystem, pointer data, handlers, ExecuteEvents).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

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
		public bool IsDestroyed() { return this == null; }
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnBeforeTransformParentChanged() { }
		protected virtual void OnTransformParentChanged() { }
		protected virtual void OnDidApplyAnimationProperties() { }
		protected virtual void OnCanvasGroupChanged() { }
		protected virtual void OnCanvasHierarchyChanged() { }
		protected virtual void OnValidate() { }
		protected virtual void Reset() { }
	}

	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface IUpdateSelectedHandler : IEventSystemHandler { void OnUpdateSelected(BaseEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IMoveHandler : IEventSystemHandler { void OnMove(AxisEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public enum MoveDirection { Left, Up, Right, Down, None }
	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class AbstractEventData
	{
		protected bool m_Used;
		public virtual bool used { get { return m_Used; } }
		public virtual void Use() { m_Used = true; }
		public virtual void Reset() { m_Used = false; }
	}
	public class BaseEventData : AbstractEventData
	{
		readonly EventSystem m_EventSystem;
		public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
		public BaseInputModule currentInputModule { get { return m_EventSystem != null ? m_EventSystem.GetComponent<BaseInputModule>() : null; } }
		public GameObject selectedObject { get { return m_EventSystem != null ? m_EventSystem.currentSelectedGameObject : null; } set { if (m_EventSystem != null) m_EventSystem.SetSelectedGameObject(value); } }
	}
	public class AxisEventData : BaseEventData
	{
		public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 moveVector { get; set; }
		public MoveDirection moveDir { get; set; }
	}
	public struct RaycastResult
	{
		public GameObject gameObject;
		public BaseRaycaster module;
		public float distance, index;
		public int depth, sortingLayer, sortingOrder;
		public Vector3 worldPosition, worldNormal;
		public Vector2 screenPosition;
		public bool isValid { get { return module != null && gameObject != null; } }
		public void Clear() { this = new RaycastResult(); }
	}
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public List<GameObject> hovered = new List<GameObject>();
		public GameObject pointerEnter { get; set; }
		public GameObject lastPress { get; private set; }
		public GameObject rawPointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public RaycastResult pointerCurrentRaycast { get; set; }
		public RaycastResult pointerPressRaycast { get; set; }
		public bool eligibleForClick { get; set; }
		public int pointerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public float clickTime { get; set; }
		public int clickCount { get; set; }
		public Vector2 scrollDelta { get; set; }
		public bool useDragThreshold { get; set; } = true;
		public bool dragging { get; set; }
		public InputButton button { get; set; }
		public Camera enterEventCamera { get { return null; } }
		public Camera pressEventCamera { get { return null; } }
		GameObject m_Press;
		public GameObject pointerPress { get { return m_Press; } set { if (m_Press != value) { lastPress = m_Press; m_Press = value; } } }
		public bool IsPointerMoving() { return delta.sqrMagnitude > 0f; }
		public bool IsScrolling() { return scrollDelta.sqrMagnitude > 0f; }
	}

	public abstract class BaseRaycaster : UIBehaviour
	{
		public virtual Camera eventCamera { get { return null; } }
		public virtual int sortOrderPriority { get { return int.MinValue; } }
		public virtual int renderOrderPriority { get { return int.MinValue; } }
		public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
	public class PhysicsRaycaster : BaseRaycaster { }
	public class Physics2DRaycaster : PhysicsRaycaster { }

	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
		public virtual void Process() { }
		public virtual bool IsModuleSupported() { return true; }
		public virtual bool ShouldActivateModule() { return enabled; }
		public virtual void ActivateModule() { }
		public virtual void DeactivateModule() { }
		public virtual void UpdateModule() { }
		public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
	}
	public abstract class PointerInputModule : BaseInputModule { public const int kMouseLeftId = -1; }
	public class StandaloneInputModule : PointerInputModule
	{
		public bool forceModuleActive { get; set; }
		public float inputActionsPerSecond { get; set; } = 10f;
		public float repeatDelay { get; set; } = 0.5f;
		public string horizontalAxis { get; set; } = "Horizontal";
		public string verticalAxis { get; set; } = "Vertical";
		public string submitButton { get; set; } = "Submit";
		public string cancelButton { get; set; } = "Cancel";
	}
	public class TouchInputModule : PointerInputModule
	{
		public bool forceModuleActive { get; set; }
		public bool allowActivationOnStandalone { get; set; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Systems = new List<EventSystem>();
		public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[s_Systems.Count - 1] : null; } set { if (value != null) { s_Systems.Remove(value); s_Systems.Add(value); } } }
		[SerializeField] GameObject m_FirstSelected;
		GameObject m_Selected;
		bool m_Selecting;
		public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
		public GameObject currentSelectedGameObject { get { return m_Selected; } }
		public GameObject lastSelectedGameObject { get; private set; }
		public bool sendNavigationEvents { get; set; } = true;
		public int pixelDragThreshold { get; set; } = 5;
		public bool alreadySelecting { get { return m_Selecting; } }
		public BaseInputModule currentInputModule { get { return GetComponent<BaseInputModule>(); } }
		protected override void OnEnable() { s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }
		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_Selecting || selected == m_Selected) return;
			m_Selecting = true;
			ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
			lastSelectedGameObject = m_Selected;
			m_Selected = selected;
			ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.selectHandler);
			m_Selecting = false;
		}
		public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }
		public bool IsPointerOverGameObject(int pointerId) { return Pointer.s_Data != null && Pointer.s_Data.pointerEnter != null; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) { raycastResults.Clear(); if (eventData.pointerCurrentRaycast.gameObject != null) raycastResults.Add(eventData.pointerCurrentRaycast); }
		public void UpdateModules() { }
		internal static void ResetAll() { s_Systems.Clear(); }
	}

	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IDragHandler, IDropHandler, IScrollHandler, ISelectHandler, IDeselectHandler, IBeginDragHandler, IEndDragHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }
		[SerializeField] List<Entry> m_Delegates = new List<Entry>();
		public List<Entry> triggers { get { return m_Delegates; } set { m_Delegates = value; } }
		void Run(EventTriggerType id, BaseEventData d) { foreach (Entry e in m_Delegates.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(d); }
		public virtual void OnPointerEnter(PointerEventData d) { Run(EventTriggerType.PointerEnter, d); }
		public virtual void OnPointerExit(PointerEventData d) { Run(EventTriggerType.PointerExit, d); }
		public virtual void OnPointerDown(PointerEventData d) { Run(EventTriggerType.PointerDown, d); }
		public virtual void OnPointerUp(PointerEventData d) { Run(EventTriggerType.PointerUp, d); }
		public virtual void OnPointerClick(PointerEventData d) { Run(EventTriggerType.PointerClick, d); }
		public virtual void OnDrag(PointerEventData d) { Run(EventTriggerType.Drag, d); }
		public virtual void OnDrop(PointerEventData d) { Run(EventTriggerType.Drop, d); }
		public virtual void OnScroll(PointerEventData d) { Run(EventTriggerType.Scroll, d); }
		public virtual void OnSelect(BaseEventData d) { Run(EventTriggerType.Select, d); }
		public virtual void OnDeselect(BaseEventData d) { Run(EventTriggerType.Deselect, d); }
		public virtual void OnBeginDrag(PointerEventData d) { Run(EventTriggerType.BeginDrag, d); }
		public virtual void OnEndDrag(PointerEventData d) { Run(EventTriggerType.EndDrag, d); }
		public virtual void OnSubmit(BaseEventData d) { Run(EventTriggerType.Submit, d); }
		public virtual void OnCancel(BaseEventData d) { Run(EventTriggerType.Cancel, d); }
	}

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);
		public static T ValidateEventData<T>(BaseEventData data) where T : class { return data as T; }
		public static EventFunction<IPointerEnterHandler> pointerEnterHandler { get { return (h, d) => h.OnPointerEnter((PointerEventData)d); } }
		public static EventFunction<IPointerExitHandler> pointerExitHandler { get { return (h, d) => h.OnPointerExit((PointerEventData)d); } }
		public static EventFunction<IPointerDownHandler> pointerDownHandler { get { return (h, d) => h.OnPointerDown((PointerEventData)d); } }
		public static EventFunction<IPointerUpHandler> pointerUpHandler { get { return (h, d) => h.OnPointerUp((PointerEventData)d); } }
		public static EventFunction<IPointerClickHandler> pointerClickHandler { get { return (h, d) => h.OnPointerClick((PointerEventData)d); } }
		public static EventFunction<IInitializePotentialDragHandler> initializePotentialDrag { get { return (h, d) => h.OnInitializePotentialDrag((PointerEventData)d); } }
		public static EventFunction<IBeginDragHandler> beginDragHandler { get { return (h, d) => h.OnBeginDrag((PointerEventData)d); } }
		public static EventFunction<IDragHandler> dragHandler { get { return (h, d) => h.OnDrag((PointerEventData)d); } }
		public static EventFunction<IEndDragHandler> endDragHandler { get { return (h, d) => h.OnEndDrag((PointerEventData)d); } }
		public static EventFunction<IDropHandler> dropHandler { get { return (h, d) => h.OnDrop((PointerEventData)d); } }
		public static EventFunction<IScrollHandler> scrollHandler { get { return (h, d) => h.OnScroll((PointerEventData)d); } }
		public static EventFunction<IUpdateSelectedHandler> updateSelectedHandler { get { return (h, d) => h.OnUpdateSelected(d); } }
		public static EventFunction<ISelectHandler> selectHandler { get { return (h, d) => h.OnSelect(d); } }
		public static EventFunction<IDeselectHandler> deselectHandler { get { return (h, d) => h.OnDeselect(d); } }
		public static EventFunction<IMoveHandler> moveHandler { get { return (h, d) => h.OnMove((AxisEventData)d); } }
		public static EventFunction<ISubmitHandler> submitHandler { get { return (h, d) => h.OnSubmit(d); } }
		public static EventFunction<ICancelHandler> cancelHandler { get { return (h, d) => h.OnCancel(d); } }

		static List<T> Handlers<T>(GameObject go) where T : IEventSystemHandler
		{
			List<T> l = new List<T>();
			if (go == null || !go.activeInHierarchy) return l;
			foreach (Component c in go.GetComponents<Component>())
				if (c is T && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled)) l.Add((T)(object)c);
			return l;
		}
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			List<T> hs = Handlers<T>(target);
			foreach (T h in hs)
			{
				try { functor(h, eventData); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return hs.Count > 0;
		}
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (Execute(t.gameObject, eventData, callbackFunction)) return t.gameObject;
			return null;
		}
		public static bool CanHandleEvent<T>(GameObject go) where T : IEventSystemHandler { return Handlers<T>(go).Count > 0; }
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			for (Transform t = root != null ? root.transform : null; t != null; t = t.parent)
				if (CanHandleEvent<T>(t.gameObject)) return t.gameObject;
			return null;
		}
	}

	// The pointer as the input module drives it: enter/exit along the hierarchy, press, release, click.
	internal static class Pointer
	{
		internal static PointerEventData s_Data;
		internal static void Reset() { s_Data = null; }
		static PointerEventData Data(GameObject over)
		{
			if (s_Data == null) s_Data = new PointerEventData(EventSystem.current) { pointerId = 0, button = PointerEventData.InputButton.Left };
			s_Data.Reset();
			Vector2 pos = over != null ? (Vector2)ScreenPoint(over.transform) : s_Data.position;
			s_Data.delta = pos - s_Data.position;
			s_Data.position = pos;
			s_Data.pointerCurrentRaycast = new RaycastResult { gameObject = over, screenPosition = pos, module = over != null ? over.GetComponentInParent<BaseRaycaster>() : null };
			Input.mousePosition = pos;
			return s_Data;
		}
		internal static Vector3 ScreenPoint(Transform t)
		{
			Vector3 p = t.position;
			Canvas c = t.GetComponentInParent<Canvas>();
			if (c != null) c = c.rootCanvas;
			if (c == null || c.renderMode == RenderMode.WorldSpace) return p;
			Vector3 local = c.transform.InverseTransformPoint(p) * c.scaleFactor;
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
				for (Transform t = old.transform; t != null && t != common; t = t.parent) { ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerExitHandler); d.hovered.Remove(t.gameObject); }
			d.pointerEnter = over;
			if (over != null)
				for (Transform t = over.transform; t != null && t != common; t = t.parent) { d.hovered.Add(t.gameObject); ExecuteEvents.Execute(t.gameObject, d, ExecuteEvents.pointerEnterHandler); }
		}
		internal static void Press(GameObject over)
		{
			Move(over);
			PointerEventData d = Data(over);
			d.eligibleForClick = true; d.delta = Vector2.zero; d.dragging = false; d.useDragThreshold = true;
			d.pressPosition = d.position; d.pointerPressRaycast = d.pointerCurrentRaycast;
			GameObject press = ExecuteEvents.ExecuteHierarchy(over, d, ExecuteEvents.pointerDownHandler);
			if (press == null) press = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			d.clickCount = 1; d.clickTime = Time.unscaledTime;
			d.pointerPress = press; d.rawPointerPress = over;
			d.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
			if (d.pointerDrag != null) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.initializePotentialDrag);
			if (press == null && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null, d);
		}
		internal static void Drag(GameObject over)
		{
			Move(over);
			PointerEventData d = Data(over);
			if (d.pointerDrag == null) return;
			if (!d.dragging) { ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.beginDragHandler); d.dragging = true; }
			ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.dragHandler);
		}
		internal static void Release(bool exitAfter)
		{
			if (s_Data == null) return;
			PointerEventData d = s_Data;
			GameObject over = d.pointerEnter;
			ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerUpHandler);
			GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			if (d.pointerPress != null && d.pointerPress == clickHandler && d.eligibleForClick) ExecuteEvents.Execute(d.pointerPress, d, ExecuteEvents.pointerClickHandler);
			else if (over != null && d.dragging) ExecuteEvents.ExecuteHierarchy(over, d, ExecuteEvents.dropHandler);
			if (d.pointerDrag != null && d.dragging) ExecuteEvents.Execute(d.pointerDrag, d, ExecuteEvents.endDragHandler);
			d.eligibleForClick = false; d.pointerPress = null; d.rawPointerPress = null; d.dragging = false; d.pointerDrag = null;
			if (exitAfter) Move(null);
		}
	}
}

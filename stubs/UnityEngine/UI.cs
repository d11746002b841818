// Part of the Unity engine stand-in: UnityEngine.UI components (values and events; no rendering, no layout engine).
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		readonly List<UIVertex> m_Verts = new List<UIVertex>();
		public void Clear() { m_Verts.Clear(); }
		public void AddUIVertexQuad(UIVertex[] verts) { m_Verts.AddRange(verts); }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual Texture mainTexture { get { return Texture2D.whiteTexture; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual void SetNativeSize() { }
		/// <summary>
		/// Only clears the helper here, while Unity's Graphic adds a colored quad covering its
		/// rect.
		/// </summary>
		protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Type m_Type;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Type type { get { return m_Type; } set { m_Type = value; } }
		public override Texture mainTexture { get { return m_Sprite != null ? m_Sprite.texture : Texture2D.whiteTexture; } }
		public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		[SerializeField] Font m_Font;
		[SerializeField] int m_FontSize = 14;
		[SerializeField] TextAnchor m_Alignment;
		[SerializeField] bool m_BestFit;
		[SerializeField] int m_MaxSize = 40;
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public Font font { get { return m_Font; } set { m_Font = value; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
		public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
		public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
		public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
	}

	// Pointer enter/exit/down/up drive the state transitions; a disabled (or group-disabled) selectable takes no action.
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
		[SerializeField] Transition m_Transition = Transition.ColorTint;
		[SerializeField] bool m_Interactable = true;
		[SerializeField] Graphic m_TargetGraphic;
		bool m_PointerInside, m_PointerDown;
		public Transition transition { get { return m_Transition; } set { m_Transition = value; } }
		public Image image { get { return m_TargetGraphic as Image; } set { m_TargetGraphic = value; } }
		public bool interactable { get { return m_Interactable; } set { if (m_Interactable == value) return; m_Interactable = value; Evaluate(false); } }
		public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(transform, false); }
		protected override void Awake() { if (m_TargetGraphic == null) m_TargetGraphic = GetComponent<Graphic>(); }
		protected override void OnEnable() { Evaluate(true); }
		protected override void OnDisable() { m_PointerInside = m_PointerDown = false; Evaluate(true); }
		void Evaluate(bool instant)
		{
			SelectionState s = !IsInteractable() ? SelectionState.Disabled : m_PointerDown && m_PointerInside ? SelectionState.Pressed : m_PointerInside ? SelectionState.Highlighted : SelectionState.Normal;
			if (IsActive()) DoStateTransition(s, instant);
		}
		/// <summary>
		/// Empty here, so no transition tints, swaps or animates the target graphic, unlike Unity's
		/// Selectable.
		/// </summary>
		protected virtual void DoStateTransition(SelectionState state, bool instant) { }
		/// <summary>
		/// Any pointer button counts here, as in the click handlers below, while Unity's
		/// Selectable, Button, Toggle and InputField ignore all but the left button.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { m_PointerDown = true; Evaluate(false); }
		public virtual void OnPointerUp(PointerEventData eventData) { m_PointerDown = false; Evaluate(false); }
		public virtual void OnPointerEnter(PointerEventData eventData) { m_PointerInside = true; Evaluate(false); }
		public virtual void OnPointerExit(PointerEventData eventData) { m_PointerInside = false; Evaluate(false); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) m_OnClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		public ToggleEvent onValueChanged = new ToggleEvent();
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[SerializeField] protected string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		public bool isFocused { get; private set; }
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		/// <summary>
		/// Focuses at once here, while Unity's InputField only sets a flag and becomes focused on
		/// its next update.
		/// </summary>
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { if (!isFocused) return; isFocused = false; m_OnEndEdit.Invoke(m_Text); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) ActivateInputField(); }
	}

	// ---- layout (values only) ----
	public interface ILayoutElement
	{
		void CalculateLayoutInputHorizontal();
		void CalculateLayoutInputVertical();
		float minWidth { get; }
		float preferredWidth { get; }
		float flexibleWidth { get; }
		float minHeight { get; }
		float preferredHeight { get; }
		float flexibleHeight { get; }
		int layoutPriority { get; }
	}
	public interface ILayoutIgnorer { bool ignoreLayout { get; } }

	public class LayoutElement : UIBehaviour
	{
		[SerializeField] float m_MinWidth = -1f, m_MinHeight = -1f;
		public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }
		public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
	}
	public abstract class LayoutGroup : UIBehaviour
	{
		[SerializeField] protected TextAnchor m_ChildAlignment;
		public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; } }
	}
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		[SerializeField] protected float m_Spacing;
		[SerializeField] protected bool m_ChildForceExpandWidth = true, m_ChildForceExpandHeight = true;
		public float spacing { get { return m_Spacing; } set { m_Spacing = value; } }
		public bool childForceExpandWidth { get { return m_ChildForceExpandWidth; } set { m_ChildForceExpandWidth = value; } }
		public bool childForceExpandHeight { get { return m_ChildForceExpandHeight; } set { m_ChildForceExpandHeight = value; } }
	}
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	/// <summary>
	/// Does nothing here, while Unity queues the rect for a layout rebuild.
	/// </summary>
	public static class LayoutRebuilder { public static void MarkLayoutForRebuild(RectTransform rect) { } }
}

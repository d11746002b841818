// Part of the Unity engine stand-in: IMGUI (GUI, GUILayout, styles). Each OnGUI pass records its controls; the driver presses buttons and sets values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIContent
	{
		public string text = "";
		public Texture image;
		public string tooltip = "";
		public GUIContent() { }
		public GUIContent(string text) { this.text = text ?? ""; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) : this(text) { this.image = image; }
		public GUIContent(string text, string tooltip) : this(text) { this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) : this(text, image) { this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }
		public static GUIContent none { get { return new GUIContent(""); } }
		internal static string Label(GUIContent c) { return c == null ? "" : c.text != "" ? c.text : c.image != null ? "[" + c.image.name + "]" : ""; }
	}

	public class GUIStyleState { public Color textColor = Color.black; public Texture2D background; public Texture2D[] scaledBackgrounds; }

	public class GUIStyle
	{
		public string name = "";
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap, richText = true, clipping, stretchWidth = true, stretchHeight;
		public float fixedWidth, fixedHeight;
		public Vector2 contentOffset;
		public ImagePosition imagePosition;
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState(), onHover = new GUIStyleState(), onActive = new GUIStyleState(), onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset(), margin = new RectOffset(), padding = new RectOffset(), overflow = new RectOffset();
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name; font = other.font; fontSize = other.fontSize; fontStyle = other.fontStyle; alignment = other.alignment; wordWrap = other.wordWrap; richText = other.richText;
			fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight; stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
			normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
		}
		public static GUIStyle none { get { return new GUIStyle(); } }
		public float lineHeight { get { return (fontSize > 0 ? fontSize : 14) * 1.2f; } }
		public Vector2 CalcSize(GUIContent content) { int n = content == null ? 0 : content.text.Length; float f = fontSize > 0 ? fontSize : 14; return new Vector2(n * f * 0.5f + padding.horizontal, f * 1.2f + padding.vertical); }
		public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}
	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	public sealed class GUISkin : ScriptableObject
	{
		public Font font;
		public GUIStyle box = new GUIStyle { name = "box" }, label = new GUIStyle { name = "label" }, button = new GUIStyle { name = "button", alignment = TextAnchor.MiddleCenter };
		public GUIStyle textField = new GUIStyle { name = "textfield" }, textArea = new GUIStyle { name = "textarea" }, toggle = new GUIStyle { name = "toggle" }, window = new GUIStyle { name = "window" };
		public GUIStyle horizontalSlider = new GUIStyle { name = "horizontalslider" }, horizontalSliderThumb = new GUIStyle { name = "horizontalsliderthumb" };
		public GUIStyle verticalSlider = new GUIStyle { name = "verticalslider" }, verticalSliderThumb = new GUIStyle { name = "verticalsliderthumb" };
		public GUIStyle horizontalScrollbar = new GUIStyle(), verticalScrollbar = new GUIStyle(), scrollView = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[0];
		readonly Dictionary<string, GUIStyle> m_Extra = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUIStyle FindStyle(string styleName)
		{
			foreach (GUIStyle s in new GUIStyle[] { box, label, button, textField, textArea, toggle, window, horizontalSlider, horizontalSliderThumb, verticalSlider, verticalSliderThumb })
				if (string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			foreach (GUIStyle s in customStyles) if (s != null && string.Equals(s.name, styleName, StringComparison.OrdinalIgnoreCase)) return s;
			GUIStyle e;
			return m_Extra.TryGetValue(styleName, out e) ? e : null;
		}
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			if (s == null) { s = new GUIStyle { name = styleName }; m_Extra[styleName] = s; }
			return s;
		}
	}

	public sealed class GUILayoutOption { internal readonly string kind; internal readonly float value; internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; } }

	public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12 }
	public class Event
	{
		public static Event current { get; internal set; } = new Event();
		public EventType type { get; set; } = EventType.Repaint;
		public Vector2 mousePosition { get; set; }
		public KeyCode keyCode { get; set; }
		public char character { get; set; }
		public int button { get; set; }
		public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
		public bool isMouse { get { return type <= EventType.MouseDrag; } }
		public void Use() { }
	}

	public class GUI
	{
		internal static List<string> s_Controls = new List<string>(), s_Last = new List<string>();
		internal static string s_PendingPress, s_Press, s_PendingText, s_PendingValue;
		internal static bool s_Pressed;
		static GUISkin s_Skin;
		public static GUISkin skin { get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; } set { s_Skin = value; } }
		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static string tooltip { get; set; } = "";
		public delegate void WindowFunction(int id);

		internal static void ResetAll() { s_Controls.Clear(); s_Last.Clear(); s_PendingPress = s_Press = s_PendingText = s_PendingValue = null; s_Skin = null; depth = 0; enabled = true; color = backgroundColor = contentColor = Color.white; }
		internal static void BeginPass() { s_Controls = new List<string>(); s_Press = s_PendingPress; s_PendingPress = null; s_Pressed = false; }
		internal static void BeginBehaviour() { depth = 0; enabled = true; changed = false; }
		internal static void EndPass() { s_Last = s_Controls; s_Press = null; }
		internal static void Record(string s) { s_Controls.Add(s); }
		internal static bool PressButton(string kind, string label)
		{
			Record(kind + " \"" + label + "\"");
			if (s_Press != null && !s_Pressed && enabled && label == s_Press) { s_Pressed = true; changed = true; return true; }
			return false;
		}
		internal static string EditText(string kind, string text)
		{
			if (s_PendingText != null && enabled) { text = s_PendingText; s_PendingText = null; changed = true; }
			Record(kind + " \"" + text + "\"");
			return text ?? "";
		}
		internal static bool EditToggle(bool value, string label)
		{
			if (s_PendingValue != null && enabled) { string v = s_PendingValue.Trim().ToLowerInvariant(); s_PendingValue = null; value = v == "true" || v == "1" || v == "on" || v == "yes"; changed = true; }
			Record("Toggle [" + (value ? "x" : " ") + "] \"" + label + "\"");
			return value;
		}
		internal static float EditSlider(float value, float a, float b)
		{
			float f;
			if (s_PendingValue != null && enabled && float.TryParse(s_PendingValue, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { s_PendingValue = null; value = f; changed = true; }
			value = Mathf.Clamp(value, Math.Min(a, b), Math.Max(a, b));
			Record("Slider " + value.ToString(CultureInfo.InvariantCulture) + " (" + a.ToString(CultureInfo.InvariantCulture) + ".." + b.ToString(CultureInfo.InvariantCulture) + ")");
			return value;
		}

		public static void Label(Rect position, string text) { Record("Label \"" + text + "\""); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
		public static void Label(Rect position, GUIContent content) { Label(position, GUIContent.Label(content)); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, GUIContent.Label(content)); }
		public static void Label(Rect position, Texture image) { Label(position, new GUIContent(image)); }
		public static void Box(Rect position, string text) { Record("Box \"" + text + "\""); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, text); }
		public static void Box(Rect position, GUIContent content) { Box(position, GUIContent.Label(content)); }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { Box(position, GUIContent.Label(content)); }
		public static void Box(Rect position, Texture image) { Box(position, new GUIContent(image)); }
		public static bool Button(Rect position, string text) { return PressButton("Button", text); }
		public static bool Button(Rect position, string text, GUIStyle style) { return PressButton("Button", text); }
		public static bool Button(Rect position, GUIContent content) { return PressButton("Button", GUIContent.Label(content)); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return PressButton("Button", GUIContent.Label(content)); }
		public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image)); }
		public static bool RepeatButton(Rect position, string text) { return PressButton("Button", text); }
		public static string TextField(Rect position, string text) { return EditText("TextField", text); }
		public static string TextField(Rect position, string text, int maxLength) { return EditText("TextField", text); }
		public static string TextField(Rect position, string text, GUIStyle style) { return EditText("TextField", text); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return EditText("TextField", text); }
		public static string TextArea(Rect position, string text) { return EditText("TextArea", text); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return EditText("TextArea", text); }
		public static string PasswordField(Rect position, string password, char maskChar) { return EditText("PasswordField", password); }
		public static bool Toggle(Rect position, bool value, string text) { return EditToggle(value, text); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return EditToggle(value, text); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return EditToggle(value, GUIContent.Label(content)); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return EditSlider(value, leftValue, rightValue); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return EditSlider(value, leftValue, rightValue); }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return EditSlider(value, topValue, bottomValue); }
		public static int Toolbar(Rect position, int selected, string[] texts) { for (int i = 0; i < texts.Length; i++) if (PressButton("Toolbar", texts[i])) selected = i; return selected; }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Toolbar(position, selected, texts); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { }
		public static void BeginGroup(Rect position) { }
		public static void BeginGroup(Rect position, string text) { }
		public static void BeginGroup(Rect position, GUIStyle style) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void EndScrollView(bool handleScrollWheel) { }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { Record("Window \"" + text + "\""); if (func != null) func(id); return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, GUIContent.Label(content)); }
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text); }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }
		public static string GetNameOfFocusedControl() { return ""; }
		public static void FocusWindow(int windowID) { }
		public static void BringWindowToFront(int windowID) { }
	}
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUIUtility
	{
		public static int hotControl { get; set; }
		public static int keyboardControl { get; set; }
		public static string systemCopyBuffer { get; set; } = "";
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
		public static Vector2 GUIToScreenPoint(Vector2 p) { return p; }
		public static Vector2 ScreenToGUIPoint(Vector2 p) { return p; }
		public static void ExitGUI() { }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float v) { return new GUILayoutOption("MinWidth", v); }
		public static GUILayoutOption MaxWidth(float v) { return new GUILayoutOption("MaxWidth", v); }
		public static GUILayoutOption MinHeight(float v) { return new GUILayoutOption("MinHeight", v); }
		public static GUILayoutOption MaxHeight(float v) { return new GUILayoutOption("MaxHeight", v); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1 : 0); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand ? 1 : 0); }

		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label \"" + text + "\""); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text); }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { Label(GUIContent.Label(content)); }
		public static void Label(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { Label(GUIContent.Label(content)); }
		public static void Label(Texture image, params GUILayoutOption[] options) { Label(new GUIContent(image)); }
		public static void Box(string text, params GUILayoutOption[] options) { GUI.Record("Box \"" + text + "\""); }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { Box(text); }
		public static void Box(GUIContent content, params GUILayoutOption[] options) { Box(GUIContent.Label(content)); }
		public static void Box(Texture image, params GUILayoutOption[] options) { Box(new GUIContent(image)); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.PressButton("Button", text); }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.PressButton("Button", text); }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.PressButton("Button", GUIContent.Label(content)); }
		public static bool Button(GUIContent content, GUIStyle style, params GUILayoutOption[] options) { return GUI.PressButton("Button", GUIContent.Label(content)); }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return Button(new GUIContent(image)); }
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) { return Button(new GUIContent(image)); }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return GUI.PressButton("Button", text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.EditText("TextField", text); }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return GUI.EditText("TextField", text); }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.EditText("TextField", text); }
		public static string TextField(string text, int maxLength, GUIStyle style, params GUILayoutOption[] options) { return GUI.EditText("TextField", text); }
		public static string TextArea(string text, params GUILayoutOption[] options) { return GUI.EditText("TextArea", text); }
		public static string TextArea(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.EditText("TextArea", text); }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return GUI.EditText("PasswordField", password); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.EditToggle(value, text); }
		public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.EditToggle(value, text); }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return GUI.EditToggle(value, GUIContent.Label(content)); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.EditSlider(value, leftValue, rightValue); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb, params GUILayoutOption[] options) { return GUI.EditSlider(value, leftValue, rightValue); }
		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) { return GUI.EditSlider(value, topValue, bottomValue); }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return GUI.Toolbar(new Rect(), selected, texts); }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return GUI.Toolbar(new Rect(), selected, texts); }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void BeginArea(Rect screenRect, string text, GUIStyle style) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, bool alwaysShowHorizontal, bool alwaysShowVertical, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { return GUI.Window(id, screenRect, func, text); }
	}

	public struct Matrix4x4
	{
		public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
		public static Matrix4x4 identity { get { return new Matrix4x4 { m00 = 1f, m11 = 1f, m22 = 1f, m33 = 1f }; } }
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) { Matrix4x4 m = identity; m.m00 = s.x; m.m11 = s.y; m.m22 = s.z; m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z; return m; }
		public static Matrix4x4 Scale(Vector3 s) { return TRS(Vector3.zero, Quaternion.identity, s); }
		public Vector3 MultiplyPoint(Vector3 p) { return new Vector3(m00 * p.x + m01 * p.y + m02 * p.z + m03, m10 * p.x + m11 * p.y + m12 * p.z + m13, m20 * p.x + m21 * p.y + m22 * p.z + m23); }
		public Vector3 MultiplyPoint3x4(Vector3 p) { return MultiplyPoint(p); }
	}
}

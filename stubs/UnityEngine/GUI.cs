// Part of the Unity engine stand-in: IMGUI (GUI, GUILayout, styles). Each OnGUI pass records its controls; the driver presses buttons and sets values.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUIStyle
	{
		public string name = "";
		public TextAnchor alignment;
		public GUIStyle() { }
		/// <summary>
		/// Only the name and alignment are copied in this stub, unlike Unity, whose copy
		/// constructor copies every setting of the other style.
		/// </summary>
		public GUIStyle(GUIStyle other) { name = other.name; alignment = other.alignment; }
	}

	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> m_Styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			// An unknown style name makes and keeps a new empty style in this stub, unlike Unity,
			// which logs a warning and returns the skin's error style.
			if (!m_Styles.TryGetValue(styleName, out s)) m_Styles[styleName] = s = new GUIStyle { name = styleName };
			return s;
		}
	}

	public sealed class GUILayoutOption { internal GUILayoutOption() { } }

	public class GUI
	{
		internal static List<string> s_Controls = new List<string>(), s_Last = new List<string>();
		internal static string s_PendingPress, s_Press, s_PendingText;
		// Values for the next pass's sliders and toggles, in drawing order; "-" leaves a control as it is.
		internal static Queue<string> s_PendingValues = new Queue<string>();
		internal static bool s_Pressed;
		static GUISkin s_Skin;
		/// <summary>
		/// This getter works anywhere in this stub, unlike Unity, which throws when GUI functions
		/// are called outside OnGUI.
		/// </summary>
		public static GUISkin skin { get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; } }
		public static int depth { get; set; }

		internal static void ResetAll() { s_Controls.Clear(); s_Last.Clear(); s_PendingPress = s_Press = s_PendingText = null; s_PendingValues.Clear(); s_Skin = null; }
		internal static void BeginPass() { s_Controls = new List<string>(); s_Press = s_PendingPress; s_PendingPress = null; s_Pressed = false; }
		internal static void EndPass() { s_Last = s_Controls; s_Press = null; s_PendingValues.Clear(); }
		internal static void Record(string s) { s_Controls.Add(s); }
		internal static bool PressButton(string label)
		{
			Record("Button \"" + label + "\"");
			if (s_Press != null && !s_Pressed && label == s_Press) { s_Pressed = true; return true; }
			return false;
		}
		internal static string EditText(string text)
		{
			if (s_PendingText != null) { text = s_PendingText; s_PendingText = null; }
			Record("TextField \"" + text + "\"");
			return text ?? "";
		}
		internal static bool EditToggle(bool value, string label)
		{
			string v = NextValue();
			bool on = v == "true" || v == "1" || v == "on" || v == "yes";
			if (on || v == "false" || v == "0" || v == "off" || v == "no") { s_PendingValues.Dequeue(); value = on; }
			Record("Toggle [" + (value ? "x" : " ") + "] \"" + label + "\"");
			return value;
		}
		// The head of the pending values for this control, or null; a "-" is taken here and leaves the control as it is.
		static string NextValue()
		{
			if (s_PendingValues.Count == 0) return null;
			if (s_PendingValues.Peek() == "-") { s_PendingValues.Dequeue(); return null; }
			return s_PendingValues.Peek().Trim().ToLowerInvariant();
		}
		internal static float EditSlider(float value, float leftValue, float rightValue)
		{
			float f;
			if (float.TryParse(NextValue(), NumberStyles.Float, CultureInfo.InvariantCulture, out f)) { s_PendingValues.Dequeue(); value = f; }
			value = Mathf.Clamp(value, Math.Min(leftValue, rightValue), Math.Max(leftValue, rightValue));
			Record("Slider " + value.ToString(CultureInfo.InvariantCulture) + " (" + leftValue.ToString(CultureInfo.InvariantCulture) + ".." + rightValue.ToString(CultureInfo.InvariantCulture) + ")");
			return value;
		}

		public static void Box(Rect position, string text) { Record("Box \"" + text + "\""); }
		public static bool Button(Rect position, string text) { return PressButton(text); }
	}

	public class GUILayout
	{
		/// <summary>
		/// The width and height are ignored in this stub and the options have no effect, unlike
		/// Unity, where they constrain the layout.
		/// </summary>
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("Label \"" + text + "\""); }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { Label(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.PressButton(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.EditText(text); }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return GUI.EditToggle(value, text); }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return GUI.EditSlider(value, leftValue, rightValue); }
		public static void Space(float pixels) { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
	}
}

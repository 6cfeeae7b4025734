// Stands in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, styles, contents) as the SDK test screens and FPSDisplay
// call it. Nothing is drawn or laid out: OnGUI runs once a frame (Player.Step), a modal window calls its window function, a button
// returns true once in the frame after the host pressed its label (StandIn.Gui.Press), a text field gives back the value it is given
// until the host focuses it by the label drawn just before it (StandIn.Gui.Focus) and the on-screen keyboard that opens is done,
// toggles give back the value they are given, and the labels and window titles drawn in a frame are kept for the host (StandIn.Gui.Texts).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; } = Color.black;
	}

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
	}

	[Serializable]
	public class GUIContent
	{
		public GUIContent(string text) { this.text = text; }

		public string text { get; set; } = "";
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly float value;

		internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		public static void Label(Rect position, string text) { StandIn.Gui.Draw("label", text); }
		public static void Label(Rect position, string text, GUIStyle style) { StandIn.Gui.Draw("label", text); }
		public static bool Button(Rect position, string text) { return StandIn.Gui.Button(text); }
		public static string TextField(Rect position, string text) { return StandIn.Gui.Field(text); }
		public static string TextArea(Rect position, string text) { return StandIn.Gui.Field(text); }
		public static bool Toggle(Rect position, bool value, string text) { return value; }

		/// <summary>As Unity: the window's function draws its contents now; the window keeps its place.</summary>
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text)
		{
			StandIn.Gui.Draw("window", text);
			func(id);
			return clientRect;
		}
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }

		public static void Label(string text, params GUILayoutOption[] options) { StandIn.Gui.Draw("label", text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return StandIn.Gui.Button(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return StandIn.Gui.Field(text); }
	}
}

namespace UnityEngine.StandIn
{
	/// <summary>The host's side of the immediate-mode GUI: what the last frame's OnGUI drew, a press of a button by its label, and a tap
	/// on a text field, named by the label drawn just before it.</summary>
	public static class Gui
	{
		private static List<string> s_Drawing = new List<string>(), s_Drawn = new List<string>();
		private static List<string> s_Buttons = new List<string>(), s_LastButtons = new List<string>();
		private static Dictionary<string, string> s_Fields = new Dictionary<string, string>(), s_LastFields = new Dictionary<string, string>();
		private static string s_Press, s_Label, s_Focus;
		private static TouchScreenKeyboard s_Keyboard;

		/// <summary>The labels and window titles of the last frame, each as "label &lt;text&gt;" or "window &lt;title&gt;", in drawing order.</summary>
		public static IReadOnlyList<string> Texts { get { return s_Drawn; } }

		/// <summary>Presses the button of that label in the next frame; false when the last frame drew none.</summary>
		public static bool Press(string label)
		{
			if (!s_LastButtons.Contains(label)) return false;
			s_Press = label;
			return true;
		}

		/// <summary>As a tap on a device: focuses the text field the last frame drew just after that label (its spaces at the ends left out) and
		/// opens the on-screen keyboard with the field's text; false when there is none.</summary>
		public static bool Focus(string label)
		{
			string text;
			if (!s_LastFields.TryGetValue(label.Trim(), out text)) return false;
			s_Focus = label.Trim();
			s_Keyboard = TouchScreenKeyboard.Open(text);
			return true;
		}

		internal static void Draw(string kind, string text)
		{
			if (kind == "label") s_Label = text;
			if (!string.IsNullOrEmpty(text)) s_Drawing.Add(kind + " " + text);
		}

		/// <summary>A text field: once the keyboard its focus opened is done, it gives back the typed text (and loses the focus).</summary>
		internal static string Field(string text)
		{
			string label = s_Label == null ? null : s_Label.Trim();
			s_Label = null;
			if (label == null) return text;
			s_Fields[label] = text;
			if (label != s_Focus || !s_Keyboard.done) return text;
			s_Focus = null;
			return s_Keyboard.wasCanceled ? text : s_Keyboard.text;
		}

		internal static bool Button(string label)
		{
			s_Buttons.Add(label);
			if (label != s_Press) return false;
			s_Press = null;
			return true;
		}

		internal static void BeginFrame()
		{
			s_Drawing.Clear();
			s_Buttons.Clear();
			s_Fields.Clear();
			s_Label = null;
		}

		/// <summary>The frame's drawing becomes the last frame's; a press its frame did not take is dropped.</summary>
		internal static void EndFrame()
		{
			List<string> t = s_Drawn; s_Drawn = s_Drawing; s_Drawing = t;
			t = s_LastButtons; s_LastButtons = s_Buttons; s_Buttons = t;
			Dictionary<string, string> f = s_LastFields; s_LastFields = s_Fields; s_Fields = f;
			s_Press = null;
		}

		internal static void Clear()
		{
			s_Focus = null;
			BeginFrame();
			EndFrame();
		}
	}
}

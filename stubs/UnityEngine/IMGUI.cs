// Stands in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, styles, contents); nothing is drawn, buttons are never pressed and fields give back their input.
using System;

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
		public GUIStyle() { }
		public GUIStyle(GUIStyle other)
		{
			if (other == null) return;
			name = other.name;
			normal = Copy(other.normal); hover = Copy(other.hover); active = Copy(other.active); focused = Copy(other.focused);
			onNormal = Copy(other.onNormal); onHover = Copy(other.onHover); onActive = Copy(other.onActive); onFocused = Copy(other.onFocused);
			padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
			margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
			border = new RectOffset(other.border.left, other.border.right, other.border.top, other.border.bottom);
			alignment = other.alignment; fontSize = other.fontSize; fontStyle = other.fontStyle; font = other.font;
			wordWrap = other.wordWrap; richText = other.richText; fixedWidth = other.fixedWidth; fixedHeight = other.fixedHeight;
			stretchWidth = other.stretchWidth; stretchHeight = other.stretchHeight;
		}

		private static GUIStyleState Copy(GUIStyleState s) { return new GUIStyleState { background = s.background, textColor = s.textColor }; }

		public string name { get; set; } = "";
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public GUIStyleState hover { get; set; } = new GUIStyleState();
		public GUIStyleState active { get; set; } = new GUIStyleState();
		public GUIStyleState focused { get; set; } = new GUIStyleState();
		public GUIStyleState onNormal { get; set; } = new GUIStyleState();
		public GUIStyleState onHover { get; set; } = new GUIStyleState();
		public GUIStyleState onActive { get; set; } = new GUIStyleState();
		public GUIStyleState onFocused { get; set; } = new GUIStyleState();
		public RectOffset padding { get; set; } = new RectOffset();
		public RectOffset margin { get; set; } = new RectOffset();
		public RectOffset border { get; set; } = new RectOffset();
		public RectOffset overflow { get; set; } = new RectOffset();
		public TextAnchor alignment { get; set; }
		public int fontSize { get; set; }
		public FontStyle fontStyle { get; set; }
		public Font font { get; set; }
		public bool wordWrap { get; set; }
		public bool richText { get; set; } = true;
		public float fixedWidth { get; set; }
		public float fixedHeight { get; set; }
		public bool stretchWidth { get; set; } = true;
		public bool stretchHeight { get; set; }

		public static GUIStyle none { get { return new GUIStyle(); } }

		public Vector2 CalcSize(GUIContent content)
		{
			float size = fontSize > 0 ? fontSize : 13f;
			string t = content != null && content.text != null ? content.text : "";
			return new Vector2(t.Length * size * 0.5f + padding.horizontal, size + padding.vertical);
		}

		public float CalcHeight(GUIContent content, float width) { return CalcSize(content).y; }

		// As Unity: a style named by a string is the current skin's style of that name.
		public static implicit operator GUIStyle(string str) { return GUI.skin.GetStyle(str); }
	}

	[Serializable]
	public class GUIContent
	{
		public GUIContent() { }
		public GUIContent(string text) { this.text = text; }
		public GUIContent(Texture image) { this.image = image; }
		public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
		public GUIContent(string text, Texture image, string tooltip) { this.text = text; this.image = image; this.tooltip = tooltip; }
		public GUIContent(GUIContent src) { text = src.text; image = src.image; tooltip = src.tooltip; }

		public string text { get; set; } = "";
		public Texture image { get; set; }
		public string tooltip { get; set; } = "";

		public static GUIContent none { get { return new GUIContent(""); } }
	}

	public sealed class GUISkin : ScriptableObject
	{
		private readonly System.Collections.Generic.Dictionary<string, GUIStyle> m_Styles = new System.Collections.Generic.Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public Font font { get; set; }
		public GUIStyle box { get { return GetStyle("box"); } set { m_Styles["box"] = value; } }
		public GUIStyle label { get { return GetStyle("label"); } set { m_Styles["label"] = value; } }
		public GUIStyle textField { get { return GetStyle("textfield"); } set { m_Styles["textfield"] = value; } }
		public GUIStyle textArea { get { return GetStyle("textarea"); } set { m_Styles["textarea"] = value; } }
		public GUIStyle button { get { return GetStyle("button"); } set { m_Styles["button"] = value; } }
		public GUIStyle toggle { get { return GetStyle("toggle"); } set { m_Styles["toggle"] = value; } }
		public GUIStyle window { get { return GetStyle("window"); } set { m_Styles["window"] = value; } }
		public GUIStyle scrollView { get { return GetStyle("scrollview"); } set { m_Styles["scrollview"] = value; } }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s = FindStyle(styleName);
			return s != null ? s : GUIStyle.none;
		}

		public GUIStyle FindStyle(string styleName)
		{
			if (styleName == null) return null;
			GUIStyle s;
			if (!m_Styles.TryGetValue(styleName, out s))
			{
				s = new GUIStyle();
				s.name = styleName;
				m_Styles[styleName] = s;
			}
			return s;
		}
	}

	public sealed class GUILayoutOption
	{
		internal readonly string kind;
		internal readonly object value;

		internal GUILayoutOption(string kind, object value) { this.kind = kind; this.value = value; }
	}

	public class GUI
	{
		public delegate void WindowFunction(int id);

		private static GUISkin s_Skin;

		public static GUISkin skin
		{
			get { if (s_Skin == null) s_Skin = ScriptableObject.CreateInstance<GUISkin>(); return s_Skin; }
			set { s_Skin = value; }
		}

		public static Color color { get; set; } = Color.white;
		public static Color backgroundColor { get; set; } = Color.white;
		public static Color contentColor { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static bool changed { get; set; }
		public static int depth { get; set; }
		public static string tooltip { get; set; } = "";

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Label(Rect position, GUIContent content) { }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { }
		public static void Label(Rect position, Texture image) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, GUIContent content) { }
		public static void Box(Rect position, GUIContent content, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return false; }
		public static bool Button(Rect position, string text, GUIStyle style) { return false; }
		public static bool Button(Rect position, GUIContent content) { return false; }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return false; }
		public static bool Button(Rect position, Texture image) { return false; }
		public static bool RepeatButton(Rect position, string text) { return false; }
		public static string TextField(Rect position, string text) { return text; }
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		public static string TextField(Rect position, string text, GUIStyle style) { return text; }
		public static string TextArea(Rect position, string text) { return text; }
		public static string TextArea(Rect position, string text, int maxLength) { return text; }
		public static string PasswordField(Rect position, string password, char maskChar) { return password; }
		public static bool Toggle(Rect position, bool value, string text) { return value; }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return value; }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return value; }
		public static int Toolbar(Rect position, int selected, string[] texts) { return selected; }
		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return selected; }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount) { return selected; }
		public static int SelectionGrid(Rect position, int selected, GUIContent[] content, int xCount, GUIStyle style) { return selected; }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return value; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return clientRect; }
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, GUIContent content) { return clientRect; }
		public static Rect ModalWindow(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return clientRect; }
		public static void DragWindow() { }
		public static void DragWindow(Rect position) { }
		public static void BringWindowToFront(int windowID) { }
		public static void FocusControl(string name) { }
		public static void SetNextControlName(string name) { }
		public static string GetNameOfFocusedControl() { return ""; }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}

	public class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }
		public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand); }
		public static GUILayoutOption ExpandHeight(bool expand) { return new GUILayoutOption("ExpandHeight", expand); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, string text) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, GUIStyle style, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Space(float pixels) { }
		public static void FlexibleSpace() { }

		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(GUIContent content, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static bool Button(GUIContent content, params GUILayoutOption[] options) { return false; }
		public static bool Button(Texture image, params GUILayoutOption[] options) { return false; }
		public static bool RepeatButton(string text, params GUILayoutOption[] options) { return false; }
		public static string TextField(string text, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) { return text; }
		public static string TextField(string text, GUIStyle style, params GUILayoutOption[] options) { return text; }
		public static string TextArea(string text, params GUILayoutOption[] options) { return text; }
		public static string PasswordField(string password, char maskChar, params GUILayoutOption[] options) { return password; }
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static bool Toggle(bool value, GUIContent content, params GUILayoutOption[] options) { return value; }
		public static int Toolbar(int selected, string[] texts, params GUILayoutOption[] options) { return selected; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) { return value; }
	}
}

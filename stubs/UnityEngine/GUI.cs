// Engine stand-in: immediate-mode GUI. Each call of a frame is recorded (kind, text, style, rect)
// for the host to print; a button returns true in the frame a left click falls inside its rect
// (GUI coordinates, origin top left). Styles are only names.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyle
	{
		public readonly string name;
		public GUIStyle(string name) { this.name = name; }
		public static GUIStyle none { get { return new GUIStyle("none"); } }
		public static implicit operator GUIStyle(string name) { return new GUIStyle(name); }
	}

	public class GUIControl
	{
		public string kind, text, style, image;
		public Rect rect;
		public override string ToString() { return kind + " \"" + text + "\" [" + style + "]" + (image == null ? "" : " <" + image + ">") + " " + rect; }
	}

	public static class GUI
	{
		public static GUISkin skin;
		/// <summary>The controls of the current frame, or of the last one between frames.</summary>
		public static readonly List<GUIControl> Controls = new List<GUIControl>();

		internal static void BeginFrame() { Controls.Clear(); }

		static bool Record(string kind, Rect rect, string text, Texture image, GUIStyle style)
		{
			Controls.Add(new GUIControl { kind = kind, rect = rect, text = text, style = style == null ? "" : style.name, image = image == null ? null : image.name });
			return kind == "Button" && Input.GetMouseButtonDown(0) && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static bool Button(Rect position, string text) { return Record("Button", position, text, null, "button"); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Record("Button", position, text, null, style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Record("Button", position, "", image, style); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null, style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, "", image, style); }
	}

	// Controls stack downwards in their area, side by side between BeginHorizontal and EndHorizontal.
	public static class GUILayout
	{
		const float RowHeight = 60, ControlWidth = 240;
		static Rect area;
		static float x, y;
		static bool horizontal;

		internal static void Reset() { BeginArea(new Rect(0, 0, Screen.width, Screen.height)); }
		public static void BeginArea(Rect screenRect) { area = screenRect; x = y = 0; horizontal = false; }
		public static void EndArea() { Reset(); }
		public static void BeginHorizontal() { horizontal = true; x = 0; }
		public static void EndHorizontal() { horizontal = false; x = 0; y += RowHeight; }

		static Rect Next()
		{
			Rect r = horizontal ? new Rect(area.x + x, area.y + y, ControlWidth, RowHeight) : new Rect(area.x, area.y + y, area.width, RowHeight);
			if (horizontal) x += ControlWidth; else y += RowHeight;
			return r;
		}

		public static bool Button(string text, GUIStyle style) { return GUI.Button(Next(), text, style); }
		public static void Label(string text, GUIStyle style) { GUI.Label(Next(), text, style); }
	}
}

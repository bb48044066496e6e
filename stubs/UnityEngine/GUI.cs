// Stand-in for the Unity engine: immediate-mode GUI that draws nothing but records what each frame shows; only the members the game calls.
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class GUI
	{
		internal class Item { public string kind, text, tex; public Rect rect; public int depth; public Color color; }
		static List<Item> items = new List<Item>();
		static string clickText, pendingText, typed, pendingTyped;
		static Vector2? clickPoint, pendingPoint;
		static Rect? focus;
		static Vector2 scale = new Vector2(1, 1), offset;
		public static int depth;
		public static GUISkin skin;
		public static Color color = Color.white;

		// Host side: clicks and typing given between frames apply to the next frame's OnGUI calls.
		public static void HostClickText(string text) { pendingText = text; }
		public static void HostClickPoint(float x, float y)
		{
			pendingPoint = new Vector2(x, y);
			Input.HostMouse(x, Screen.height - y);
			Input.HostTap(KeyCode.Mouse0);
		}
		public static void HostType(string text) { pendingTyped = text; }
		public static void HostBeginFrame()
		{
			items.Clear();
			clickText = pendingText; clickPoint = pendingPoint; typed = pendingTyped;
			pendingText = pendingTyped = null; pendingPoint = null;
			HostBeginOnGUI();
		}
		// Each OnGUI call starts with the plain matrix, skin and depth.
		public static void HostBeginOnGUI() { scale = new Vector2(1, 1); offset = Vector2.zero; skin = null; depth = 0; color = Color.white; }
		public static string Describe()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Item i in items.OrderByDescending(i => i.depth))
				sb.AppendFormat("{0,-7} {1}{2} at {3:F0},{4:F0} size {5:F0}x{6:F0}{7}\n", i.kind, i.tex == null ? "" : "[" + i.tex + "] ",
					i.text == null ? "" : "\"" + i.text.Replace("\n", "\\n") + "\"", i.rect.x, i.rect.y, i.rect.width, i.rect.height,
					i.color.r == 1 && i.color.g == 1 && i.color.b == 1 && i.color.a == 1 ? "" : " tint " + i.color);
			return sb.ToString();
		}

		internal static Item Record(string kind, Rect r, string text, string tex)
		{
			r = new Rect(r.x * scale.x + offset.x, r.y * scale.y + offset.y, r.width * scale.x, r.height * scale.y);
			Item i = new Item { kind = kind, rect = r, text = text, tex = tex, depth = depth, color = color };
			items.Add(i);
			return i;
		}
		internal static string Name(Texture t) { return t == null ? "(none)" : t.name; }
		internal static bool Click(Item i)
		{
			bool hit = (clickText != null && (clickText == i.text || clickText == i.tex))
				|| (clickPoint.HasValue && i.rect.width > 0 && i.rect.Contains(clickPoint.Value));
			if (hit) { clickText = null; clickPoint = null; }
			return hit;
		}
		internal static void Scale(Vector2 s, Vector2 pivot)
		{
			offset = new Vector2(pivot.x + s.x * (offset.x - pivot.x), pivot.y + s.y * (offset.y - pivot.y));
			scale = new Vector2(scale.x * s.x, scale.y * s.y);
		}

		public static void Label(Rect r, string text) { Record("label", r, text, null); }
		/// <summary>
		/// The style is ignored in this stub, whereas Unity draws the label with it.
		/// </summary>
		public static void Label(Rect r, string text, GUIStyle style) { Record("label", r, text, null); }
		public static void Box(Rect r, string text) { Record("box", r, text, null); }
		public static void DrawTexture(Rect r, Texture tex) { Record("texture", r, null, Name(tex)); }
		/// <summary>
		/// The scale mode is ignored, so the recorded size is always the given rectangle, unlike
		/// Unity, which fits the texture to the rectangle by that mode.
		/// </summary>
		public static void DrawTexture(Rect r, Texture tex, ScaleMode mode) { Record("texture", r, null, Name(tex)); }
		public static bool Button(Rect r, string text) { return Click(Record("button", r, text, null)); }
		public static bool Button(Rect r, Texture tex, GUIStyle style) { return Click(Record("button", r, null, Name(tex))); }
		// Typing goes to the field last clicked (by point), else to the first field drawn.
		public static string TextField(Rect r, string text)
		{
			Item i = Record("field", r, text, null);
			if (Click(i)) focus = i.rect;
			if (typed != null && (focus == null || focus.Value.Equals(i.rect))) { i.text = text = typed; typed = null; }
			return text;
		}
	}

	public static class GUILayout
	{
		// No layout is done: these items are recorded without a place, so they are clicked by text.
		public static void Label(string text) { GUI.Record("label", new Rect(), text, null); }
		public static bool Button(string text) { return GUI.Click(GUI.Record("button", new Rect(), text, null)); }
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot) { GUI.Scale(scale, pivot); }
	}

	public static class Graphics
	{
		/// <summary>
		/// Unity draws this straight to the screen using the source rectangle and the four borders,
		/// while this stub ignores those arguments and records it as a GUI texture item.
		/// </summary>
		public static void DrawTexture(Rect r, Texture tex, Rect source, int left, int right, int top, int bottom) { GUI.Record("texture", r, null, GUI.Name(tex)); }
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin : Object
	{
	}
}

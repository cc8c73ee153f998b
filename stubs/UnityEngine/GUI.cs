// Stand-in for the Unity engine (headless): immediate-mode GUI; what the Repaint event draws is recorded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		UpperRight = 2,
		MiddleLeft = 3,
		MiddleCenter = 4,
		LowerRight = 8
	}

	public enum TextAlignment
	{
		Center = 1
	}

	public sealed class GUIStyle
	{
		public static GUIStyle none
		{
			get { return new GUIStyle(); }
		}

		public TextAnchor alignment { get; set; }
	}

	public sealed class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

		public Font font { get; set; }

		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle s;
			// A style name not in the skin gives a fresh default style here, kept for later calls.
			// Unity logs a warning that the style can't be found and returns the skin's error
			// style.
			if (!styles.TryGetValue(styleName, out s))
			{
				s = new GUIStyle();
				styles[styleName] = s;
			}
			return s;
		}
	}

	public class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static readonly Stack<Vector2> groups = new Stack<Vector2>();
		static readonly List<ShownItem> drawn = new List<ShownItem>();
		static readonly List<int> drawnBlock = new List<int>();
		static readonly List<int> blockDepth = new List<int>();
		static List<ShownItem> shown = new List<ShownItem>();
		static Color m_Color = Color.white;
		static Color m_ContentColor = Color.white;
		static int m_Depth;
		static bool repaint;
		static bool pressed;
		static Vector2 press;
		internal static Vector2 Offset;

		/// <summary>
		/// There is no setter here: a script can't assign GUI.skin as it can in Unity.
		/// </summary>
		public static GUISkin skin
		{
			get { return defaultSkin; }
		}

		public static Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public static Color contentColor
		{
			get { return m_ContentColor; }
			set { m_ContentColor = value; }
		}

		public static int depth
		{
			get { return m_Depth; }
			set { m_Depth = value; }
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image != null)
				Record("texture", image.name, null, position, m_Color.a);
		}

		public static void Label(Rect position, string text)
		{
			Record("label", null, text ?? "", position, m_Color.a * m_ContentColor.a);
		}

		public static bool Button(Rect position, string text)
		{
			Record("button", null, text ?? "", position, m_Color.a * m_ContentColor.a);
			return Clicked(position);
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			Record("button", image != null ? image.name : "none", null, position, m_Color.a * m_ContentColor.a);
			return Clicked(position);
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push(Offset);
			Offset = new Vector2(Offset.x + position.x, Offset.y + position.y);
		}

		public static void EndGroup()
		{
			if (groups.Count > 0)
				Offset = groups.Pop();
		}

		static Rect Absolute(Rect r)
		{
			return new Rect(r.x + Offset.x, r.y + Offset.y, r.width, r.height);
		}

		static bool Clicked(Rect position)
		{
			Event e = Event.current;
			if (e == null || e.type != EventType.MouseUp || !pressed)
				return false;
			Rect a = Absolute(position);
			return a.Contains(press) && a.Contains(e.m_Position);
		}

		static void Record(string kind, string name, string text, Rect position, float alpha)
		{
			if (!repaint)
				return;
			if (blockDepth.Count == 0)
				blockDepth.Add(0);
			ShownItem item = new ShownItem();
			item.kind = kind;
			item.name = name;
			item.text = text;
			item.rect = Absolute(position);
			item.alpha = alpha;
			drawn.Add(item);
			drawnBlock.Add(blockDepth.Count - 1);
		}

		static void CloseBlock()
		{
			if (repaint && blockDepth.Count > 0)
				blockDepth[blockDepth.Count - 1] = m_Depth;
		}

		internal static List<Event> FrameEvents()
		{
			List<Event> events = Input.FrameInputEvents();
			Vector2 mouse = Input.GuiMouse();
			// One Layout event comes after all input events here. Unity sends a Layout event
			// before each other event.
			events.Add(new Event(EventType.Layout, mouse));
			events.Add(new Event(EventType.Repaint, mouse));
			return events;
		}

		internal static void BeginEvent(Event e)
		{
			CloseBlock();
			Event.current = e;
			repaint = e.type == EventType.Repaint;
			if (e.type == EventType.MouseDown)
			{
				pressed = true;
				press = e.m_Position;
			}
			groups.Clear();
			Offset = Vector2.zero;
		}

		internal static void BeginOnGUI()
		{
			CloseBlock();
			m_Color = Color.white;
			m_ContentColor = Color.white;
			defaultSkin.font = null;
			m_Depth = 0;
			groups.Clear();
			Offset = Vector2.zero;
			if (repaint)
				blockDepth.Add(0);
		}

		internal static void EndFrame()
		{
			CloseBlock();
			List<ShownItem> items = new List<ShownItem>();
			List<GUIElement> elements = new List<GUIElement>();
			foreach (Object o in Object.FindObjectsOfType(typeof(GUITexture)))
				elements.Add((GUIElement)o);
			foreach (Object o in Object.FindObjectsOfType(typeof(GUIText)))
				elements.Add((GUIElement)o);
			foreach (GUIElement e in elements.Where(e => e.enabled).OrderBy(e => e.transform.position.z))
			{
				ShownItem item = e.Shown();
				if (item != null)
					items.Add(item);
			}
			List<int> order = Enumerable.Range(0, drawn.Count).OrderByDescending(i => blockDepth[drawnBlock[i]]).ToList();
			foreach (int i in order)
				items.Add(drawn[i]);
			shown = items;
			drawn.Clear();
			drawnBlock.Clear();
			blockDepth.Clear();
			repaint = false;
			groups.Clear();
			Offset = Vector2.zero;
			Event.current = null;
		}

		internal static List<ShownItem> Shown()
		{
			return new List<ShownItem>(shown);
		}

		internal static List<string> ScreenLines()
		{
			List<string> lines = new List<string>();
			foreach (ShownItem i in shown)
				lines.Add(i.ToString());
			return lines;
		}

		internal static void Reset()
		{
			shown = new List<ShownItem>();
			drawn.Clear();
			drawnBlock.Clear();
			blockDepth.Clear();
			groups.Clear();
			Offset = Vector2.zero;
			repaint = false;
			pressed = false;
			Event.current = null;
		}
	}
}

// Stand-in for the Unity engine (headless): Input, fed by the host's scripted taps, drags and keys.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Stationary (2) is absent here, unlike Unity, so no touch in this stub ever reports it.
	/// </summary>
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		internal int m_FingerId;
		internal Vector2 m_Position;
		internal Vector2 m_PositionDelta;
		internal TouchPhase m_Phase;

		public int fingerId
		{
			get { return m_FingerId; }
		}

		public Vector2 position
		{
			get { return m_Position; }
		}

		public Vector2 deltaPosition
		{
			get { return m_PositionDelta; }
		}

		public TouchPhase phase
		{
			get { return m_Phase; }
		}
	}

	public sealed class Input
	{
		sealed class Gesture
		{
			public int finger;
			public Vector2[] points;
			public int step;
		}

		static readonly List<Gesture> gestures = new List<Gesture>();
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
		static readonly List<KeyCode> keysDown = new List<KeyCode>();
		static readonly List<Touch> current = new List<Touch>();
		static readonly List<Event> events = new List<Event>();
		static bool mouseDown;
		static bool mouseUp;
		static Vector3 mouse;
		static int nextFinger;

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		/// <summary>
		/// Only button 0 can read as pressed here, driven by the scripted touches; Unity also
		/// reports the other mouse buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		public static Vector3 mousePosition
		{
			get { return mouse; }
		}

		public static bool anyKeyDown
		{
			get { return keysDown.Count > 0 || mouseDown; }
		}

		public static int touchCount
		{
			get { return current.Count; }
		}

		public static Touch[] touches
		{
			get { return current.ToArray(); }
		}

		public static Touch GetTouch(int index)
		{
			return current[index];
		}

		internal static void QueueTap(float guiX, float guiY)
		{
			Vector2 p = new Vector2(guiX, guiY);
			Queue(new Vector2[] { p, p });
		}

		internal static void QueueDrag(float x1, float y1, float x2, float y2, int frames)
		{
			if (frames < 1)
				frames = 1;
			Vector2[] points = new Vector2[frames + 2];
			points[0] = new Vector2(x1, y1);
			for (int i = 1; i <= frames; i++)
			{
				float t = (float)i / frames;
				points[i] = new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
			}
			points[frames + 1] = new Vector2(x2, y2);
			Queue(points);
		}

		internal static void QueueKey(KeyCode key)
		{
			queuedKeys.Add(key);
		}

		static void Queue(Vector2[] points)
		{
			Gesture g = new Gesture();
			g.finger = nextFinger++;
			g.points = points;
			gestures.Add(g);
		}

		static Vector2 ToScreen(Vector2 gui)
		{
			return new Vector2(gui.x, Screen.height - gui.y);
		}

		internal static void BeginFrame()
		{
			keysDown.Clear();
			keysDown.AddRange(queuedKeys);
			queuedKeys.Clear();
			current.Clear();
			events.Clear();
			mouseDown = false;
			mouseUp = false;
			foreach (Gesture g in gestures)
			{
				int last = g.points.Length - 1;
				Touch t = new Touch();
				t.m_FingerId = g.finger;
				t.m_Position = ToScreen(g.points[g.step]);
				t.m_Phase = g.step == 0 ? TouchPhase.Began : g.step == last ? TouchPhase.Ended : TouchPhase.Moved;
				if (t.m_Phase == TouchPhase.Moved)
					t.m_PositionDelta = t.m_Position - ToScreen(g.points[g.step - 1]);
				current.Add(t);
				mouse = new Vector3(t.m_Position.x, t.m_Position.y, 0f);
				EventType type = t.m_Phase == TouchPhase.Began ? EventType.MouseDown : t.m_Phase == TouchPhase.Ended ? EventType.MouseUp : EventType.MouseDrag;
				events.Add(new Event(type, g.points[g.step]));
				if (type == EventType.MouseDown)
					mouseDown = true;
				if (type == EventType.MouseUp)
					mouseUp = true;
				g.step++;
			}
			gestures.RemoveAll(g => g.step >= g.points.Length);
			foreach (KeyCode k in keysDown)
				events.Add(new Event(EventType.KeyDown, GuiMouse()));
		}

		internal static Vector2 GuiMouse()
		{
			return new Vector2(mouse.x, Screen.height - mouse.y);
		}

		internal static List<Event> FrameInputEvents()
		{
			return new List<Event>(events);
		}

		internal static void Reset()
		{
			gestures.Clear();
			queuedKeys.Clear();
			keysDown.Clear();
			current.Clear();
			events.Clear();
			mouseDown = false;
			mouseUp = false;
			mouse = Vector3.zero;
		}
	}
}

// Stand-in for the Unity engine (headless): the IMGUI Event, positions in GUI coordinates (origin top left).
using System;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseDrag = 3,
		KeyDown = 4,
		Repaint = 7,
		Layout = 8
	}

	public sealed class Event
	{
		readonly EventType m_Type;
		internal readonly Vector2 m_Position;

		internal Event(EventType type, Vector2 guiPosition)
		{
			m_Type = type;
			m_Position = guiPosition;
		}

		public static Event current { get; internal set; }

		public EventType type
		{
			get { return m_Type; }
		}

		public Vector2 mousePosition
		{
			get { return m_Position - GUI.Offset; }
		}
	}
}

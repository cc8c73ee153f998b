// Stand-in for the Unity engine (headless): Rect (x, y, width, height).
using System;

namespace UnityEngine
{
	/// <summary>
	/// xMin, yMin, xMax and yMax are read-only here; in Unity each also has a setter that moves
	/// that edge.
	/// </summary>
	public struct Rect
	{
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float left, float top, float width, float height)
		{
			m_x = left;
			m_y = top;
			m_width = width;
			m_height = height;
		}

		public Rect(Rect source)
		{
			m_x = source.m_x;
			m_y = source.m_y;
			m_width = source.m_width;
			m_height = source.m_height;
		}

		public float x
		{
			get { return m_x; }
			set { m_x = value; }
		}

		public float y
		{
			get { return m_y; }
			set { m_y = value; }
		}

		public float width
		{
			get { return m_width; }
			set { m_width = value; }
		}

		public float height
		{
			get { return m_height; }
			set { m_height = value; }
		}

		public float xMin
		{
			get { return m_x; }
		}

		public float yMin
		{
			get { return m_y; }
		}

		public float xMax
		{
			get { return m_x + m_width; }
		}

		public float yMax
		{
			get { return m_y + m_height; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}
}

// Stand-in for the Unity engine (headless): Texture and Texture2D (a size, no pixels).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		internal int m_width;
		internal int m_height;

		internal Texture()
		{
		}

		public virtual int width
		{
			get { return m_width; }
		}

		public virtual int height
		{
			get { return m_height; }
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			m_width = width;
			m_height = height;
		}
	}
}

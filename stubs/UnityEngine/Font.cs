// Stand-in for the Unity engine (headless): Font (its material only).
using System;

namespace UnityEngine
{
	public sealed class Font : Object
	{
		Material m_material;

		public Font()
		{
		}

		public Material material
		{
			get { return m_material; }
			set { m_material = value; }
		}
	}
}

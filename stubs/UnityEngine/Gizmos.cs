// Stand-in for the Unity engine (headless): Gizmos (editor drawing; nothing is drawn).
using System;

namespace UnityEngine
{
	public sealed class Gizmos
	{
		static Color s_color = Color.white;

		public static Color color
		{
			get { return s_color; }
			set { s_color = value; }
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}
	}
}

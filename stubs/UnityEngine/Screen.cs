// Stand-in for the Unity engine (headless): Screen, 960x640 unless the host sets another size.
using System;

namespace UnityEngine
{
	public sealed class Screen
	{
		static int w = 960;
		static int h = 640;

		public static int width
		{
			get { return w; }
		}

		public static int height
		{
			get { return h; }
		}

		public static int sleepTimeout { get; set; }

		public static bool showCursor { get; set; }

		internal static void Set(int width, int height)
		{
			w = width;
			h = height;
		}
	}
}

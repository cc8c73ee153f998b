// Stand-in for the Unity engine (headless): Time, advanced by a fixed step per frame.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Each Advance adds 1/frameRate seconds, or 1/60, to realtimeSinceStartup, and that step times
	/// timeScale to time.
	/// </summary>
	public sealed class Time
	{
		internal static double now;
		internal static double realNow;
		internal static int frames;
		static float scale = 1f;

		internal static float Step
		{
			get { return Application.frameRate > 0 ? 1f / Application.frameRate : 1f / 60f; }
		}

		public static float time
		{
			get { return (float)now; }
		}

		public static float deltaTime
		{
			get { return Step * scale; }
		}

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		public static float realtimeSinceStartup
		{
			get { return (float)realNow; }
		}

		internal static void Advance()
		{
			now += (double)Step * scale;
			realNow += Step;
		}

		internal static void Reset()
		{
			now = 0;
			realNow = 0;
			frames = 0;
			scale = 1f;
		}
	}
}

// Stand-in for the Unity engine (headless): Random over a seeded System.Random.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static System.Random s_rng = new System.Random(Environment.TickCount);

		public static float value
		{
			get { return (float)(s_rng.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_rng.Next(min, max);
		}
	}
}

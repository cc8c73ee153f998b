// Stand-in for the Unity engine (headless): Debug, writing through Host.Log.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Host.Log(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Engine.LogError(message == null ? "Null" : message.ToString());
		}
	}
}

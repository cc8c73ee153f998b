// Stand-in for the Unity engine (headless): Application (an Android device), RuntimePlatform, NetworkReachability.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android = 11
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public sealed class Application
	{
		internal static int frameRate = -1;
		internal static string levelName = "";
		internal static string pendingLevel;
		internal static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static string loadedLevelName
		{
			get { return levelName; }
		}

		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		public static NetworkReachability internetReachability
		{
			get { return reachability; }
		}

		public static void LoadLevel(string name)
		{
			// Only records the name, whereas Unity replaces the scene and loadedLevelName at the
			// end of the frame.
			pendingLevel = name;
		}

		public static void OpenURL(string url)
		{
			Host.Log("OpenURL " + url);
		}

		public static void Quit()
		{
			Host.quit = true;
			Host.Log("Quit");
		}
	}
}

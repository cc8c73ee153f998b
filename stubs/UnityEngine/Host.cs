// Stand-in for the Unity engine (headless): the host API (not Unity's) that plays the player's part.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static Action<string> Log = Console.WriteLine;

		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> errors = new List<string>();
		internal static AndroidJavaObject activity;
		internal static bool quit;
		static string prefsFile;

		// Exceptions thrown by game code that the engine caught and logged (Unity logs them and goes on).
		public static IList<string> Errors
		{
			get { return errors; }
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		public static void SetScreen(int width, int height)
		{
			UnityEngine.Screen.Set(width, height);
		}

		public static string PrefsFile
		{
			get { return prefsFile; }
			set
			{
				prefsFile = value;
				PlayerPrefs.Load(value);
			}
		}

		public static void LoadScene(string name)
		{
			Application.pendingLevel = null;
			Engine.LoadLevel(name);
		}

		public static void Frame()
		{
			Engine.Frame();
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Engine.Frame();
		}

		public static void Wait(float seconds)
		{
			Frames((int)Math.Ceiling(seconds / Time.Step - 1e-4));
		}

		public static void Tap(float guiX, float guiY)
		{
			Input.QueueTap(guiX, guiY);
			Frames(2);
		}

		public static void Drag(float x1, float y1, float x2, float y2, float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / Time.Step));
			Input.QueueDrag(x1, y1, x2, y2, frames);
			Frames(frames + 2);
		}

		public static void Key(KeyCode key)
		{
			Input.QueueKey(key);
			Frame();
		}

		public static void Pause(bool paused)
		{
			Engine.Pause(paused);
		}

		public static void UnitySendMessage(string objectName, string method, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null)
			{
				Log("UnitySendMessage: object " + objectName + " not found");
				return;
			}
			if (!Engine.Send(go, method, arg))
				Log("UnitySendMessage: " + objectName + " has no receiver for " + method);
		}

		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static void AddResource(string path, Object asset)
		{
			Resources.table.Add(new KeyValuePair<string, Object>(path, asset));
		}

		public static void SetActivity(AndroidJavaObject activity)
		{
			Host.activity = activity;
		}

		public static bool QuitRequested
		{
			get { return quit; }
		}

		public static IList<string> Screen()
		{
			List<string> lines = new List<string>();
			lines.Add("scene " + Application.loadedLevelName);
			lines.AddRange(GUI.ScreenLines());
			return lines;
		}

		public static void Reset()
		{
			Engine.Reset();
			quit = false;
			prefsFile = null;
			PlayerPrefs.Clear();
			errors.Clear();
			Input.Reset();
			GUI.Reset();
		}
	}
}

// Stand-in for the Unity engine (headless): PlayerPrefs, kept in the text file Host.PrefsFile (one key a line).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		// value kinds: 'i' int, 'f' float, 's' string
		static readonly Dictionary<string, KeyValuePair<char, string>> prefs = new Dictionary<string, KeyValuePair<char, string>>();

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			KeyValuePair<char, string> v;
			if (prefs.TryGetValue(key, out v) && v.Key == 'i')
				return int.Parse(v.Value, CultureInfo.InvariantCulture);
			return defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		}

		public static float GetFloat(string key)
		{
			return GetFloat(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			KeyValuePair<char, string> v;
			if (prefs.TryGetValue(key, out v) && v.Key == 'f')
				return float.Parse(v.Value, CultureInfo.InvariantCulture);
			return defaultValue;
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			KeyValuePair<char, string> v;
			if (prefs.TryGetValue(key, out v) && v.Key == 's')
				return v.Value;
			return defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, 's', value ?? "");
		}

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (prefs.Remove(key))
				Save();
		}

		public static void DeleteAll()
		{
			prefs.Clear();
			Save();
		}

		public static void Save()
		{
			string file = Host.PrefsFile;
			if (string.IsNullOrEmpty(file))
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> p in prefs)
				sb.Append(p.Value.Key).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value.Value)).Append('\n');
			string dir = Path.GetDirectoryName(Path.GetFullPath(file));
			if (!Directory.Exists(dir))
				Directory.CreateDirectory(dir);
			File.WriteAllText(file, sb.ToString());
		}

		static void Set(string key, char kind, string value)
		{
			KeyValuePair<char, string> old;
			if (prefs.TryGetValue(key, out old) && old.Key == kind && old.Value == value)
				return;
			prefs[key] = new KeyValuePair<char, string>(kind, value);
			Save();
		}

		internal static void Load(string file)
		{
			prefs.Clear();
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3 || parts[0].Length != 1 || "ifs".IndexOf(parts[0][0]) < 0)
					continue;
				prefs[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		internal static void Clear()
		{
			prefs.Clear();
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
					sb.Append(c);
			}
			return sb.ToString();
		}
	}
}

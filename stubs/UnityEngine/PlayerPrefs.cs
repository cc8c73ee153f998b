// Stand-in for the Unity engine (headless): PlayerPrefs, kept in the text file Host.PrefsFile (one key a line).
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string GetString(string key)
		{
			string v;
			return prefs.TryGetValue(key, out v) ? v : "";
		}

		public static void SetString(string key, string value)
		{
			string old;
			if (prefs.TryGetValue(key, out old) && old == value)
				return;
			prefs[key] = value ?? "";
			// Every changed value rewrites the whole file at once; Unity writes to disk only on
			// PlayerPrefs.Save or when the application quits.
			Save();
		}

		public static bool HasKey(string key)
		{
			return prefs.ContainsKey(key);
		}

		static void Save()
		{
			string file = Host.PrefsFile;
			if (string.IsNullOrEmpty(file))
				return;
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, string> p in prefs)
				sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllText(file, sb.ToString());
		}

		internal static void Load(string file)
		{
			prefs.Clear();
			if (string.IsNullOrEmpty(file) || !File.Exists(file))
				return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] parts = line.Split('\t');
				if (parts.Length == 2)
					prefs[Unescape(parts[0])] = Unescape(parts[1]);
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

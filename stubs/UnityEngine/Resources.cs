// Stand-in for the Unity engine (headless): Resources, reading the table the host fills (Host.AddResource).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Assets come from the host's table by exact path and type; UnloadUnusedAssets frees nothing,
	/// unlike Unity's.
	/// </summary>
	public sealed class Resources
	{
		internal static readonly List<KeyValuePair<string, Object>> table = new List<KeyValuePair<string, Object>>();

		public static Object Load(string path, Type systemTypeInstance)
		{
			foreach (KeyValuePair<string, Object> e in table)
				if (e.Key == path && systemTypeInstance.IsInstanceOfType(e.Value) && e.Value)
					return e.Value;
			return null;
		}

		public static Object[] LoadAll(string path, Type systemTypeInstance)
		{
			string prefix = path.TrimEnd('/') + "/";
			List<Object> found = new List<Object>();
			foreach (KeyValuePair<string, Object> e in table)
				if ((e.Key.StartsWith(prefix, StringComparison.Ordinal) || e.Key == path) && systemTypeInstance.IsInstanceOfType(e.Value) && e.Value)
					found.Add(e.Value);
			return found.ToArray();
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return new AsyncOperation();
		}
	}
}

// Stand-in for the Unity engine (headless): what the last frame showed, for the host and the tests (not Unity API).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// ShownItem prints kind, quoted text or name, rounded rect (only x and y for guitext), and
	/// alpha under one.
	/// </summary>
	public class ShownItem
	{
		public string kind;
		public string name;
		public string text;
		public Rect rect;
		public float alpha = 1f;

		public Vector2 center
		{
			get { return new Vector2(rect.x + rect.width / 2f, rect.y + rect.height / 2f); }
		}

		public override string ToString()
		{
			string what = text != null ? "\"" + text.Replace("\n", "\\n") + "\"" : name;
			string where = kind == "guitext"
				? string.Format(CultureInfo.InvariantCulture, "[{0} {1}]", R(rect.x), R(rect.y))
				: string.Format(CultureInfo.InvariantCulture, "[{0} {1} {2} {3}]", R(rect.x), R(rect.y), R(rect.width), R(rect.height));
			string line = kind + " " + what + " " + where;
			if (alpha < 1f)
				line += string.Format(CultureInfo.InvariantCulture, " a={0:0.00}", alpha);
			return line;
		}

		static int R(float v)
		{
			return (int)Math.Round(v, MidpointRounding.AwayFromZero);
		}
	}

	public static class ScreenRecord
	{
		public static IList<ShownItem> Items()
		{
			return GUI.Shown();
		}
	}
}

/*
 * Splits text into lines and each line into coloured runs, then draws the runs left to right with
 * a fixed width per character and a fixed height per line, optionally centred. GUI.color and the
 * skin font are saved before drawing and restored afterwards. A colour set on one line stays in
 * effect on the lines after it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Draws text in which a code #RRGGBBAA switches the colour of the text after it.
/// </summary>
public static class FancyLabelClass
{
	private const float charWidth = 10f;
	private const float lineHeight = 20f;
	
	public static void FancyLabel(Rect position, string text, Font normalFont, Font boldFont, Font italicFont, TextAlignment alignment)
	{
		Color oldColor = GUI.color;
		Font oldFont = GUI.skin.font;
		GUI.skin.font = normalFont;
		
		Color color = oldColor;
		string[] lines = text.Split('\n');
		for (int l = 0; l < lines.Length; l++)
		{
			List<string> runs = new List<string>();
			List<Color> colors = new List<Color>();
			string line = lines[l];
			int runStart = 0;
			int length = 0;
			for (int i = 0; i < line.Length; i++)
			{
				Color code;
				// A # not followed by eight hex digits stays in the text as an ordinary character.
				if (line[i] == '#' && ParseColor(line, i + 1, out code))
				{
					if (i > runStart)
					{
						runs.Add(line.Substring(runStart, i - runStart));
						colors.Add(color);
						length += i - runStart;
					}
					color = code;
					// Skips the eight digits so the loop's i++ lands just past the code: a # at
					// index 3 leaves i at 11, and the next run starts at 12.
					i += 8;
					runStart = i + 1;
				}
			}
			if (line.Length > runStart)
			{
				runs.Add(line.Substring(runStart));
				colors.Add(color);
				length += line.Length - runStart;
			}
			
			float x = position.x;
			if (alignment == TextAlignment.Center)
				x += (position.width - length * charWidth) / 2;
			float y = position.y + l * lineHeight;
			for (int r = 0; r < runs.Count; r++)
			{
				float width = runs[r].Length * charWidth;
				GUI.color = colors[r];
				GUI.Label(new Rect(x, y, width, lineHeight), runs[r]);
				x += width;
			}
		}
		
		GUI.color = oldColor;
		GUI.skin.font = oldFont;
	}
	
	private static bool ParseColor(string text, int start, out Color color)
	{
		color = Color.white;
		// Eight characters must remain from start; a shorter tail fails to parse.
		if (start + 8 > text.Length)
			return false;
		float[] parts = new float[4];
		for (int i = 0; i < 4; i++)
		{
			int value;
			if (!int.TryParse(text.Substring(start + i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
				return false;
			parts[i] = value / 255f;
		}
		color = new Color(parts[0], parts[1], parts[2], parts[3]);
		return true;
	}
}

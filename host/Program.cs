// Host: plays Unity's part for the game's scripts: boots the boot scene (or one scene), feeds scripted input, prints what happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Parses the command line, sets the screen size, prefs file and activity, registers every scene,
/// then opens the boot scene, a chosen scene or a level. It then reads commands from a script file
/// or standard input. It echoes each command with "&gt; " and runs it through Run until input ends,
/// `quit` is given or the application asks to quit.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int width = 960, height = 640, location = 0;
		string prefs = "game.prefs", scene = null, mode = null, script = null;
		for (int i = 0; i < args.Length; i++)
		{
			string a = args[i];
			// Each "--" option but --cheats takes the next argument as its value; such an option
			// with nothing after it prints the usage. Any other argument names the script, and the
			// last one wins.
			bool value = a.StartsWith("--") && a != "--cheats";
			if (value && i + 1 == args.Length)
				return Usage();
			string next = value ? args[++i] : null;
			switch (a)
			{
				case "--screen":
					// "--screen 1280x720" gives 1280 by 640's replacement 720; lowercasing accepts
					// "X" too.
					string[] wh = next.ToLowerInvariant().Split('x');
					if (wh.Length != 2 || !int.TryParse(wh[0], out width) || !int.TryParse(wh[1], out height))
						return Usage();
					break;
				case "--prefs": prefs = next; break;
				case "--scene": scene = next; break;
				case "--mode": mode = next; break;
				case "--location":
					if (!int.TryParse(next, out location))
						return Usage();
					break;
				case "--cheats": Scenes.enableCheats = true; break;
				default:
					if (value)
						return Usage();
					script = a;
					break;
			}
		}
		Host.SetScreen(width, height);
		Host.PrefsFile = Path.GetFullPath(prefs);
		Host.SetActivity(new GameActivity());
		Scenes.RegisterAll();
		if (scene == null)
			Host.LoadScene(Scenes.Boot);
		else if (mode != null || location > 0 || scene.StartsWith("Location"))
		{
			// Without --location the digit ends the scene name, so "Location3" gives 3; a
			// non-digit leaves 0, which Math.Max raises to 1.
			if (location == 0)
				int.TryParse(scene.Substring(scene.Length - 1), out location);
			// Mode names match GameMode ignoring case; without --mode it is Robbery.
			Scenes.OpenLevel(scene, mode == null ? GameMode.Robbery : (GameMode)Enum.Parse(typeof(GameMode), mode, true), Math.Max(location, 1));
		}
		else
			Scenes.Open(scene);
		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!Host.QuitRequested && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			try
			{
				if (!Run(line))
					break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				// Missing or unparsable arguments, such as "tap 0.5" with no y, are reported here
				// and the run goes on.
				Console.WriteLine("bad command: " + line);
			}
		}
		if (Host.QuitRequested)
			Console.WriteLine("application quit");
		return 0;
	}

	static int Usage()
	{
		Console.Error.WriteLine("usage: Host [--screen WxH] [--prefs FILE] [--scene NAME [--mode M] [--location N]] [--cheats] [SCRIPT]");
		return 2;
	}

	// Runs one command line; false ends the run.
	public static bool Run(string line)
	{
		// w[0] always exists, because Main skips empty lines.
		string[] w = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": Host.Wait(F(w[1])); break;
			case "frames": Host.Frames(int.Parse(w[1])); break;
			case "tap": Host.Tap(F(w[1]), F(w[2])); break;
			case "drag": Host.Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]), F(w[5])); break;
			case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
			case "answer":
				if (GameActivity.instance.PendingDialog == null)
					Console.WriteLine("no dialog is open");
				else
					GameActivity.instance.Answer(line.Substring(w[0].Length).Trim());
				break;
			case "screen":
				foreach (string s in Scenes.Screen())
					Console.WriteLine("  " + s);
				break;
			case "prefs":
				if (File.Exists(Host.PrefsFile))
					foreach (string s in File.ReadAllLines(Host.PrefsFile))
						Console.WriteLine("  " + s);
				break;
			case "quit": return false;
			default: Console.WriteLine("unknown command: " + w[0]); break;
		}
		return true;
	}

	static float F(string s)
	{
		// Invariant culture, so "0.5" parses the same in every locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}

// Stand-in for the Gree SDK: a local player signs in; achievements and leaderboards are those of gree-data.txt; reports are kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace Gree
{
	public enum WidgetPosition
	{
		TopLeft
	}

	public static class Platform
	{
		public static void Initialize()
		{
			PluginLog.Write("Gree Initialize");
		}
	}

	public class User
	{
		public string userName { get; private set; }

		internal User(string name)
		{
			userName = name;
		}
	}

	public static class Authorizer
	{
		public static void Login(Action<User> onSuccess)
		{
			PluginLog.Write("Gree Login LocalPlayer");
			// Sign-in succeeds at once with a fixed user name and calls onSuccess inside this
			// call, whereas the Gree SDK signs in through its online service.
			onSuccess(new User("LocalPlayer"));
		}
	}

	public static class Widget
	{
		public static void Show(WidgetPosition position, bool expandable, bool visible)
		{
			PluginLog.Write("Gree Widget Show " + position + " expandable=" + expandable + " visible=" + visible);
		}

		public static void Dismiss()
		{
			PluginLog.Write("Gree Widget Dismiss");
		}
	}

	public static class Dashboard
	{
		public static void Launch(Hashtable parameters)
		{
			IEnumerable<string> pairs = parameters.Keys.Cast<object>().Select(k => k + "=" + parameters[k]).OrderBy(s => s, StringComparer.Ordinal);
			PluginLog.Write("Gree Dashboard Launch " + string.Join(" ", pairs));
		}
	}

	public class Achievement : IAchievement
	{
		public static readonly List<string> Reported = new List<string>();

		public string id { get; set; }
		public string achievementDescription { get; private set; }
		public double percentCompleted { get; set; }

		public void ReportProgress(Action<bool> callback)
		{
			bool known = GreeData.Achievements.Any(p => p.Key == id);
			if (known && percentCompleted >= 100)
			{
				Reported.Add(id);
			}
			PluginLog.Write("Gree Achievement " + id + " " + percentCompleted + "% " + (known ? "reported" : "unknown id"));
			callback(known);
		}

		public static void LoadAchievements(int startIndex, int count, Action<IAchievement[]> callback)
		{
			IAchievement[] list = GreeData.Achievements.Skip(Math.Max(startIndex - 1, 0)).Take(count)
				.Select(p => (IAchievement)new Achievement { id = p.Key, achievementDescription = p.Value }).ToArray();
			callback(list);
		}
	}

	public class Leaderboard : ILeaderboard
	{
		public string id { get; set; }

		public static void LoadLeaderboards(int startIndex, int count, Action<ILeaderboard[]> callback)
		{
			ILeaderboard[] list = GreeData.Leaderboards.Skip(Math.Max(startIndex - 1, 0)).Take(count)
				.Select(b => (ILeaderboard)new Leaderboard { id = b }).ToArray();
			callback(list);
		}
	}

	public class Score
	{
		public static readonly List<KeyValuePair<string, long>> Reported = new List<KeyValuePair<string, long>>();

		readonly string leaderboardId;
		readonly long value;

		public Score(string leaderboardId, long value)
		{
			this.leaderboardId = leaderboardId;
			this.value = value;
		}

		public void ReportScore(Action<bool> callback)
		{
			bool known = GreeData.Leaderboards.Contains(leaderboardId);
			if (known)
			{
				Reported.Add(new KeyValuePair<string, long>(leaderboardId, value));
			}
			PluginLog.Write("Gree Score " + leaderboardId + " " + value + " " + (known ? "reported" : "unknown id"));
			callback(known);
		}
	}

	internal static class GreeData
	{
		static List<KeyValuePair<string, string>> achievements;
		static List<string> leaderboards;

		internal static List<KeyValuePair<string, string>> Achievements
		{
			get
			{
				Load();
				return achievements;
			}
		}

		internal static List<string> Leaderboards
		{
			get
			{
				Load();
				return leaderboards;
			}
		}

		static void Load()
		{
			if (achievements != null)
			{
				return;
			}
			List<KeyValuePair<string, string>> a = new List<KeyValuePair<string, string>>();
			List<string> l = new List<string>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "gree-data.txt")))
			{
				string[] parts = line.Trim().Split(new char[] { ' ' }, 3);
				if (parts[0] == "achievement" && parts.Length == 3)
				{
					a.Add(new KeyValuePair<string, string>(parts[1], parts[2]));
				}
				else if (parts[0] == "leaderboard" && parts.Length >= 2)
				{
					l.Add(parts[1]);
				}
			}
			achievements = a;
			leaderboards = l;
		}
	}
}

// Stand-in for the Unity engine (headless): the social platform interfaces the Gree SDK implements.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface ILeaderboard
	{
		string id { get; set; }
	}

	public interface IAchievement
	{
		string id { get; set; }
	}
}

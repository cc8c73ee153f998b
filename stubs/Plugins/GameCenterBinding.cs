// Stand-in for the Prime31 Game Center binding (iOS): not available on Android; logs each call.
public enum GameCenterLeaderboardTimeScope
{
	AllTime = 2
}

public class GameCenterBinding
{
	public static bool isGameCenterAvailable()
	{
		return false;
	}

	public static bool isPlayerAuthenticated()
	{
		return false;
	}

	public static void authenticateLocalPlayer()
	{
		PluginLog.Write("GameCenter authenticateLocalPlayer: not available");
	}

	public static void showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope timeScope, string leaderboardId)
	{
		PluginLog.Write("GameCenter showLeaderboard " + leaderboardId + " " + timeScope + ": not available");
	}
}

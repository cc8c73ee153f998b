// Stand-in for the Crystal SDK (iOS achievements and leaderboards): logs each call.
public class CrystalUnityBasic
{
	public enum ActivateUiType
	{
		LeaderboardsUi
	}

	static readonly CrystalUnityBasic instance = new CrystalUnityBasic();

	public static CrystalUnityBasic Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Only logs, and no Crystal interface is shown, whereas the SDK opens the requested interface.
	/// </summary>
	public void ActivateUi(ActivateUiType type)
	{
		PluginLog.Write("Crystal ActivateUi " + type);
	}

	public void DeactivateUi()
	{
		PluginLog.Write("Crystal DeactivateUi");
	}

	public void DeactivatePullTabUi()
	{
		PluginLog.Write("Crystal DeactivatePullTabUi");
	}

	public void PostAchievement(string achievementId, bool wasObtained, string description, bool alwaysPopup, string gameCenterId)
	{
		PluginLog.Write("Crystal PostAchievement " + achievementId + " obtained=" + wasObtained + " " + description);
	}

	public void PostLeaderboardResult(string leaderboardId, int score, bool lowestValFirst, bool transmitToGameCenter)
	{
		PluginLog.Write("Crystal PostLeaderboardResult " + leaderboardId + " " + score);
	}
}

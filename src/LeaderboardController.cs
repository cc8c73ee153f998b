/*
 * Loads the platform leaderboards into a table keyed by id, and reports scores to a leaderboard
 * named by one of the static id strings. The table stays unset until the load callback has run.
 */
using UnityEngine;
using System.Collections;
using Gree;

public class LeaderboardController : MonoBehaviour {
	//property name is leaderbord's id from property file.

	public static string gasTotalKills = "10000707";
	public static string slumsTotalKills = "10000708";
	public static string portTotalKills = "10000709";
	public static string mansionTotalKills = "10000710";
	public static string bankTotalKills = "10000711";

	public static string totalKills = "10000706";

	public static string gasEndlessScore = "10000712";
	public static string slumsEndlessScore = "10000713";
	public static string portEndlessScore = "10000714";
	public static string mansionEndlessScore = "10000715";
	public static string bankEndlessScore = "10000716";

	private static Hashtable leaderboards;


	public static void InitLeaderboards()
	{
		// load the leaderboards
		System.Action<UnityEngine.SocialPlatforms.ILeaderboard[]> cf = delegate(UnityEngine.SocialPlatforms.ILeaderboard[] lbs) {
			
			// Each callback run builds a fresh table; Hashtable.Add throws if two leaderboards
			// share an id.
			leaderboards = new Hashtable ();
			foreach (UnityEngine.SocialPlatforms.ILeaderboard lb in lbs) {
				leaderboards.Add(lb.id , lb);
				
			}
			
			print (leaderboards.Count + " leaderboards was inited!");
		};
		Leaderboard.LoadLeaderboards (1, 0xFFFF, cf);
	}
	
	// function to call when updating a leaderboards score

	public static void ReportLeaderboardScore(string leaderboardId, long longScore){  
		// Wraps the id and the value; the outcome is only logged, never retried.
		Score score = new Score(leaderboardId, longScore);
		// The callback logs whether the report succeeded.
		score.ReportScore(
			(bool success) =>
			{
				print("Score " + longScore + (success ? " was" : " was not") + " reported to " + leaderboardId + " leaderboard.");
		});		
	
	}
}

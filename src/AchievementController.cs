/*
 * Keeps a table of Gree achievements keyed by id and reports unlocks against it. InitAchievements
 * requests achievements within fixed bounds and fills the table in its callback. UnlockAchievement
 * looks the id up there and reports full progress, so it has effect only after that callback has
 * run.
 */
using UnityEngine;
using System.Collections;
using Gree;
using UnitySocialPlatform = UnityEngine.SocialPlatforms;

public class AchievementController : MonoBehaviour
{
	/// <summary>
	/// Ids used as keys into the loaded table; callers pass these to UnlockAchievement.
	/// </summary>
	public static string adrenaline = "10002029";
	public static string godFather = "10002030";
	public static string bomberMan= "10002031";
	public static string killingMachine = "10002032";
	public static string skillful = "10002033";
	public static string sniperKiller = "10002034";
	public static string desperate = "10002035";
	public static string cityIsYours = "10002036";
	public static string wild = "10002037";
	public static string rich = "10002038";

    /// <summary>
    /// Null until the load callback runs; each load replaces it with a new table.
    /// </summary>
    private static Hashtable achievements = null;
	
	public static void InitAchievements(){
		Gree.Achievement.LoadAchievements(1, 65535,delegate (UnitySocialPlatform.IAchievement[] _achievements) {
           achievements = new Hashtable();
           foreach (UnitySocialPlatform.IAchievement achi in _achievements)
           {
                // Hashtable.Add throws on a duplicate id, which would stop the fill partway.
                achievements.Add(achi.id, achi);
           }
           Debug.Log(achievements.Count + " achievements was inited!");
        });
	}

	public static void UnlockAchievement(string achievementId){
		// An id that was not loaded, or a table that is not loaded yet, gives null, and nothing is
		// reported.
		Achievement achi = achievements == null ? null : (Achievement)achievements[achievementId];
		if (achi != null)
                {
					// The success flag passed to the callback is only logged.
					achi.percentCompleted = 100f;
					achi.ReportProgress(delegate (bool success) {
                    Debug.Log("Unlock result of " + achi.achievementDescription + " achievement is " + success);
              });
         }
	}
}

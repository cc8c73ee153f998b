/*
 * Gathers play statistics in static fields, fed by EventManager events. Awake subscribes every
 * handler, resets the per-session counters, and loads lifetime dog, sniper and boss kills from
 * EncryptedPlayerPrefs. OnDestroy saves those three counts and unsubscribes. Enemy kills are
 * counted per type index in two growable lists, and kill totals can unlock achievements through a
 * platform-specific call.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardsController : MonoBehaviour
{
	/// <summary>
	/// Real time in seconds since startup at the most recent "GameStarted", set by OnGameStart.
	/// </summary>
	static float timeFromStartGame;
	
	private static int returnedBags;
	private static int curentScores;
	public static int totalKilledEnemies;
	/// <summary>
	/// Kills per enemy type index for the life of the process; InitSomeParams only seeds it with a
	/// single zero when it is empty.
	/// </summary>
	static readonly List<int> killedEnemies = new List<int>();
	/// <summary>
	/// Same per-type tally, but it is cleared and reseeded with one zero each time InitSomeParams
	/// runs.
	/// </summary>
	static readonly List<int> killedEnemiesInGame = new List<int>();
	static readonly List<string> richedAchievements = new List<string>();

	public static int totalLivedWaves;
	public static int collectedLoots;
	public static int moneyFromTruck;
	public static bool isTruckDestroyed;

	public static int killedDogs;
	public static int killedSnipers;
	public static int killedBoses;

	private static int totalShoots;
	private static int totalAimHits;
	public static int totalDamageGot;

	private void Awake()
	{
		EventManager.AddListener("ScoreUpdate", OnUpdateScores);
		EventManager.AddListener("Shoot", OnShoot);
		EventManager.AddListener("EarnedScore", OnAddScore);
		EventManager.AddListener("EnemyKilled", OnEnemyKilled);
		EventManager.AddListener("BulletHit", OnHitBullet);
		EventManager.AddListener("GameStarted", OnGameStart);
		EventManager.AddListener("PlayerAttacked", OnDamage);

		EventManager.AddListener("BagReturned", OnBagReturned);
		EventManager.AddListener("BagStolen", OnBagStolen);
		InitSomeParams();
	}

	/// <summary>
	/// totalShoots, totalAimHits, curentScores and killedEnemies are not reset here, so their
	/// values carry over to the next instance.
	/// </summary>
	static void InitSomeParams()
	{
		killedDogs = EncryptedPlayerPrefs.GetInt("Dogs", 0);
		killedSnipers = EncryptedPlayerPrefs.GetInt("Snipers", 0);
		killedBoses = EncryptedPlayerPrefs.GetInt("Boses", 0);
		returnedBags = 0;
		totalDamageGot = 0;
		totalKilledEnemies = 0;
		totalLivedWaves = 0;
		moneyFromTruck = 0;
		collectedLoots = 0;
		isTruckDestroyed = false;
		if (killedEnemies.Count == 0)
		{
			killedEnemies.Add(0);
		}
		killedEnemiesInGame.Clear();
		killedEnemiesInGame.Add(0);
	}

	/// <summary>
	/// The "ScoreUpdate" payload replaces the running score, while "EarnedScore" in OnAddScore adds
	/// to it; both payloads are unboxed as int.
	/// </summary>
	static void OnUpdateScores(object scores)
	{
		curentScores = (int)scores;
	}

	static void OnAddScore(object score)
	{
		curentScores += (int)score;
	}

	static void OnBagStolen()
	{
	}

	static void OnGameStart()
	{
		timeFromStartGame = Time.realtimeSinceStartup;
	}

	static void OnShoot()
	{
		totalShoots++;
	}

	static void OnDamage(object damage)
	{
		totalDamageGot += (int)damage;
	}

	static void OnBagReturned()
	{
		returnedBags++;
	}

	static void OnHitBullet()
	{
		totalAimHits++;
	}

	/// <summary>
	/// The payload is the enemy type index. Each list is padded with zeros up to that index before
	/// it is incremented. Example: with 2 entries and type 4, cnt is 2 and the loop adds 1+4-2 = 3
	/// zeros, giving 5 entries, so index 4 exists.
	/// </summary>
	static void OnEnemyKilled(object type)
	{
		int typeIndex = (int)type;
		int cnt = killedEnemies.Count;
		if (killedEnemies.Count < typeIndex + 1)
		{
			for (int i = 0; i < 1 + typeIndex - cnt; i++)
			{
				killedEnemies.Add(0);
			}
		}
		killedEnemies[typeIndex]++;
		totalKilledEnemies++;
		
		// Fires only on the kill that brings the session total to exactly 25 while no damage has
		// been recorded since Awake.
		if(totalKilledEnemies == 25 && totalDamageGot==0)
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.desperate);
            }
            else
            {
                CrystalUnityBasic.Instance.PostAchievement("2422185530", true, "Desperate", false, "24221855301");
            }
		}

		#region sec
		// Each threshold is an exact match on the lifetime count. After unlocking, the count is
		// increased by one, so the same value cannot match again. Android unlocks through
		// AchievementController, and other platforms post through the Instance call with fixed
		// ids.
		if (killedDogs == 100)
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.wild);
            }
            else
            {
                CrystalUnityBasic.Instance.PostAchievement("2422200342", true, "Killed 100 enemy dogs", false, "24222003421");
            }
		    killedDogs++;
		}
		if (killedSnipers == 50)
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.sniperKiller);
            }
            else
            {
                CrystalUnityBasic.Instance.PostAchievement("2422178645", true, "Sniper Killer", false, "24221786451");
            }
		    killedSnipers++;
		}
		if (killedBoses == 15)
		{
            if (Application.platform == RuntimePlatform.Android)
            {
                AchievementController.UnlockAchievement(AchievementController.adrenaline);
            }
            else
            {
                CrystalUnityBasic.Instance.PostAchievement("2421982985", true, "Adrenaline", false, "24219829851");
            }
		    killedBoses++;
		}
		#endregion
		
		// Same zero padding for the per-session list, reusing cnt for that list's own length.
		cnt = killedEnemiesInGame.Count;
		if (killedEnemiesInGame.Count < typeIndex + 1)
		{
			for (int i = 0; i < 1 + typeIndex - cnt; i++)
			{
				killedEnemiesInGame.Add(0);
			}
		}
		killedEnemiesInGame[typeIndex]++;
	}

	/// <summary>
	/// Lifetime dog, sniper and boss counts are written before the listeners are removed, including
	/// any increase made by the threshold checks.
	/// </summary>
	private void OnDestroy()
	{
		EncryptedPlayerPrefs.SetInt("Dogs", killedDogs);
		EncryptedPlayerPrefs.SetInt("Snipers", killedSnipers);
		EncryptedPlayerPrefs.SetInt("Boses", killedBoses);
		EventManager.RemoveListener("ScoreUpdate", OnUpdateScores);
		EventManager.RemoveListener("Shoot", OnShoot);
		EventManager.RemoveListener("EnemyKilled", OnEnemyKilled);
		EventManager.RemoveListener("BulletHit", OnHitBullet);
		EventManager.RemoveListener("GameStarted", OnGameStart);
		EventManager.RemoveListener("PlayerAttacked", OnDamage);
		EventManager.RemoveListener("EarnedScore", OnAddScore);
		EventManager.RemoveListener("BagReturned", OnBagReturned);
		EventManager.RemoveListener("BagStolen", OnBagStolen);
	}
}

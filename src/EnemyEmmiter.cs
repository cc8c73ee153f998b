/*
 * Spawns pooled enemies in waves. On GameStarted, StartIt launches one spawning coroutine and one
 * interval-shortening coroutine for each wave the player has unlocked through the stored level and
 * card count. Each spawner picks random points around the field and skips points within 8 units of
 * an enemy. It spawns only while its type's count is below the cap, rescaling stats from each
 * enemy's defaults. Pause and UnPause call each other through Invoke to count waves, and the final
 * Survival wave ends the level.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyWave
{
	public GameObject enemyPrefab;
	public int maximumAtTime;
	public int pauseBeforEmmit;
	public float emmitingInterval;
	public float reduceStep;
	public float reduceEverySec;
	public int maxHealth;
	public int damage;
	public float moveSpeed;
	public int needCards;
	public int needPlayerLevel;

	/// <summary>
	/// Shortens the interval until it is 1 or less. For example, starting at 3 with a step of 0.5
	/// every 10 seconds, it goes 3, 2.5, 2, 1.5, 1 and then stops. A larger step can overshoot, as
	/// 1.2 becomes 0.7.
	/// </summary>
	public IEnumerator ReduceInterval()
	{
		while (emmitingInterval > 1)
		{
			yield return new WaitForSeconds(reduceEverySec);
			emmitingInterval -= reduceStep;
		}

	}

}
public class EnemyEmmiter : MonoBehaviour {
	public EnemyWave[] ewaves;
	public float pause;
	public static EnemyEmmiter instance;
	public static int curentWave;
	public static int totalwaves;
	public float pauseInterval;
	private bool emmitingIsPaused;
	private bool isEndless;

	private const int CastLayer = 1 << 10;
	public Vector2 center = Vector2.zero;
	public Vector2 fieldSize = new Vector2(1,2);
	public float abroadRange = 4;

	private EnemiesManager emanager;

	public float increaseHealth = 1;
	public float increaseSpeed = 1;
	public float increaseDamage = 1;

	public float e_increaseHealth = 1;
	public float e_increaseSpeed = 1;
	public float e_increaseDamage = 1;

	public float e_increaseHealthEachwave = 1.05f;
	public float e_increaseSpeedEachwave = 1.02f;
	private Vector3 randPos;
	void Awake()
	{
		instance = this;
		EventManager.AddListener("GameStarted", StartIt);
		isEndless = Game.gameMode == GameMode.Endless;
		if (Game.gameMode == GameMode.Survival)
		{
			curentWave = 1;
			// levels_params is indexed from zero, while level numbers start at 1.
			totalwaves = GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].waves;
		}
		if(isEndless)
		{
			curentWave = 1;
			// In Endless mode the wave count is only shown to the player; the end-of-level check
			// in Pause applies to Survival only.
			totalwaves = 65535;
		}
	}

	public void StartIt()
	{
		// Returning before the listener is removed means a later GameStarted event tries again.
		if (!Game.instance.play) return;
		emanager = EnemiesManager.instance;
		int playerLevel = EncryptedPlayerPrefs.GetInt("playerLevel");
		int playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");
		foreach (EnemyWave wave in ewaves)
		{
		
			if(playerLevel >= wave.needPlayerLevel && playerHasCards >= wave.needCards)
			{
				StartCoroutine(EmmitEnemyWave(wave));
				StartCoroutine(wave.ReduceInterval());
			}
		}
		if(pauseInterval != 0) Invoke("Pause", pauseInterval);
		Debug.Log("EE was started");
		// Unsubscribing makes the spawners start only once per emitter.
		EventManager.RemoveListener("GameStarted", StartIt);
	}

	void OnDestroy()
	{
		EventManager.RemoveListener("GameStarted", StartIt);
	}

	private IEnumerator EmmitEnemyWave(EnemyWave wave)
	{
	    // Endless allows 1.5 times the cap. A maximumAtTime of 4 spawns while fewer than 6 of that
	    // type exist.
	    float mnozhitel = isEndless ? 1.5f : 1;
	    int enemyType = wave.enemyPrefab.GetComponent<Enemy>().type;
		yield return new WaitForSeconds(wave.pauseBeforEmmit);
		while (true)
		{
			if (Game.gameFreezed)
				yield return null;
			randPos = Mathfx.RandomAbroadBox(fieldSize, center, abroadRange);
			// A rejected point is retried at the end of the frame, without waiting the wave
			// interval.
			if (IsNearAnotherEnemy(randPos) || emmitingIsPaused)
			{
				yield return new WaitForEndOfFrame();
				continue;
			}
			if (wave.maximumAtTime*mnozhitel > emanager.HowMuchOfType(enemyType))
			{
				var enemy = ObjectPoolManager.CreatePooled(wave.enemyPrefab, false).GetComponent<Enemy>();
				enemy.enabled = true;

                if(wave.moveSpeed != 0)
                    enemy.moveSpeed = wave.moveSpeed;
                if(wave.damage != 0)
                    enemy.damage = wave.damage;
                if(wave.maxHealth != 0)
                    enemy.maxHealth = wave.maxHealth;

				// Stats are computed from the defaults captured in Awake, so a reused pooled enemy
				// is not scaled twice.
				if(Game.gameMode != GameMode.Endless)
				{
					enemy.maxHealth = (int)(enemy.defaultHealth * increaseHealth);
					enemy.moveSpeed = enemy.defaultSpeed * increaseSpeed;
					enemy.slowMoveSpeed = enemy.defaultSlowSpeed * increaseSpeed;
					enemy.damage = (int) (enemy.defaultDamage*increaseDamage);
				}
				else
				{
					enemy.maxHealth = (int)(enemy.defaultHealth * e_increaseHealth);
					enemy.moveSpeed = enemy.defaultSpeed * e_increaseSpeed;
					enemy.slowMoveSpeed = enemy.defaultSlowSpeed * e_increaseSpeed;
					enemy.damage = (int) (enemy.defaultDamage*e_increaseDamage);
				}
				// Init must run after the speeds are set so that freeze and slowdown restore the
				// scaled values.
				enemy.Init();
				randPos.y = 0;
				enemy.transform.position = randPos;
				enemy.transform.rotation = Quaternion.identity;
				// inited is true only on a reused object that already ran Start. A fresh object
				// gets its Start call from Unity.
				if(enemy.inited)
					enemy.Start();
				enemy.radarScript.OnBecameInvisible();
				emanager.AddEnemy(enemy.type);
			}
			// The player's death ends this spawner after the current spawn attempt.
			if(Game.instance.playerIsDead) 
				break;
			yield return new WaitForSeconds(wave.emmitingInterval);
		}
	}
	private void EndLevel()
	{
		Game.instance.levelIsDone = true;

	}

	private static bool IsNearAnotherEnemy(Vector3 atPoint)
	{
		// Layer 10 is the layer Start gives living enemies, so no spawn lands within 8 units of
		// one.
		if (Physics.CheckSphere(atPoint, 8, CastLayer)) return true;
		return false;
	}

	void Pause()
	{
		emmitingIsPaused = true;
		// The last Survival wave ends spawning for good and ends the level instead of scheduling UnPause.
		if (Game.gameMode == GameMode.Survival && curentWave == totalwaves)
		{
			StopCreatingEnemies();
			EndLevel();
			return;
		}
		Invoke("UnPause", pause);
	}
	/// <summary>
	/// Each resume counts one survived wave. For example, in Endless, wave 2 is even and scales
	/// health, and wave 3 is odd and scales speed.
	/// </summary>
	void UnPause()
	{
		emmitingIsPaused = false;
		if (Game.gameMode == GameMode.Survival || isEndless)
		{			
		    RewardsController.totalLivedWaves += 1;
            curentWave += 1;
            if (isEndless)
            {
                // Endless waves alternate between health and speed increases; the factors multiply,
                // e.g. health goes 1, then 1.05.
                if (curentWave%2 == 0)
                    e_increaseHealth *= e_increaseHealthEachwave;
                else
                    e_increaseSpeed *= e_increaseSpeedEachwave;
            }
            Voices.PlayRandom(Voices.instance.waveinc);
            HUDController.instance.SetWaveCount(curentWave, totalwaves);
            StartCoroutine(Introduction.instance.ShowWaveInfo(curentWave, totalwaves));
		}                          
		Invoke("Pause", pauseInterval);
	}
	/// <summary>
	/// Stops every wave's coroutines and any pending Pause or UnPause, so spawning stays off until
	/// StartIt runs again.
	/// </summary>
	public void StopCreatingEnemies()
	{
		StopAllCoroutines();
		CancelInvoke();
		Debug.Log("emmiting stoped");
	}
}

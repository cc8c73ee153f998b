/*
 * Static formulas and tables for player stats and round rewards. Upgrade levels saved in
 * EncryptedPlayerPrefs add to the base stats passed in. GotMoney and GotExp turn RewardsController
 * and Base counters into rewards, and Game.CalcStatistics calls GotMoney before GotExp.
 */
using UnityEngine;


public sealed class GameCalculator
 {
	
/// <summary>
/// Level
/// </summary>
/// 
	public static int[] level = new int[] {
		
		0,100,200,350,500,700,900,1200,1500,1900,2300,2800,3300,4000,5000,6500,8500,11000,15000,25000,35000
		
	};
	
	/// <summary>
	/// Only Robbery, Defend, Attack and Survival have entries, five each. Unset fields such as bags
	/// in Attack keep their default of 0.
	/// </summary>
	public static System.Collections.Generic.Dictionary<GameMode,LevelParams[]> levels_params = new System.Collections.Generic.Dictionary<GameMode, LevelParams[]>
	{
		{GameMode.Robbery,new LevelParams[]{
			new LevelParams{seconds = 120, bags = 3 },
			new LevelParams{seconds = 180, bags = 6 },
			new LevelParams{seconds = 240, bags = 10 },
			new LevelParams{seconds = 300, bags = 12 },
			new LevelParams{seconds = 360, bags = 15 }
		}},
		{GameMode.Defend,new LevelParams[]{
			new LevelParams{seconds = 60, bags = 3 },
			new LevelParams{seconds = 100, bags = 8 },
			new LevelParams{seconds = 110, bags = 10 },
			new LevelParams{seconds = 120, bags = 11 },
			new LevelParams{seconds = 140, bags = 12 }
		}},
		{GameMode.Attack,new LevelParams[]{
			new LevelParams{seconds = 180},
			new LevelParams{seconds = 180 },
			new LevelParams{seconds = 180 },
			new LevelParams{seconds = 180 },
			new LevelParams{seconds = 180 }
		}},
		{GameMode.Survival,new LevelParams[]{
			new LevelParams{seconds = 120,waves = 3  },
			new LevelParams{seconds = 180,waves = 5  },
			new LevelParams{seconds = 240,waves = 5  },
			new LevelParams{seconds = 300,waves = 5  },
			new LevelParams{seconds = 360,waves = 5 }
		}	
		}
	};
		

	public static int PlayerHealth(int base_health)
	{
		int power = EncryptedPlayerPrefs.GetInt ("playerHealth");
		
		// Each health upgrade adds 50: level 3 turns 100 into 250.
		int health = base_health + power*50;
		
		
		return health;
	}
	
	public static int PlayerFireRate(int base_rate)
	{
		int power = EncryptedPlayerPrefs.GetInt ("playerPower");
		
		// The cast truncates, so level 2 adds 0 (0.8) and level 4 adds 1 (1.6).
		int rate = base_rate + (int)(power*0.4f);
		
		
		return rate;
	}
	
	public static float PlayerSpeed(float base_speed)
	{
		int power = EncryptedPlayerPrefs.GetInt ("playerSpeed");
		
		// Each level adds 0.1: level 5 adds 0.5.
		float speed = base_speed + power*0.1f;
		
		
		return speed;
	}
	
	public static int PlayerDamage(int base_damage)
	{
		int power = EncryptedPlayerPrefs.GetInt ("playerUron");
		
		// Each level adds 6: level 3 adds 18.
		int damage = base_damage + (int)(power*6f);
		
		return damage;
	}
	
	public static int EnemyDamage(int base_dmage)
	{	
		int level = Game.playerLevel;
		
		// The result equals base_dmage whatever playerLevel is, as in EnemySpeed and EnemyHealth.
		int damage = base_dmage;
		
		
		
		return damage;
	}
	
	public static float EnemySpeed(float base_speed)
	{
		int level = Game.playerLevel;
		
		float speed = base_speed;
		
		return speed;
	}
	
	public static int EnemyHealth(int base_health)
	{
		int level = Game.playerLevel;
		
		int health = base_health;
		
		return health;
	}
	
	public static int moneyForLoot {
		
		get{
			
			return 50;
		}
	}
	
	public static int moneyForOneBag{
		
		get{
			return 70;
		}
	}
	
	public static int GotMoney()
	{
		
		int lootM = RewardsController.collectedLoots;
		
		// A failed mission or a death pays only loot: 3 loots give 150.
		if(!Game.isMissionComplited || Game.playerWasDead)
			return (lootM)*moneyForLoot;
		
		int bags = Base.bagsInTruck;
		
		// On success, 5 bags, 2 loots and 1 truck unit give 350 + 100 + 70 = 520.
		int gotMoney = (bags)*moneyForOneBag + lootM*moneyForLoot  + (RewardsController.moneyFromTruck)*moneyForOneBag;
		
		return gotMoney;
	}
	
	public static int expFromOneEnemy
	{
		get{
			return 5;
		}
	}

	public static int GotExp()
	{
		int killedM = RewardsController.totalKilledEnemies;
		
		int gotExp = killedM *  expFromOneEnemy;
		
		if(Game.isMissionComplited)
		{
			// On success, a tenth of GotMoney is added, rounded, plus a flat 100. For example, 10
			// kills and 520 money give 50 + 52 + 100 = 202.
			gotExp += Mathf.RoundToInt(GotMoney()/10f);
			gotExp += 100;
		}
		
		return gotExp;
	}
	
	
	}

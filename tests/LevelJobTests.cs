// Tests: the level jobs and the Holy suit played through the host's level builders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays whole levels through LevelTest's helpers: Play starts a mode, Host.Wait and Host.Frame
/// advance the fixed game step, and the checks read the HUD, the screen record, prefs, the host log
/// and live objects. Waits go through WaitFor, which polls every 0.1 s up to its bound in game
/// seconds, so a bound is the most time an outcome may take. Each test ends with NoErrors and fails
/// on any error the host recorded.
/// </summary>
public class LevelJobTests : LevelTest
{
	[Fact]
	public void LevelStartShowsTheGoalAndAFullHudAndStartsAfterASecond()
	{
		bool started = false;
		Play(GameMode.Defend, 2);
		// Added after Play, so it counts only a GameStarted raised later: none by 0.5 s, one by
		// 1.5 s.
		EventManager.AddListener("GameStarted", () => started = true);
		Host.Wait(0.5f);
		Assert.False(started);
		Assert.True(ScreenHas("banner \"Defend 8 money bags and stay alive.\""));
		Assert.Equal("0", Hud("score"));
		Assert.Equal("8", Hud("bags"));
		Assert.True(ScreenHas("player health 100/100"));
		Host.Wait(1);
		Assert.True(started);
		Assert.True(Logged("play music"));
		NoErrors();
	}

	[Fact]
	public void TimerCountsDownInEachTimedModeWarnsAndEndsTheLevel()
	{
		// Play is called once per mode, and each HUD read is of the level most recently started.
		Play(GameMode.Robbery);
		Host.Frame();
		Assert.Equal("2:00", Hud("time"));
		Play(GameMode.Attack);
		Host.Wait(3.5f);
		Assert.Equal("2:58", Hud("time"));
		Play(GameMode.Defend);
		// The clock turns yellow at 0:30 and red at 0:15, and reaching 0:00 ends the level.
		Assert.True(WaitFor(() => Hud("time") == "0:30", 35));
		Assert.Equal(Color.yellow, HUDController.instance.clock.color);
		Assert.True(WaitFor(() => Hud("time") == "0:15", 16));
		Assert.Equal(Color.red, HUDController.instance.clock.color);
		Assert.True(WaitFor(() => Hud("time") == "0:00", 16));
		Assert.True(ScreenHas("banner \"Mission Completed\""));
		// Running out the Defend clock is a win: Location1Defend becomes 1 and completeLevel is
		// logged.
		WaitScene("Statistics", 8);
		Assert.Equal(1, Pref("Location1Defend"));
		Assert.True(Logged("completeLevel mapMode Location_1 Defend"));
		NoErrors();
	}

	[Fact]
	public void WavesAreGatedByPlayerLevelAndCardsAndCappedPerType()
	{
		// With playerLevel unset, every enemy alive after eight seconds is type 1.
		Play(GameMode.Robbery, 1, 0, 1, 2, 3);
		PlayerController.isImmortal = true;
		Host.Wait(8);
		Assert.NotEmpty(Alive());
		Assert.All(Alive(), e => Assert.Equal(1, e.type));
		// ExtraUsed is the pref the weapon hint sets to 1 after its freeze (see the weapon-hint
		// test); here it is preset together with the higher level.
		SetPref("playerLevel", 4);
		SetPref("playerHasCards", 3);
		SetPref("ExtraUsed", 1);
		Play(GameMode.Robbery, 1, 0, 1, 2, 3);
		PlayerController.isImmortal = true;
		Enemy first = WaitEnemy(1, 3);
		// The first type-1 enemy must stand beyond 11 on x or 7 on z from the origin.
		Assert.True(Math.Abs(first.transform.position.x) > 11 || Math.Abs(first.transform.position.z) > 7);
		HashSet<int> seen = new HashSet<int>();
		// A hundred 0.1 s waits give ten seconds of samples: at each one at most 3 type-1 and 1
		// type-3 enemies are alive, and by the end types 1 to 4 have all appeared.
		for (int i = 0; i < 100; i++)
		{
			Host.Wait(0.1f);
			seen.UnionWith(Alive().Select(e => e.type));
			Assert.InRange(EnemiesManager.instance.HowMuchOfType(1), 0, 3);
			Assert.InRange(EnemiesManager.instance.HowMuchOfType(3), 0, 1);
		}
		Assert.Equal(new[] { 1, 2, 3, 4 }, seen.OrderBy(t => t));
		NoErrors();
	}

	[Fact]
	public void SurvivalWavesAdvanceWithBannerAndHudAndTheLastEndsTheLevel()
	{
		Play(GameMode.Survival);
		// Set right after Play, so that waves 2 and 3 can come within the 5 and 4 seconds the
		// WaitFor calls allow.
		EnemyEmmiter.instance.pauseInterval = 2;
		EnemyEmmiter.instance.pause = 1;
		Host.Frame();
		Assert.Equal("1/3", Hud("wave"));
		// Survival hides the clock and shows the wave as n/3.
		Assert.Equal("hidden", Hud("time"));
		Assert.True(ScreenHas("banner \"Try to survive / Wave 1 of 3\""));
		Assert.True(WaitFor(() => Hud("wave") == "2/3", 5));
		Assert.True(ScreenHas("banner \"Wave 2 of 3\""));
		Assert.True(WaitFor(() => Hud("wave") == "3/3", 4));
		Assert.True(WaitFor(() => ScreenHas("banner \"Mission Completed\""), 4));
		WaitScene("Statistics", 8);
		Assert.Equal(1, Pref("Location1Survival"));
		NoErrors();
	}

	[Fact]
	public void EndlessWavesCountOnWithAClockCountingUp()
	{
		Play(GameMode.Endless, 1, 0);
		EnemyEmmiter.instance.pauseInterval = 2;
		EnemyEmmiter.instance.pause = 1;
		Host.Frame();
		// Endless shows the wave with no total, and its clock counts up: 0:03 at wave 2.
		Assert.Equal("1", Hud("wave"));
		Assert.True(ScreenHas("banner \"Just try to survive / Wave 1\""));
		Assert.True(WaitFor(() => Hud("wave") == "2", 5));
		Assert.True(ScreenHas("banner \"Wave 2\""));
		Assert.Equal("0:03", Hud("time"));
		// Later waves raise maxHealth above defaultHealth, by at most 5% at this point: with a
		// default of 100, no more than 105.
		Assert.True(WaitFor(() => Alive().Any(e => e.maxHealth > e.defaultHealth), 5));
		Assert.All(Alive(), e => Assert.True(e.maxHealth <= e.defaultHealth * 1.05f, e.maxHealth + " of " + e.defaultHealth));
		NoErrors();
	}

	[Fact]
	public void EnemiesAttackThePlayerUntilHeDiesAndTheDeathFailsTheMission()
	{
		Play(GameMode.Robbery, 1, 0);
		// attacks[0] and attacks.Sum() are checked against health, so each entry is the damage of
		// one hit on the player.
		Assert.True(WaitFor(() => Alive().Any(e => e.animation.IsPlaying("attack")), 20));
		Assert.True(WaitFor(() => attacks.Count > 0, 5));
		PlayerController p = PlayerController.instance;
		Assert.Equal(10, attacks[0]);
		Assert.Equal(p.maxHealth - attacks.Sum(), p.health);
		Assert.True(HUDController.instance.healthBar.pixelInset.width < 200);
		// Three bags are returned before the death, yet Location1Robbery still ends at 0 and
		// deathLevel is logged.
		for (int i = 0; i < 3; i++)
			Base.instance.BagReturned();
		List<Enemy> before = Alive();
		p.health = 1;
		Assert.True(WaitFor(() => Game.instance.playerIsDead, 10));
		Assert.True(ScreenHas("banner \"You can buy powerful weapons in the hideout\""));
		// On death the camera follows the player's shadow and drops more than 1 in height within
		// half a second, and the enemies alive before the death stop moving.
		Assert.Same(p.shadow, CameraControll.camControll.target);
		float height = CameraControll.camControll.height;
		Host.Wait(0.5f);
		Assert.True(CameraControll.camControll.height < height - 1);
		Assert.All(before, e => Assert.Equal(0, e.moveSpeed));
		WaitScene("Statistics", 8);
		Assert.Equal(0, Pref("Location1Robbery"));
		Assert.True(Logged("deathLevel mapMode Location_1 Robbery"));
		NoErrors();
	}

	[Fact]
	public void DefendEnemiesStealTheBagsAndCarryThemOutUntilTheBaseIsEmpty()
	{
		Play(GameMode.Defend, 1, 0);
		PlayerController.isImmortal = true;
		// Three enemies of the first wave's prefab are placed by hand at x = -12, with z at -6, -4
		// and -2 in steps of i * 2.
		GameObject prefab = EnemyEmmiter.instance.ewaves[0].enemyPrefab;
		Waves();
		Host.Wait(1.5f);
		for (int i = 0; i < 3; i++)
			ObjectPoolManager.CreatePooled(prefab, new Vector3(-12, 0, -6 + i * 2), Quaternion.identity);
		// The HUD bag count follows Base.bagsInTruck from the first theft; this level has 3 bags
		// in all.
		Assert.True(WaitFor(() => Base.bagsInTruck < 3, 10));
		Assert.Equal(Base.bagsInTruck.ToString(), Hud("bags"));
		Assert.Equal(3, Base.instance.totalBags);
		// An emptied base fails Defend: Mission Failed is shown and Location1Defend stays 0.
		Assert.True(WaitFor(() => Game.instance.baseIsEmpty, 20));
		Assert.Equal("0", Hud("bags"));
		Assert.True(ScreenHas("banner \"Mission Failed\""));
		WaitScene("Statistics", 8);
		Assert.Equal(0, Pref("Location1Defend"));
		NoErrors();
	}

	[Fact]
	public void TheBankMakesABagEveryTwoSecondsWhileItsSpotIsClear()
	{
		Play(GameMode.Defend);
		// A bag counts as at the bank when it is within 1 unit of it.
		Func<List<MoneyBag>> atBank = () => All<MoneyBag>().Where(b => (b.transform.position - Bank.instance.transform.position).magnitude < 1).ToList();
		Host.Wait(1.2f);
		Assert.Single(atBank());
		// Four more seconds, two of the bank's periods, still leave a single bag, so no bag is
		// made while the spot is taken.
		Host.Wait(4);
		Assert.Single(atBank());
		// Moving the bag 3 along z clears the spot, and 2.1 s later a new bag is there; the two
		// loose bags past x = 5 are the moved one and the new one.
		atBank()[0].transform.position += new Vector3(0, 0, 3);
		Host.Wait(2.1f);
		Assert.Single(atBank());
		Assert.Equal(2, All<MoneyBag>().Count(b => b.transform.parent == null && b.transform.position.x > 5));
		NoErrors();
	}

	[Fact]
	public void TheSniperShootsAPooledBulletAndThenChangesPlace()
	{
		// Player level 2 with ExtraUsed preset, as in the waves test; the enemy of type 2 is the
		// one checked as the sniper.
		SetPref("playerLevel", 2);
		SetPref("ExtraUsed", 1);
		Play(GameMode.Robbery, 1, 1);
		Enemy sniper = WaitEnemy(2);
		// One shot lands within 20 s, and within 3 s after it the sniper is more than 1 unit from
		// where it fired.
		Assert.True(WaitFor(() => attacks.Count == 1, 20));
		Vector3 shotFrom = sniper.transform.position;
		Assert.True(WaitFor(() => (sniper.transform.position - shotFrom).magnitude > 1, 3));
		// A sniper hit takes 8, against 10 for the first hit in the enemy-attack test.
		Assert.Equal(8, attacks[0]);
		// All finds no Bullet while a Pool_Bullet object exists, so the shot bullet is held by the
		// pool.
		Assert.Empty(All<Bullet>());
		Assert.NotNull(GameObject.Find("Pool_Bullet"));
		NoErrors();
	}

	[Fact]
	public void AHitEnemyFlashesAndSlowsAndAtZeroScoresDropsLootAndGoesBackToThePool()
	{
		Play(GameMode.Defend, 1, 0);
		Enemy e = WaitEnemy(1);
		int alive = EnemiesManager.instance.HowMuchOfType(1);
		// A 20-point hit lowers health by 20, switches the renderer to redMaterial and slows the
		// enemy to 0.75 of defaultSpeed (4 gives 3); the third argument compares to three
		// decimals.
		e.Damage(new BulletParams { damage = 20, from = e.transform.forward });
		Assert.Equal(e.maxHealth - 20, e.health);
		Assert.Same(e.redMaterial, e.srenderer.sharedMaterial);
		Assert.Equal(e.defaultSpeed * 0.75f, e.moveSpeed, 3);
		Host.Wait(0.3f);
		Assert.NotSame(e.redMaterial, e.srenderer.sharedMaterial);
		// While FreezGame is on, moveSpeed is 0 0.3 s after a 1-point hit.
		EventManager.Invoke("FreezGame", true);
		e.Damage(new BulletParams { damage = 1, from = e.transform.forward });
		Host.Wait(0.3f);
		Assert.Equal(0, e.moveSpeed);
		EventManager.Invoke("FreezGame", false);
		// With lootDropRate at 100 the death must drop loot, and two Bonus objects exist two
		// frames later.
		e.lootDropRate = 100;
		Transform shadow = e.shadow;
		// The kill detaches the shadow, adds 30 to the score and 1 to totalKilledEnemies, lowers
		// the type-1 count by one, plays a death animation and sets layer 2.
		Kill(e);
		Assert.Null(shadow.parent);
		Assert.Equal("30", Hud("score"));
		Assert.Equal(1, RewardsController.totalKilledEnemies);
		Assert.Equal(alive - 1, EnemiesManager.instance.HowMuchOfType(1));
		Assert.True(e.animation.IsPlaying("dieBack") || e.animation.IsPlaying("dieForward"));
		Assert.Equal(2, e.gameObject.layer);
		Host.Frames(2);
		Assert.Equal(2, All<Bonus>().Count);
		// About 2 s after death the enemy is inactive under a Pool_ parent, back in its pool.
		Host.Wait(2.2f);
		Assert.False(e.gameObject.active);
		Assert.StartsWith("Pool_", e.transform.parent.name);
		NoErrors();
	}

	[Fact]
	public void AttackAnEnemyPowersOffTheC4AndTheDestroyedTruckEndsTheLevel()
	{
		Play(GameMode.Attack, 1, 0);
		PlayerController.isImmortal = true;
		Enemy e = WaitEnemy(1);
		// With c4planted set by hand and an enemy 2.5 units from the C4, the flag must clear
		// within 5 s.
		Game.c4planted = true;
		e.transform.position = C4.instance.transform.position + new Vector3(2.5f, 0, 0);
		Assert.True(WaitFor(() => !Game.c4planted, 5));
		MoneyTruck truck = MoneyTruck.instance;
		// A bar scale of 0.58 to 0.62 after 200 damage and destruction after 300 more fit 500
		// health: (500 − 200) / 500 = 0.6.
		truck.MakeDamage(200);
		Host.Wait(1);
		Assert.InRange(truck.healthBar.bar.localScale.x, 0.58f, 0.62f);
		truck.MakeDamage(300);
		// A destroyed truck hides the truck model, shows the money and wins Attack, so
		// Location1Attack becomes 1.
		Assert.True(RewardsController.isTruckDestroyed);
		Assert.False(truck.truck.active);
		Assert.True(truck.money.active);
		Assert.True(ScreenHas("truck destroyed"));
		WaitScene("Statistics", 8);
		Assert.Equal(1, Pref("Location1Attack"));
		NoErrors();
	}

	[Fact]
	public void PauseMenuResumesReplaysAndQuits()
	{
		Play(GameMode.Robbery);
		Host.Wait(2.5f);
		TapOn("PauseButton");
		// Three frames after the tap the game is paused with timeScale 0 and the menu up; resume
		// is checked with no frame run after its tap.
		Host.Frames(3);
		Assert.True(Game.instance.pause);
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shows("resume") && Shows("replay") && Shows("quit"));
		TapOn("resume");
		Assert.False(Game.instance.pause);
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shows("resume"));
		TapOn("PauseButton");
		Host.Frames(3);
		TapOn("replay");
		// Replay reloads Location1, and the wait ends once the new level is loaded and unpaused,
		// has a Game and time above 0, and its Darkness fade is done.
		Assert.True(WaitFor(() => Scene == "Location1" && Time.time > 0 && Game.instance != null && !Game.instance.pause && Darkness.instance.isFaded, 5));
		Host.Wait(2.5f);
		TapOn("PauseButton");
		Host.Frames(3);
		Assert.True(Game.instance.pause);
		// No banner is on screen while paused.
		Assert.False(ScreenHas("banner "));
		TapOn("quit");
		WaitScene("Selectlevel", 5);
		NoErrors();
	}

	[Fact]
	public void TwentyFiveKillsWithoutDamageAndTheHundredthDogUnlockAchievements()
	{
		Play(GameMode.Robbery, 1, 0);
		GameObject prefab = EnemyEmmiter.instance.ewaves[0].enemyPrefab;
		Waves();
		Host.Wait(1.5f);
		// Twenty-five enemies in a row at x = 40, 43, …, 112 and z = 40; the frame before the
		// kills runs their Start, as the pool test in CoreRulesTests shows for a new object.
		List<Enemy> enemies = Enumerable.Range(0, 25).Select(i => ObjectPoolManager.CreatePooled(prefab, new Vector3(40 + i * 3, 0, 40), Quaternion.identity).GetComponent<Enemy>()).ToList();
		Host.Frame();
		enemies.ForEach(Kill);
		Assert.Equal(25, RewardsController.totalKilledEnemies);
		Assert.True(Logged("Gree Achievement " + AchievementController.desperate + " 100% reported"));
		Play(GameMode.Robbery, 1, 2);
		GameObject dog = EnemyEmmiter.instance.ewaves[0].enemyPrefab;
		Waves();
		// With killedDogs at 99 this kill is the hundredth dog (99 + 1 = 100), and it reports the
		// wild achievement.
		RewardsController.killedDogs = 99;
		Host.Wait(1.5f);
		Enemy d = ObjectPoolManager.CreatePooled(dog, new Vector3(40, 0, 40), Quaternion.identity).GetComponent<Enemy>();
		Host.Frame();
		Kill(d);
		Assert.True(Logged("Gree Achievement " + AchievementController.wild + " 100% reported"));
		NoErrors();
	}

	[Fact]
	public void TutorialTruckMessagesStickHintsThenBagSteps()
	{
		int starts = 0;
		Open("MainMenu");
		// A new game from the main menu goes into the Tutorial scene in Robbery mode.
		TapOn("newgame");
		WaitScene("Tutorial", 5);
		EventManager.AddListener("GameStarted", () => starts++);
		Host.Wait(1.5f);
		Assert.True(GameObject.Find("Truck").GetComponent<Animation>().IsPlaying("TruckEnter"));
		Assert.Equal(GameMode.Robbery, Game.gameMode);
		Assert.True(WaitFor(() => ScreenHas("tap to continue..."), 10));
		Assert.True(ScreenHas("Grab as much loot as you can from the bank"));
		// 480, 320 is the middle of the default 960x640 screen; each tap moves past one
		// tap-to-continue message.
		Host.Tap(480, 320);
		Assert.True(WaitFor(() => ScreenHas("tap to continue...") && ScreenHas("I'll wait here"), 10));
		Host.Tap(480, 320);
		Assert.True(WaitFor(() => Shows("moveHint") && Shows("attackHint"), 5));
		// Seven more seconds with the hints up still bring no GameStarted, so the start waits for
		// stick input.
		Host.Wait(7);
		Assert.Equal(0, starts);
		// Dragging each stick 20 px to the right over 0.3 s starts the game exactly once and
		// clears both hints.
		foreach (string name in new[] { "LeftStick", "RightStick" })
		{
			ShownItem stick = Item(name);
			Host.Drag(stick.center.x, stick.center.y, stick.center.x + 20, stick.center.y, 0.3f);
		}
		Assert.True(WaitFor(() => starts == 1, 2));
		Assert.True(WaitFor(() => !Shows("moveHint") && !Shows("attackHint"), 5));
		Assert.Equal(1, starts);
		// The Robber appears only after the first bag comes back; each return is both the Base
		// call and the BagReturned event.
		Assert.Null(GameObject.Find("Robber"));
		Base.instance.BagReturned();
		EventManager.Invoke("BagReturned");
		Assert.NotNull(GameObject.Find("Robber"));
		Base.instance.BagReturned();
		EventManager.Invoke("BagReturned");
		Host.Frame();
		// After the second bag the message asks for one more; the third completes the tutorial,
		// sets uniqueProgressionCompleteTutorial to 1 and logs both start and complete.
		Assert.True(ScreenHas("Quick! We have time for 1 more, grab it now!"));
		Base.instance.BagReturned();
		EventManager.Invoke("BagReturned");
		Assert.True(AchievmentsChecker.tutrialisdone);
		Assert.Equal(1, Pref("uniqueProgressionCompleteTutorial"));
		Assert.True(Logged("uniqueProgressionStartTutorial") && Logged("uniqueProgressionCompleteTutorial"));
		// With the player immortal the level runs into Statistics within 130 s; the tutorial gives
		// the skillful achievement but no card and no ace message.
		PlayerController.isImmortal = true;
		WaitScene("Statistics", 130);
		Assert.True(WaitFor(() => Logged("Gree Achievement " + AchievementController.skillful + " 100% reported"), 4));
		Assert.Equal(0, Pref("playerHasCards"));
		Assert.False(ScreenHas("You got an ace!"));
		NoErrors();
	}

	[Fact]
	public void RadarShowsAnEdgeIconForAnEnemyUntilItDies()
	{
		Play(GameMode.Robbery, 1, 0);
		Enemy e = WaitEnemy(1);
		SpriteComponent icon = e.radarScript.sprite;
		Assert.False(icon.sprite.hidden);
		Host.Frame();
		Radar radar = Radar.instance;
		// Subtracting the ortho camera position less half the screen (480, 320) turns the icon
		// position into screen pixels: with the camera at (480, 320) it is left unchanged.
		Vector3 at = icon.transform.position - (radar.orthoCamera.transform.position - new Vector3(480, 320, 0));
		Vector3 seen = Camera.main.WorldToScreenPoint(e.transform.position);
		// Icons stay 8 px inside the 960x640 screen, and an enemy off screen pins its icon to one
		// of those edge lines.
		Assert.InRange(at.x, 8, 952);
		Assert.InRange(at.y, 8, 632);
		if (seen.x < 0 || seen.x > 960 || seen.y < 0 || seen.y > 640)
			Assert.True(at.x == 8 || at.x == 952 || at.y == 8 || at.y == 632);
		// Death hides the icon and clears the radar script's sprite reference.
		Kill(e);
		Assert.True(icon.sprite.hidden);
		Assert.Null(e.radarScript.sprite);
		NoErrors();
	}

	[Fact]
	public void CameraFollowsAndShakesAndThePoolsAndSceneryRun()
	{
		Play(GameMode.Robbery);
		Host.Wait(0.1f);
		Assert.NotNull(GameObject.Find("Pool_EnemyShadow"));
		// At 960x640 the pause button is 64 wide and the stick 100.
		Assert.Equal(64, Item("PauseButton").rect.width);
		Assert.Equal(100, Item("LeftStick").rect.width);
		float camX = Camera.main.transform.position.x;
		ShownItem stick = Item("LeftStick");
		// A 50 px drag to the right on the left stick, held for a second, moves the camera more
		// than 1 unit along x.
		Host.Drag(stick.center.x, stick.center.y, stick.center.x + 50, stick.center.y, 1);
		Host.Wait(1);
		Assert.True(Camera.main.transform.position.x > camX + 1);
		Vector3 corpse = GameObject.Find("Corpse").transform.position;
		Assert.NotNull(GameObject.Find("Pool_Bullet"));
		// A shakeInt of 0.5 moves the camera within a single frame.
		CameraControll.shakeInt = 0.5f;
		Vector3 before = Camera.main.transform.position;
		Host.Frame();
		Assert.NotEqual(before, Camera.main.transform.position);
		Host.Wait(3);
		// Over 3 s the Corpse sinks by more than 0.3, and no Smoke or Blood object remains.
		Assert.True(GameObject.Find("Corpse").transform.position.y < corpse.y - 0.3f);
		Assert.Null(GameObject.Find("Smoke"));
		Assert.Null(GameObject.Find("Blood"));
		// The finally puts the screen back to 960x640 even when the assertion fails; at 1024x768
		// the clock's y is 0.92.
		Host.SetScreen(1024, 768);
		try
		{
			Play(GameMode.Robbery);
			Host.Wait(0.1f);
			Assert.Equal(0.92f, HUDController.instance.clock.transform.position.y, 3);
		}
		finally
		{
			Host.SetScreen(960, 640);
		}
		NoErrors();
	}

	[Fact]
	public void NightDoorsAndHintsFollowTheMode()
	{
		// With 3 as Play's second argument, Robbery adds a Night object and keeps only BankHint,
		// whose material color changes within 0.3 s.
		Play(GameMode.Robbery, 3);
		Host.Wait(0.5f);
		Assert.NotNull(GameObject.Find("Night"));
		Assert.Null(GameObject.Find("BaseHint"));
		Assert.Null(GameObject.Find("TruckHint"));
		Color pulse = GameObject.Find("BankHint").GetComponent<Renderer>().sharedMaterial.color;
		Host.Wait(0.3f);
		Assert.NotEqual(pulse, GameObject.Find("BankHint").GetComponent<Renderer>().sharedMaterial.color);
		ShownItem stick = Item("LeftStick");
		// The 3.5 s drag on the left stick must take the player to where BankHint and
		// BankCheckPoint go away.
		Host.Drag(stick.center.x, stick.center.y, stick.center.x + 50, stick.center.y - 50, 3.5f);
		Assert.True(WaitFor(() => GameObject.Find("BankHint") == null, 3));
		Assert.Null(GameObject.Find("BankCheckPoint"));
		// Defend with the same argument has no Night and shows BaseHint instead.
		Play(GameMode.Defend, 3);
		Host.Wait(0.5f);
		Assert.Null(GameObject.Find("Night"));
		Assert.Null(GameObject.Find("BankHint"));
		Assert.NotNull(GameObject.Find("BaseHint"));
		NoErrors();
	}

	[Fact]
	public void WeaponHintFreezesOnceAndAPowerUpIconFades()
	{
		SetPref("playerLevel", 2);
		Play(GameMode.Robbery);
		// At level 2 without ExtraUsed the weapon hints freeze the game by 5.5 s; four seconds
		// later the freeze and the hint are gone and ExtraUsed is 1.
		Host.Wait(5.5f);
		Assert.True(Game.gameFreezed);
		Assert.True(Shows("UseWeaponHint") && Shows("SelectWeaponHint"));
		string frozenAt = Hud("time");
		Host.Wait(4);
		Assert.False(Game.gameFreezed);
		Assert.False(Shows("UseWeaponHint"));
		Assert.Equal(1, Pref("ExtraUsed"));
		Host.Wait(1.5f);
		// The clock must now read less than at the freeze; ordinal order works for m:ss strings of
		// the same width, so "1:53" sorts before "1:55".
		Assert.True(string.CompareOrdinal(Hud("time"), frozenAt) < 0, Hud("time") + " after the freeze at " + frozenAt);
		SpriteComponent icon = GameObject.Find("MinigunIcon").GetComponent<SpriteComponent>();
		// After a minigun pickup the icon is half faded, with alpha 0.3 to 0.7, at 5 s, and hidden
		// by 10.5 s.
		EventManager.Invoke("BonusTaken", (int)BonusType.minigun);
		Host.Wait(5);
		Assert.True(icon.enabled && !icon.sprite.hidden);
		Assert.InRange(icon.color.a, 0.3f, 0.7f);
		Host.Wait(5.5f);
		Assert.True(icon.sprite.hidden);
		NoErrors();
	}

	[Fact]
	public void CombatTutorialStepsEndWithTheGameStarted()
	{
		Play(GameMode.Defend);
		PlayerController.isImmortal = true;
		Host.Wait(1.5f);
		int starts = 0;
		EventManager.AddListener("GameStarted", () => starts++);
		// Immortal tutorial enemies are left out, so killAll spares the robber once it has
		// escaped.
		Func<List<Enemy>> tutors = () => All<Enemy>().Where(e => e is EnemyForTutorial && !e.isImmortal).ToList();
		Action killAll = () => tutors().ForEach(Kill);
		EventManager.Invoke("StartTutorial");
		Assert.True(WaitFor(() => GameObject.Find("Step0Text") != null, 6));
		Assert.Equal(2, tutors().Count);
		Host.Tap(480, 320);
		Host.Wait(2.5f);
		killAll();
		// Killing the first two brings two new ones within 6 s.
		Assert.True(WaitFor(() => tutors().Count == 2, 6));
		Assert.True(WaitFor(() => GameObject.Find("Step1Text") != null, 20));
		// stolen counts the bags the tutorial robbers took out of 3: a bagsInTruck of 2 gives 1.
		int stolen = 3 - Base.bagsInTruck;
		Assert.InRange(stolen, 1, 2);
		Host.Tap(480, 320);
		// The robber is the tutor with a MoneyBag child; moved to x = -10, it must turn immortal
		// within 1 s.
		Enemy robber = tutors().First(e => e.GetComponentInChildren<MoneyBag>() != null);
		robber.transform.position = new Vector3(-10, 0, 0);
		Assert.True(WaitFor(() => robber.isImmortal, 1), "the robber did not get out of the field");
		Host.Wait(2.5f);
		killAll();
		Assert.True(WaitFor(() => GameObject.Find("Step2Text") != null, 5));
		Host.Tap(480, 320);
		Host.Wait(2.5f);
		// Each stolen bag is returned by both the Base call and the event, which leads to step 3
		// and a grenade.
		for (int i = 0; i < stolen; i++)
		{
			Base.instance.BagReturned();
			EventManager.Invoke("BagReturned");
		}
		Assert.True(WaitFor(() => GameObject.Find("Step3Text") != null, 5));
		Assert.NotNull(GameObject.Find("Grenade(Clone)"));
		// The TakeGrenade message is sent directly and opens step 3_1.
		EventManager.Invoke("ShowMessage", Messages.TakeGrenade);
		Assert.True(WaitFor(() => GameObject.Find("Step3_1Text") != null, 5));
		Host.Tap(480, 320);
		killAll();
		Assert.True(WaitFor(() => GameObject.Find("EndText") != null, 5));
		// The tutorial ends with exactly one GameStarted and then removes itself.
		Assert.True(WaitFor(() => starts == 1 && GameObject.Find("StartGameText") != null, 5));
		Assert.True(WaitFor(() => GameObject.Find("CombatTutorial") == null, 5));
		NoErrors();
	}

	[Fact]
	public void TheStartButtonDuringTheCombatTutorialGivesControlBack()
	{
		Play(GameMode.Defend);
		PlayerController.isImmortal = true;
		Host.Wait(1.5f);
		EventManager.Invoke("StartTutorial");
		Assert.True(WaitFor(() => GameObject.Find("Step0Text") != null, 6));
		Tutorial2 tutorial = GameObject.Find("CombatTutorial").GetComponent<Tutorial2>();
		// The weapon stays frozen during step 0 until StartGame; a frame later the tutorial object
		// is gone too.
		Assert.True(tutorial.weapon.isFreezed);
		tutorial.StartGame();
		Host.Frame();
		Assert.False(tutorial.weapon.isFreezed);
		Assert.Null(GameObject.Find("CombatTutorial"));
		NoErrors();
	}

	[Fact]
	public void HolySuitSwapsThePlayerForItsOwnModel()
	{
		// With the Holy suit, the Player object found by name is the PlayerController's own, using
		// material Player_Holy at (0, 0, -2).
		EncryptedPlayerPrefs.SetString("Suit", "Holy");
		Play(GameMode.Robbery);
		Host.Frame();
		PlayerController p = PlayerController.instance;
		Assert.Same(p.gameObject, GameObject.Find("Player"));
		Assert.Equal("Player_Holy", p.render.sharedMaterial.name);
		Assert.Equal(new Vector3(0, 0, -2), p.transform.position);
		NoErrors();
	}
}

// Host: the level scenes "Location1".."Location5" (one builder by location) and "Tutorial", and the level's lines of the `screen` command.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each level scene in code. BuildLevel fills the scene with the player, the game
/// controller, the HUD and joysticks, the base with its money bags, the bank, the enemy templates
/// and their waves, the cameras, the pause menu and the objects used by each mode, and ends by
/// adding the full tutorial or the first-location combat tutorial. Register binds
/// "Location1".."Location5" to BuildLevel with their location number and binds "Tutorial" to
/// location 1 in tutorial form. It also hands State to Scenes.extraScreen. The helpers attach
/// colliders and components and fill inspector fields with Build's placeholder textures, clips and
/// materials; templates come from Build.Prefab, whose components run only once instantiated.
/// </summary>
public static class Levels
{
	/// <summary>
	/// PlayerStart also fixes the main camera's starting place, offset (0, 9, -7) from it.
	/// </summary>
	static readonly Vector3 PlayerStart = new Vector3(0, 0, -2);
	static readonly Vector3 BasePos = new Vector3(-6, 0, -4);
	/// <summary>
	/// BankPos anchors the bank, its check point, the boxes, the night doors, the doorway, the
	/// smoke, the corpse and the tutorial robbers.
	/// </summary>
	static readonly Vector3 BankPos = new Vector3(6, 0, 4);
	static readonly Vector3 TruckPos = new Vector3(4, 0, -4);
	/// <summary>
	/// FieldSize.y also sizes the field trigger: radius 8 + 1 = 9 around the origin.
	/// </summary>
	static readonly Vector2 FieldSize = new Vector2(12, 8);
	/// <summary>
	/// Indexed by the enemy type that MakeEnemy receives (1 normal .. 4 dog); slot 0 stays empty
	/// because State starts counting at 1.
	/// </summary>
	static readonly string[] TypeNames = { "", "normal", "sniper", "boss", "dog" };

	public static void Register()
	{
		for (int i = 1; i <= 5; i++)
		{
			// A fresh copy for each pass, so each delegate captures its own number; a C# for loop
			// shares one i, and every delegate would read 6 after the loop.
			int location = i;
			Host.RegisterScene("Location" + location, delegate { BuildLevel(location, false); });
		}
		// The tutorial reuses location 1's parameters, with the tutorial flag set.
		Host.RegisterScene("Tutorial", delegate { BuildLevel(1, true); });
		// RegisterAll clears this list just before calling Register, so registering again does not
		// print the state twice.
		Scenes.extraScreen.Add(State);
	}

	/// <summary>
	/// n is the 1-based location; it reads the level parameters at n - 1, swaps in zombies from 4
	/// on and adds night at 3 and 5.
	/// </summary>
	static void BuildLevel(int n, bool tutorial)
	{
		// Exists only in the tutorial; MakeTutorial fills its fields at the end, and it stays null
		// otherwise.
		Tutorial3 tutor3 = tutorial ? Build.Add<Tutorial3>("Tutorial3") : null;

		PlayerController player = MakePlayer(Build.Obj("Player", PlayerStart, null));
		// A second, Holy-suited player built as an asset and registered under
		// "Player/Player_Holy", so a resource load by that path finds it.
		PlayerController holy = MakePlayer(Build.Prefab("Player_Holy"));
		Host.AddResource("Player/Player_Holy", holy.gameObject);

		GameObject shadow = Build.Prefab("EnemyShadow");
		shadow.AddComponent<SlideShadow>();
		GameObject point = Build.Prefab("Point");
		Game game = Build.Add<Game>("Game");
		game.play = true;
		game.hideCursor = true;
		game.enemyShadowPrefab = shadow;
		game.justObjectPrefab = point;
		game.soundManager = SoundPrefab();
		// The shadow template is both the game's enemy shadow prefab and the one object it
		// preallocates.
		game.preallocatingObjects = new GameObject[] { shadow };

		HUDController hud = MakeHud();
		Joystick left = Stick("LeftStick", 0.15f);
		Joystick right = Stick("RightStick", 0.85f);
		// Both players move with the left stick; the right stick reaches only the tutorial,
		// through MakeTutorial.
		player.moveJoystick = holy.moveJoystick = left;
		Voices voices = Build.Add<Voices>("Voices");
		Build.Audio(voices.gameObject);
		voices.killbigman = Build.Clips("killbigman", 2);
		voices.killenemy = Build.Clips("killenemy", 3);
		voices.levelComplete = Build.Clips("levelComplete", 2);
		voices.waveinc = Build.Clips("waveinc", 2);
		voices.zDie = Build.Clips("zDie", 3);
		voices.zDieBig = Build.Clips("zDieBig", 2);
		voices.zFight = Build.Clips("zFight", 3);
		voices.zWalk = Build.Clips("zWalk", 2);
		Build.Add<EnemiesManager>("EnemiesManager");
		Build.Add<RewardsController>("RewardsController");
		Build.Add<Level>("Level");

		GameObject baseGo = Build.Obj("Base", BasePos, null);
		baseGo.layer = 22;
		Sphere(baseGo, 1.5f, true);
		baseGo.AddComponent<Base>();
		// The bag count comes from the Defend parameters whatever the current mode is. Bags sit
		// evenly on a unit circle around the base: with 4 bags the angles are 0, π/2, π and 3π/2,
		// giving offsets (1,0,0), (0,0,1), (-1,0,0) and (0,0,-1). With 0 bags the loop never runs,
		// so the division is never used.
		int bags = GameCalculator.levels_params[GameMode.Defend][n - 1].bags;
		for (int i = 0; i < bags; i++)
		{
			double a = i * Math.PI * 2 / bags;
			// Each base bag gets an AutoModeDestroyer with mode Defend.
			MakeBag(Build.Child(baseGo, "MoneyBag", new Vector3((float)Math.Cos(a), 0, (float)Math.Sin(a)))).AddComponent<AutoModeDestroyer>().mode = GameMode.Defend;
		}
		GameObject field = Build.Obj("Field", Vector3.zero, null);
		field.layer = 17;
		Sphere(field, FieldSize.y + 1, true);
		Bank bank = Build.Obj("Bank", BankPos, null).AddComponent<Bank>();
		// The bank's bag template is built by MakeBag like the base bags, but as an asset; at most
		// 5 at a time.
		bank.bagPrefab = MakeBag(Build.Prefab("MoneyBag"));
		bank.maxAtTime = 5;

		GameObject loot = MakeLoot();
		GameObject bullet = Build.Prefab("Bullet");
		Bullet b = bullet.AddComponent<Bullet>();
		b.speed = 12;
		b.damage = 8;
		b.lifetime = 2;
		// Locations 4 and 5 replace the normal and dog enemies with zombie kinds; the sniper and
		// the boss are the same everywhere.
		bool zombies = n >= 4;
		GameObject normal = zombies ? MakeEnemy<Zombie>(Build.Prefab("Zombie"), 1, loot).gameObject : MakeEnemy<EnemyOne>(Build.Prefab("EnemyOne"), 1, loot).gameObject;
		EnemyTwo sniper = MakeEnemy<EnemyTwo>(Build.Prefab("EnemyTwo"), 2, loot);
		sniper.bullet = bullet;
		sniper.shootingPoint = Build.Child(sniper.gameObject, "ShootingPoint", new Vector3(0, 1, 0.6f)).transform;
		GameObject boss = MakeEnemy<EnemyThree>(Build.Prefab("EnemyThree"), 3, loot).gameObject;
		GameObject dog = zombies ? MakeEnemy<Zombie4>(Build.Prefab("Zombie4"), 4, loot).gameObject : MakeEnemy<EnemyFour>(Build.Prefab("EnemyFour"), 4, loot).gameObject;
		EnemyEmmiter emitter = Build.Add<EnemyEmmiter>("EnemyEmmiter");
		emitter.pause = 5;
		emitter.pauseInterval = 40;
		emitter.center = Vector2.zero;
		emitter.fieldSize = FieldSize;
		emitter.abroadRange = 4;
		// Arguments are prefab, maximum at a time, pause before emitting, interval, needed player
		// level and needed cards. Integer division keeps the counts whole: at n = 3 there are at
		// most 5 normals, 1 + 3 / 2 = 2 snipers, 2 dogs and 1 boss. At n = 1 there is 1 sniper.
		// The boss needs player level 4 and 3 cards.
		emitter.ewaves = new EnemyWave[]
		{
			Wave(normal, 2 + n, 1, 4, 0, 0),
			Wave(sniper.gameObject, 1 + n / 2, 8, 10, 2, 0),
			Wave(dog, 1 + n / 2, 15, 8, 3, 1),
			Wave(boss, 1, 30, 25, 4, 3)
		};

		Build.Add<Timer>("Timer");
		MakeIntroduction();
		Camera guiCamera = Build.Add<Camera>("GUICamera");
		PauseMenu pm = Build.Add<PauseMenu>("PauseMenu");
		pm.darknessTexture = Build.Tex("pauseDarkness", 16, 16);
		pm.quit = Build.Tex("quit", 200, 100);
		pm.replay = Build.Tex("replay", 200, 100);
		pm.resume = Build.Tex("resume", 200, 100);
		pm.pos = new Vector2(0, 400);
		pm.tasks = new string[] { "Stay alive", "Get the money", "Get out" };
		pm.hud = hud.gameObject;
		pm.guiCamera = guiCamera;
		pm.font = Build.Font("pauseFont");
		pm.fontRetina = Build.Font("pauseFontRetina");
		// The pause menu shows the location number n, not the scene name.
		pm.levelNumber = n;
		Build.Dark();
		Tutorial tutor = Build.Add<Tutorial>("Tutorial");
		tutor.move = Build.Tex("moveHint", 200, 120);
		tutor.attack = Build.Tex("attackHint", 200, 120);
		tutor.title = Build.Tex("tutorTitle", 400, 80);
		tutor.showTitleTime = 3;
		tutor.mpos = new Vector2(40, 420);
		tutor.attpos = new Vector2(720, 420);
		tutor.titleposy = 100;
		// Off in the tutorial, where Tutorial3 receives this object as moveTutor.
		tutor.enabled = !tutorial;

		// The camera sits 9 up and 7 back from PlayerStart. LookRotation((0, -9, 7)) is exactly
		// the direction back to PlayerStart, so the player starts in the centre of the view.
		GameObject camGo = Build.Obj("Main Camera", PlayerStart + new Vector3(0, 9, -7), null);
		camGo.tag = "MainCamera";
		Camera cam = camGo.AddComponent<Camera>();
		cam.fieldOfView = 60;
		camGo.transform.rotation = Quaternion.LookRotation(new Vector3(0, -9, 7));
		CameraControll cc = camGo.AddComponent<CameraControll>();
		cc.center = Vector2.zero;
		cc.region = new Vector2(8, 5);
		cc.distance = 7;
		cc.height = 9;
		Radar radar = Build.Add<Radar>("Radar");
		// An orthographic camera high above the field, used only by the radar.
		Camera ortho = Build.Obj("RadarCamera", new Vector3(0, 500, 0), null).AddComponent<Camera>();
		ortho.orthographic = true;
		radar.orthoCamera = ortho;
		radar.radarIcon = Build.Prefab("RadarIcon");
		radar.radarIcon.AddComponent<SpriteComponent>();
		radar.iconSize = new Vector2(16, 16);
		// Five UV offsets, 16 px apart along x: (0,0), (16,0) .. (64,0).
		radar.typesUV = Build.Array(5, i => new Vector2(i * 16, 0));
		MovePoints mp = Build.Add<MovePoints>("MovePoints");
		mp.gridSize = 1;
		mp.gridStart = new Vector2(-20, -20);
		// Eight move points every 45° on an ellipse with radii 11 on x and 8 on z; for example i =
		// 2 gives about (0, 0, 8).
		for (int i = 0; i < 8; i++)
		{
			double a = i * Math.PI / 4;
			Build.Obj("MovePoint", new Vector3((float)Math.Cos(a) * 11, 0, (float)Math.Sin(a) * 8), null).tag = "MovePoint";
		}
		GameObject truck = Build.Obj("Truck", TruckPos, null);
		// The truck's renderer is kept for the tutorial's carRenderer.
		Renderer carRenderer = Rend(truck, "truck");
		Build.Obj("Boxes", BankPos + new Vector3(0, 0, 1.5f), null);

		// The money truck and C4 for Attack mode are built in every level; the mode decides what
		// uses them.
		MakeAttack();
		if (n == 3 || n == 5)
			MakeNight(cam);
		// Each Pulsar hint pulses in one mode on a named action; "BankReached" is the same string
		// the bank check point raises below.
		Hint("BankHint", GameMode.Robbery, "BankReached", 0, BankPos);
		Hint("BaseHint", GameMode.Defend, "BagStolen", 1, BasePos);
		Hint("TruckHint", GameMode.Attack, "Attacked", 0, new Vector3(8, 0, 4));
		// The check point's layer 12 matches the player layer set in MakePlayer, and it is enabled
		// only in Robbery.
		CheckPoint check = Build.Obj("BankCheckPoint", BankPos, null).AddComponent<CheckPoint>();
		Sphere(check.gameObject, 2, true);
		check.eventName = "BankReached";
		check.layerChecker = 12;
		check.enableInMode = GameMode.Robbery;
		PowerUPs power = Build.Add<PowerUPs>("PowerUPs");
		power.minigun = Build.Add<SpriteComponent>("MinigunIcon");
		power.minigun.width = power.minigun.height = 32;
		power.minigun.enabled = false;
		PreAllocater pre = Build.Add<PreAllocater>("PreAllocater");
		pre.objects = new GameObject[] { bullet, point };
		// The weapons hint is shown once, from player level 2 on (it saves ExtraUsed when it hides).
		if (!tutorial && EncryptedPlayerPrefs.GetInt("ExtraUsed") == 0 && EncryptedPlayerPrefs.GetInt("playerLevel") >= 2)
		{
			HowToUseWeapons how = Build.Add<HowToUseWeapons>("HowToUseWeapons");
			how.initTime = 5;
			how.showTime = 4;
			// Both hint templates are screen-centred GUITextures built by HintPrefab.
			how.useSec = HintPrefab("UseWeaponHint");
			how.selectSec = HintPrefab("SelectWeaponHint");
		}
		// A corpse with blood and a smoke that AutoDestroyer times out after 4, placed near the
		// bank.
		GameObject corpse = Build.Obj("Corpse", BankPos + new Vector3(2, 0, 0), null);
		HideDeadEnemy hide = corpse.AddComponent<HideDeadEnemy>();
		hide.pause = 3;
		hide.type = 1;
		Build.Child(corpse, "Blood", Vector3.zero).AddComponent<Blood>();
		Build.Obj("Smoke", BankPos, null).AddComponent<AutoDestroyer>().timer = 4;

		// At most one tutorial per scene: the full one in "Tutorial", the combat one at location
		// 1, and none at locations 2..5.
		if (tutorial)
			MakeTutorial(tutor3, player, left, right, truck, carRenderer, tutor, cam, loot);
		else if (n == 1)
			MakeCombatTutorial(player, loot);
	}

	/// <summary>
	/// Shared by the scene player and the Holy template. It sets layer 12, adds a solid sphere of
	/// radius 0.5 raised 1 unit, and adds children for the shadow, the model, a crossfire 2 ahead,
	/// a weapon point, and extra weapons with 3 ammo.
	/// </summary>
	static PlayerController MakePlayer(GameObject go)
	{
		go.layer = 12;
		Sphere(go, 0.5f, false).center = new Vector3(0, 1, 0);
		PlayerController p = go.AddComponent<PlayerController>();
		p.shadow = Build.Child(go, "Shadow", Vector3.zero).transform;
		// The model's material is named after the object: "Player" or "Player_Holy".
		p.render = Rend(Build.Child(go, "Model", Vector3.zero), go.name);
		p.crossfire = Build.Child(go, "Crossfire", new Vector3(0, 0.05f, 2)).transform;
		go.AddComponent<PlayerWeaponController>().weaponPoint = Build.Child(go, "WeaponPoint", new Vector3(0.3f, 1, 0.5f));
		go.AddComponent<ExtraWeaponsController>().ammo = 3;
		return p;
	}

	/// <summary>
	/// A SoundManager asset filled by Build.Sound: two sources, silent music and a clip in every
	/// SoundFX field.
	/// </summary>
	static Transform SoundPrefab()
	{
		return Build.Sound(Build.Prefab("SoundManager")).transform;
	}

	// HUD insets are authored for 480x320; GuiRatioFixer scales them to the screen.
	static HUDController MakeHud()
	{
		HUDController hud = Build.Add<HUDController>("HUD");
		GuiRatioFixer fixer = hud.gameObject.AddComponent<GuiRatioFixer>();
		fixer.normalFont = Build.Font("hudFont");
		fixer.retinaFont = Build.Font("hudFontRetina");
		hud.scoreText = Build.GuiText("Score", "0", new Vector3(0.5f, 0.97f, 1));
		hud.healthBar = Build.GuiTex("HealthBar", Build.Tex("health", 100, 12), new Vector3(0.03f, 0.93f, 1), new Rect(0, 0, 100, 12));
		hud.bagsIcon = Build.GuiTex("BagsIcon", new Vector3(0.3f, 0.94f, 1), 24, 24);
		hud.bagsText = Build.GuiText("Bags", "0", new Vector3(0.33f, 0.97f, 1));
		hud.waveText = Build.GuiText("Wave", "", new Vector3(0.65f, 0.97f, 1));
		hud.clock = Build.GuiTex("Clock", new Vector3(0.78f, 0.94f, 1), 24, 24);
		PosFixer fix = hud.clock.gameObject.AddComponent<PosFixer>();
		fix.y = 768;
		fix.offset = new Vector3(0, -0.02f, 0);
		hud.timerText = Build.GuiText("Time", "0:00", new Vector3(0.81f, 0.97f, 1));
		hud.pause = Build.GuiTex("PauseButton", new Vector3(0.95f, 0.93f, 1), 32, 32);
		hud.primaryWeapon = Build.GuiTex("PrimaryWeapon", new Vector3(0.7f, 0.08f, 1), 48, 32);
		hud.extraWeapon = Build.GuiTex("ExtraWeapon", new Vector3(0.6f, 0.08f, 1), 48, 32);
		return hud;
	}

	// Sticks get GuiRatioFixer's scale and GUITextureButton's too, so they are authored at a quarter.
	static Joystick Stick(string name, float x)
	{
		// A 25×25 centred texture low on the screen (y 0.2) at x 0.15 or 0.85, acting as a button
		// and a joystick at once.
		GUITexture g = Build.GuiTex(name, new Vector3(x, 0.2f, 1), 25, 25);
		g.gameObject.AddComponent<GUITextureButton>();
		return g.gameObject.AddComponent<Joystick>();
	}

	/// <summary>
	/// Shared by base bags and the bank's bag template. It sets layer 13, adds a trigger of radius
	/// 0.4 raised 0.3, and gives radar type 5. The model child carries the half-second "Jump"
	/// animation.
	/// </summary>
	static GameObject MakeBag(GameObject go)
	{
		go.layer = 13;
		Sphere(go, 0.4f, true).center = new Vector3(0, 0.3f, 0);
		RadarObject radar = go.AddComponent<RadarObject>();
		radar.type = 5;
		radar.mainObject = go.transform;
		MoneyBag bag = go.AddComponent<MoneyBag>();
		bag.bag = go.transform;
		bag.radarIcon = radar;
		bag.shadow = Build.Child(go, "Shadow", Vector3.zero).transform;
		GameObject model = Build.Child(go, "Model", Vector3.zero);
		Build.Anim(model, "Jump", 0.5f);
		bag.bagModel = model.transform;
		return go;
	}

	/// <summary>
	/// One loot template for every enemy: three Dollars bonuses at x -0.5, 0 and 0.5. Only the
	/// third gets an AutoModeDestroyer with mode Survival.
	/// </summary>
	static GameObject MakeLoot()
	{
		GameObject loot = Build.Prefab("Loot");
		loot.transform.position = new Vector3(0, 0.3f, 0);
		loot.AddComponent<TripleDollars>();
		for (int i = 0; i < 3; i++)
		{
			GameObject bonus = Build.Child(loot, "Dollars", new Vector3(i * 0.5f - 0.5f, 0, 0));
			bonus.AddComponent<Bonus>();
			if (i == 2)
				bonus.AddComponent<AutoModeDestroyer>().mode = GameMode.Survival;
		}
		return loot;
	}

	/// <summary>
	/// Stats follow type. Type 3 (boss): speed 1.5, slow 0.9, health 300, damage 25, score 50. Type
	/// 4 (dog): speed 4.5, slow 2.7, health 40, damage 10, score 10, with a forward corpse only.
	/// Type 2 (sniper): speed 2.5, health 60, score 20, and follow distance 7. Type 1: speed 2.5,
	/// health 60, score 10.
	/// </summary>
	static T MakeEnemy<T>(GameObject go, int type, GameObject loot) where T : Enemy
	{
		go.layer = 10;
		Sphere(go, 0.5f, false).center = new Vector3(0, 1, 0);
		Build.Anim(go, "walk", 1f, "dieForward", 1f, "dieBack", 1f, "attack", 0.8f, "bag", 1f);
		GameObject body = Build.Child(go, "Body", Vector3.zero);
		SkinnedMeshRenderer r = body.AddComponent<SkinnedMeshRenderer>();
		r.sharedMaterial = Build.Mat(go.name);
		RadarObject radar = go.AddComponent<RadarObject>();
		radar.type = type;
		radar.mainObject = go.transform;
		T e = go.AddComponent<T>();
		e.type = type;
		e.body = body.transform;
		e.srenderer = r;
		e.redMaterial = Build.Mat("red");
		e.radarScript = radar;
		e.raycastPoint = Build.Child(go, "RaycastPoint", new Vector3(0, 1, 0.2f)).transform;
		e.loot = loot;
		e.lootDropRate = 10;
		e.hitDistance = 1.8f;
		e.distanceToFollow = 10;
		e.moveSpeed = type == 4 ? 4.5f : type == 3 ? 1.5f : 2.5f;
		// The slow speed is always 60% of the speed chosen above.
		e.slowMoveSpeed = e.moveSpeed * 0.6f;
		e.maxHealth = type == 3 ? 300 : type == 4 ? 40 : 60;
		e.damage = type == 3 ? 25 : 10;
		e.score = type == 3 ? 50 : type == 2 ? 20 : 10;
		e.onlyForwardCorpse = type == 4;
		// Only when T is EnemyOne or derives from it does the object get a hand and lookForward;
		// otherwise `as` yields null and this is skipped.
		EnemyOne one = e as EnemyOne;
		if (one != null)
		{
			one.hand = Build.Child(go, "Hand", new Vector3(0.3f, 1, 0.4f)).transform;
			one.lookForward = 1;
		}
		// Overrides the default of 10 set above, so the order matters.
		if (type == 2)
			e.distanceToFollow = 7;
		return e;
	}

	/// <summary>
	/// Every wave shares reduceStep 0.25 and reduceEverySec 10; only the arguments differ.
	/// </summary>
	static EnemyWave Wave(GameObject prefab, int max, int pauseBefore, float interval, int level, int cards)
	{
		EnemyWave w = new EnemyWave();
		w.enemyPrefab = prefab;
		w.maximumAtTime = max;
		w.pauseBeforEmmit = pauseBefore;
		w.emmitingInterval = interval;
		w.reduceStep = 0.25f;
		w.reduceEverySec = 10;
		w.needPlayerLevel = level;
		w.needCards = cards;
		return w;
	}

	/// <summary>
	/// The banner that State reports while its text is enabled.
	/// </summary>
	static void MakeIntroduction()
	{
		Introduction intro = Build.Add<Introduction>("Introduction");
		Build.Anim(intro.gameObject, "SlideDown", 1f);
		intro.showTime = 4;
		intro.ramka = Build.GuiTex("Ramka", new Vector3(0.5f, 0.8f, 2), 100, 20);
		intro.text = Build.GuiText("IntroText", "", new Vector3(0.5f, 0.8f, 3));
		intro.normalFont = Build.Font("introFont");
		intro.font28 = Build.Font("introFont28");
		intro.bigFont = Build.Font("introBigFont");
	}

	/// <summary>
	/// The money truck stands at (8,0,4), where TruckHint pulses. It has 500 health, 5 bags, three
	/// money packs with rigidbodies, and a health bar 3 units up. The C4 trigger is 1.5 units in
	/// front of it on layer 25.
	/// </summary>
	static void MakeAttack()
	{
		GameObject go = Build.Obj("MoneyTruck", new Vector3(8, 0, 4), null);
		Rend(go, "moneyTruck");
		MoneyTruck mt = go.AddComponent<MoneyTruck>();
		mt.health = 500;
		mt.hasMoneyBag = 5;
		mt.truck = Build.Child(go, "Body", Vector3.zero);
		mt.money = Build.Child(go, "Money", Vector3.zero);
		for (int i = 0; i < 3; i++)
		{
			GameObject m = Build.Child(mt.money, "MoneyPack", new Vector3(i * 0.4f, 0, 1));
			m.AddComponent<Rigidbody>();
			Sphere(m, 0.2f, false);
		}
		HealthBar bar = Build.Child(go, "HealthBar", new Vector3(0, 3, 0)).AddComponent<HealthBar>();
		bar.bar = Build.Child(bar.gameObject, "Bar", Vector3.zero).transform;
		Rend(bar.bar.gameObject, "healthBar");
		mt.healthBar = bar;
		GameObject c4 = Build.Obj("C4", new Vector3(8, 0, 2.5f), null);
		c4.layer = 25;
		Sphere(c4, 1, true);
		c4.AddComponent<C4>().c4point = Build.Child(c4, "C4Point", Vector3.zero).transform;
	}

	/// <summary>
	/// Two lights at x -4 and 4, height 4, and two doors 1 unit left and right of the bank and 1
	/// unit behind it.
	/// </summary>
	static void MakeNight(Camera cam)
	{
		GameObject go = Build.Obj("Night", Vector3.zero, null);
		Rend(go, "night");
		Night night = go.AddComponent<Night>();
		night.mainCamera = cam;
		night.lights = Build.Array(2, i => Build.Obj("Light", new Vector3(i * 8 - 4, 4, 0), null));
		night.door1 = MakeDoor("Door1", BankPos + new Vector3(-1, 0, 1));
		night.door2 = MakeDoor("Door2", BankPos + new Vector3(1, 0, 1));
		night.nightHeight = 5;
		night.nightSize = 10;
	}

	/// <summary>
	/// Both door children start at the door's position; the open pose differs only by a 90° turn
	/// about y.
	/// </summary>
	static Door MakeDoor(string name, Vector3 pos)
	{
		GameObject go = Build.Obj(name, pos, null);
		Door d = go.AddComponent<Door>();
		d.closePosition = Build.Child(go, "Closed", Vector3.zero).transform;
		d.openPosition = Build.Child(go, "Open", Vector3.zero).transform;
		d.openPosition.rotation = Quaternion.Euler(0, 90, 0);
		return d;
	}

	/// <summary>
	/// The Pulsar's renderer uses a material named after the hint itself.
	/// </summary>
	static void Hint(string name, GameMode mode, string action, int step, Vector3 pos)
	{
		GameObject go = Build.Obj(name, pos, null);
		Pulsar p = go.AddComponent<Pulsar>();
		p.inmode = mode;
		p.listenAction = action;
		p.pulseStep = step;
		p.render = Rend(go, name);
		p.impulseSpeed = 0.5f;
	}

	/// <summary>
	/// Like Build.GuiTex: scale 0 and a 200×60 inset offset by half, so the hint is centred on the
	/// screen point (0.5, 0.5).
	/// </summary>
	static Transform HintPrefab(string name)
	{
		GameObject go = Build.Prefab(name);
		go.transform.position = new Vector3(0.5f, 0.5f, 5);
		go.transform.localScale = Vector3.zero;
		GUITexture g = go.AddComponent<GUITexture>();
		g.texture = Build.Tex(name, 200, 60);
		g.pixelInset = new Rect(-100, -30, 200, 60);
		return go.transform;
	}

	/// <summary>
	/// The combat tutorial uses a type-1 enemy on its own template. It has three rows of two
	/// places, right of the base at z offsets -2, 0 and 2, and a grenade bonus near the base.
	/// </summary>
	static void MakeCombatTutorial(PlayerController player, GameObject loot)
	{
		Tutorial2 t = Build.Add<Tutorial2>("CombatTutorial");
		t.player = player;
		t.weapon = player.GetComponent<PlayerWeaponController>();
		t.playerWeapon = player.GetComponent<ExtraWeaponsController>();
		t.Enemy = MakeEnemy<EnemyForTutorial>(Build.Prefab("TutorEnemy"), 1, loot).gameObject;
		t.places0 = Places("Place0", 2, -2);
		t.places1 = Places("Place1", 2, 0);
		t.places2 = Places("Place2", 2, 2);
		t.interval1 = 1;
		t.Step0Text = Note("Step0Text", "Shoot the robbers!");
		t.Step1Text = Note("Step1Text", "They took a bag: get it back!");
		t.Step2Text = Note("Step2Text", "Carry the bags back to the base");
		t.Step3Text = Note("Step3Text", "Take the grenade");
		t.Step3_1Text = Note("Step3_1Text", "Throw it at them!");
		t.EndText = Note("EndText", "Well done");
		t.StartGameText = Note("StartGameText", "Now the real game starts");
		t.Bonus = Build.Prefab("Grenade");
		t.Bonus.AddComponent<Bonus>();
		t.BonusPlace = Build.Obj("BonusPlace", BasePos + new Vector3(3, 0, 2), null);
	}

	/// <summary>
	/// Places at BasePos + (3 + 2i, 0, dz); with BasePos (-6,0,-4) and dz -2 these are (-3,0,-6)
	/// and (-1,0,-6).
	/// </summary>
	static GameObject[] Places(string name, int count, float dz)
	{
		return Build.Array(count, i => Build.Obj(name, BasePos + new Vector3(3 + i * 2, 0, dz), null));
	}

	/// <summary>
	/// Notes start inactive; the tutorials turn on each one when its step comes.
	/// </summary>
	static GameObject Note(string name, string text)
	{
		GameObject go = Build.GuiText(name, text, new Vector3(0.5f, 0.6f, 5)).gameObject;
		go.active = false;
		return go;
	}

	static void MakeTutorial(Tutorial3 t, PlayerController player, Joystick left, Joystick right, GameObject truck, Renderer carRenderer, Tutorial tutor, Camera cam, GameObject loot)
	{
		t.player = player;
		t.weapon = player.GetComponent<PlayerWeaponController>();
		t.playerWeapon = player.GetComponent<ExtraWeaponsController>();
		// The truck's 3-second "TruckEnter" animation, driven by Tutorial3.
		t.carAnimation = Build.Anim(truck, "TruckEnter", 3f);
		t.carspeed = 0.1f;
		t.kinospeed = 1;
		t.pauseBeforeCar = 1;
		t.pauseAfterCar = 0.5f;
		t.kinoramka1 = Build.Obj("KinoTop", new Vector3(0, 5, 3), null);
		t.kinoramka2 = Build.Obj("KinoBottom", new Vector3(0, 5, -8), null);
		t.joysticks = new GameObject[] { left.gameObject, right.gameObject };
		t.grabloottext = Note("GrabLootText", "Grab the loot");
		t.bequicktext = Note("BeQuickText", "Be quick");
		t.impulseSpeed = 0.5f;
		t.carRenderer = carRenderer;
		t.doorwayRend = Rend(Build.Obj("Doorway", BankPos, null), "doorway");
		t.moveTutor = tutor;
		t.normalFont = Build.Font("tutorFont");
		t.middleFont = Build.Font("tutorMiddleFont");
		t.bigFont = Build.Font("tutorBigFont");
		t.normalFont2 = Build.Font("tutorFont2");
		t.middleFont2 = Build.Font("tutorMiddleFont2");
		t.bigFont2 = Build.Font("tutorBigFont2");
		t.textfield = Build.GuiTex("TextField", Build.Tex("textfield", 100, 30), new Vector3(0.3f, 0.5f, 4), new Rect(-50, 0, 100, 30));
		// Hidden at the start; Tutorial3 holds it as textfield.
		t.textfield.enabled = false;
		t.textrect = new Rect(0, 0, 200, 60);
		t.textOffset = new Vector2(0, 10);
		t.textSpeed = 0.03f;
		t.cam = cam;
		t.truck = truck.transform;
		// Two live robbers in the scene, not templates, at BankPos + (-1,0,3) and (1,0,3) (i * 2 -
		// 1 gives -1 and 1).
		t.enemies = Build.Array(2, i => MakeEnemy<EnemyOne>(Build.Obj("Robber", BankPos + new Vector3(i * 2 - 1, 0, 3), null), 1, loot).transform);
		GameObject arrow = Build.GuiTex("ArrowCursor", new Vector3(0.5f, 0.5f, 6), 32, 32).gameObject;
		arrow.AddComponent<ArrowCursor>();
	}

	/// <summary>
	/// Returns the collider so callers can set its center.
	/// </summary>
	static SphereCollider Sphere(GameObject go, float radius, bool trigger)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	/// <summary>
	/// A renderer with its own white material named as given.
	/// </summary>
	static Renderer Rend(GameObject go, string material)
	{
		Renderer r = go.AddComponent<Renderer>();
		r.sharedMaterial = Build.Mat(material);
		return r;
	}

	// The level's state as a player sees it, for the `screen` command.
	static IEnumerable<string> State()
	{
		Game game = Game.instance;
		HUDController hud = HUDController.instance;
		// Outside a level Game or HUD has no instance, and nothing is yielded.
		if (game == null || hud == null)
			yield break;
		// For example "level Location2 Robbery, paused".
		yield return "level " + Application.loadedLevelName + " " + Game.gameMode + (game.pause ? ", paused" : "") + (Game.gameFreezed ? ", frozen" : "");
		yield return "hud score " + Shown(hud.scoreText) + ", bags " + Shown(hud.bagsText) + ", wave " + Shown(hud.waveText) + ", time " + Shown(hud.timerText);
		Introduction intro = Introduction.instance;
		if (intro != null && intro.text.enabled)
			yield return "banner \"" + intro.text.text.Replace("\n", " / ") + "\"";
		PlayerController p = PlayerController.instance;
		if (p != null)
			yield return "player health " + p.health + "/" + p.maxHealth + (game.playerIsDead ? ", dead" : "");
		EnemiesManager em = EnemiesManager.instance;
		if (em != null)
		{
			List<string> alive = new List<string>();
			// Counts types 1..4 and lists only those above zero, as in "enemies normal 3, dog 1",
			// or "none" when all are zero.
			for (int t = 1; t < TypeNames.Length; t++)
				if (em.HowMuchOfType(t) > 0)
					alive.Add(TypeNames[t] + " " + em.HowMuchOfType(t));
			yield return "enemies " + (alive.Count == 0 ? "none" : string.Join(", ", alive));
		}
		if (Base.instance != null)
			yield return "bags in base " + Base.instance.totalBags + ", counted " + Base.bagsInTruck;
		// The truck line appears only in Attack mode.
		if (Game.gameMode == GameMode.Attack && MoneyTruck.instance != null)
			yield return "truck " + (MoneyTruck.instance.destroyed ? "destroyed" : "standing") + (Game.c4planted ? ", C4 planted" : "");
	}

	static string Shown(GUIText t)
	{
		// Shows quoted text while the GUIText is enabled; a null or disabled text reads "hidden".
		return t != null && t.enabled ? "\"" + t.text + "\"" : "hidden";
	}
}

// Host: the scene builders for the boot scene and every screen outside the levels (what Unity loads from scene files).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Registers with Host a builder for the boot scene, the splash, the menus and the other screens
/// outside the levels. Each builder creates its objects with placeholder assets. RegisterAll also
/// stores the suit icons as "Suits/&lt;id&gt;" resources and leaves level scenes to
/// Levels.Register. Open and OpenLevel load a scene directly after rebuilding what the boot path
/// would have left behind, and Screen joins Host's record with the lines from extraScreen.
/// </summary>
public static class Scenes
{
	public const string Boot = "Boot";
	/// <summary>
	/// SuitIds and SuitPrices go by index: "Mobster" costs 3000, and "Default" is free.
	/// </summary>
	public static readonly string[] SuitIds = { "Default", "Mobster", "Agent", "Holy" };
	public static readonly int[] SuitPrices = { 0, 3000, 8000, 20000 };
	public static readonly string[] Products = { "Coins3000", "Coins10000", "Coins20000", "Coins50000", "Coins150000", "1000XP", "5000XP" };
	/// <summary>
	/// Cards needed per location by index: Location3 needs NeedCards[2] = 5.
	/// </summary>
	public static readonly int[] NeedCards = { 0, 2, 5, 9, 14 };

	// MainMenu's inspector value enablecheats for the next "MainMenu" built.
	public static bool enableCheats;

	// Lines the `screen` command prints after the GUI record (HL adds the level's state here).
	public static readonly List<Func<IEnumerable<string>>> extraScreen = new List<Func<IEnumerable<string>>>();

	/// <summary>
	/// Filled by RegisterAll and read by BuildCustomize, so Customize must be built after
	/// RegisterAll.
	/// </summary>
	static Texture2D[] suitIcons;

	public static void RegisterAll()
	{
		Host.RegisterScene(Boot, BuildBoot);
		Host.RegisterScene("SplashScreen", BuildSplash);
		Host.RegisterScene("MainMenu", BuildMainMenu);
		Host.RegisterScene("Selectlevel", BuildSelectLevel);
		Host.RegisterScene("Statistics", BuildStatistics);
		Host.RegisterScene("GameOver", BuildGameOver);
		Host.RegisterScene("GetMore", BuildGetMore);
		Host.RegisterScene("Customize", BuildCustomize);
		Host.RegisterScene("Shop", BuildBlank);
		Host.RegisterScene("Levelling", BuildBlank);
		Host.RegisterScene("About", BuildBlank);
		suitIcons = new Texture2D[SuitIds.Length];
		for (int i = 0; i < SuitIds.Length; i++)
		{
			suitIcons[i] = Build.Tex(SuitIds[i], 128, 128);
			Host.AddResource("Suits/" + SuitIds[i], suitIcons[i]);
		}
		// Cleared before Levels.Register adds its provider, so calling RegisterAll again keeps one
		// copy.
		extraScreen.Clear();
		Levels.Register();
	}

	// What the screen shows: the GUI record, the loaded scene and the extra lines.
	public static List<string> Screen()
	{
		List<string> lines = new List<string>(Host.Screen());
		foreach (Func<IEnumerable<string>> f in extraScreen)
		{
			IEnumerable<string> more = f();
			// A provider that returns null adds nothing.
			if (more != null)
				lines.AddRange(more);
		}
		return lines;
	}

	// Opens a scene as the editor would, with what the boot path leaves behind (boot objects, plugins, Gree login past the menu).
	public static void Open(string name)
	{
		// The sound manager and a Rater kept across the load, as the boot scene would leave them.
		BootObjects(true);
		AndroidFlurryController.initAndroidPlugin();
		SocialController.initAndroidPlugin();
		// For scenes past the main menu, a Gree login callback marks the menu as logged in and
		// starts achievements and leaderboards.
		if (name != Boot && name != "SplashScreen" && name != "MainMenu")
			Gree.Authorizer.Login(user =>
			{
				MainMenu.greeLoggedIn = true;
				AchievementController.InitAchievements();
				LeaderboardController.InitLeaderboards();
			});
		// GameManager records the level scenes only.
		if (name == "Tutorial" || name.StartsWith("Location"))
			GameManager.curentScene = name;
		Host.LoadScene(name);
		// Scenes that build no fader, such as Customize or Boot, get a disabled one, so
		// Darkness.instance exists after every Open.
		if (Darkness.instance == null)
			Build.Dark().enabled = false;
	}

	// Opens a level directly as the map would choose it (mode and location set before the load).
	public static void OpenLevel(string name, GameMode mode, int location)
	{
		// Set before Open so the builders and scripts read them during the load. For the
		// "Tutorial" scene the selected name is still "Location" plus the number.
		Game.gameMode = mode;
		Level.curentLevelNumber = location;
		SelectLevelScreen.selectedLevelName = "Location" + location;
		Open(name);
	}

	static void BootObjects(bool keepRater)
	{
		// Built in the boot scene and again by Open. Only the Rater survives the next load, and
		// only when keepRater is set.
		Build.Sound(Build.Obj("SoundManager"));
		Rater r = Build.Add<Rater>("Rater");
		if (keepRater)
			UnityEngine.Object.DontDestroyOnLoad(r.gameObject);
	}

	static void BuildBoot()
	{
		Build.Add<GameManager>("GameManager");
		BootObjects(false);
	}

	static void BuildSplash()
	{
		SplashScreen s = Build.Add<SplashScreen>("SplashScreen");
		s.showtime = 4;
		s.zalrizo = Build.GuiTex("Logo1", new Vector3(0.5f, 0.5f, 0f), 512, 256);
		s.zalroro = Build.GuiTex("Logo2", new Vector3(0.5f, 0.5f, 0f), 512, 256);
		// Only the first logo shows at the start.
		s.zalroro.enabled = false;
		Build.Dark();
	}

	static void BuildMainMenu()
	{
		MainMenu m = Build.Add<MainMenu>("MainMenu");
		m.background = Build.GuiTex("Background", Build.Tex("menuBackground", 1024, 600), Vector3.zero, new Rect(0, 0, 1024, 600));
		m.logo = Build.Tex("logo", 400, 160);
		m.newgame = Build.Tex("newgame", 256, 64);
		m.resume = Build.Tex("resume", 256, 64);
		m.options = Build.Tex("options", 256, 64);
		m.credits = Build.Tex("credits", 256, 64);
		m.resetgame = Build.Tex("resetgame", 256, 64);
		m.backToMenu = Build.Tex("backToMenu", 256, 64);
		m.crystal = Build.Tex("crystal", 64, 64);
		m.creditsText = Build.Tex("creditsText", 400, 300);
		m.musicTexture = Build.Tex("music", 200, 40);
		m.soundTexture = Build.Tex("sound", 200, 40);
		m.minusTexture = Build.Tex("minus", 64, 64);
		m.plusTexture = Build.Tex("plus", 64, 64);
		m.volumeShapes = Build.Texs("volume", 6, 160, 40);
		// Read when the menu is built, so --cheats must be set before MainMenu loads.
		m.enablecheats = enableCheats;
		Build.Dark();
	}

	static void BuildSelectLevel()
	{
		SelectLevelScreen s = Build.Add<SelectLevelScreen>("SelectLevel");
		BaseGui(s, "mapBackground", 960, 640);
		// Five buttons, "Location1".."Location5", each needing NeedCards[i] cards and having its
		// own normal and locked icon.
		s.levels = Build.Array(5, i =>
		{
			LevelIconButton b = new LevelIconButton();
			b.levelName = "Location" + (i + 1);
			b.levelNumber = i + 1;
			b.needCards = NeedCards[i];
			b.icon = Build.Tex(b.levelName, 128, 128);
			b.blockedIcon = Build.Tex(b.levelName + "Locked", 128, 128);
			return b;
		});
		s.cardsIcons = Build.Array<Texture>(4, i => Build.Tex("cards" + (i + 1), 64, 32));
		s.clubs = Build.Tex("clubs", 128, 192);
		s.diamonds = Build.Tex("diamonds", 128, 192);
		s.spades = Build.Tex("spades", 128, 192);
		s.hearts = Build.Tex("hearts", 128, 192);
		s.jocker = Build.Tex("jocker", 128, 192);
		s.cardback = Build.Tex("cardback", 128, 192);
		s.shopIcon = Build.Tex("shop", 128, 128);
		s.mapbutIcon = Build.Tex("mapbutton", 128, 64);
		s.exitButton = Build.GuiTex("ExitButton", Build.Tex("exit", 32, 32), Vector3.zero, new Rect(0, 0, 32, 32));
		s.cardsIcon = Build.GuiTex("CardsIcon", Build.Tex("cardsIcon", 48, 24), Vector3.zero, new Rect(0, 0, 48, 24));
		Build.Dark();
	}

	static void BuildStatistics()
	{
		StatisticScreen s = Build.Add<StatisticScreen>("Statistics");
		BaseGui(s, "statBackground", 960, 640);
		s.gameover = Build.GuiTex("GameOverBackground", Build.Tex("gameoverBackground", 960, 640), Vector3.zero, new Rect(0, 0, 960, 640));
		s.gameover.enabled = false;
		s.clubs = Build.Tex("clubs", 64, 96);
		s.diamonds = Build.Tex("diamonds", 64, 96);
		s.spades = Build.Tex("spades", 64, 96);
		s.hearts = Build.Tex("hearts", 64, 96);
		// Inset takes pixel rects; each texture is sized w×h.
		s.mapbutton = Inset("map", 20, 20, 100, 40);
		s.retrybutton = Inset("retry", 190, 20, 100, 40);
		s.nextbutton = Inset("next", 360, 20, 100, 40);
		s.expramka = Inset("expframe", 0, 0, 10, 10);
		s.expBar = Inset("expbar", 0, 0, 10, 10);
		s.levelUp = Inset("levelup", 190, 200, 100, 40);
		s.levelUp.enabled = false;
		s.gcbutton = Inset("gcbutton", 420, 260, 40, 40);
		s.card = Inset("card", 380, 150, 60, 90);
		s.equal1 = Inset("equal", 200, 230, 16, 16);
		s.equal2 = Inset("equal", 200, 205, 16, 16);
		s.equal3 = Inset("equal", 200, 180, 16, 16);
		s.bagicon = Inset("bagicon", 80, 205, 24, 24);
		s.looticon = Inset("looticon", 80, 180, 24, 24);
		s.caricon = Inset("caricon", 80, 205, 24, 24);
		s.plusicon = Inset("plusicon", 140, 205, 16, 16);
		s.plus11 = Inset("plus", 140, 230, 16, 16);
		s.plus12 = Inset("plus", 140, 180, 16, 16);
		s.levelingSound = Build.Audio(s.gameObject);
		s.levelingSound.clip = Build.Clip("leveling", 4f);
		s.lvcompleted = Text("lvcompleted", "Level Completed!", 0.5f, 0.9f);
		s.txt1 = Text("txt1", "", 0.1f, 0.72f);
		s.cost1 = Text("cost1", "", 0.3f, 0.72f);
		s.got1 = Text("got1", "", 0.5f, 0.72f);
		s.got2 = Text("got2", "", 0.3f, 0.64f);
		s.total1 = Text("total1", "", 0.6f, 0.72f);
		s.total2 = Text("total2", "", 0.6f, 0.64f);
		s.money_xp = Text("money_xp", "", 0.5f, 0.64f);
		s.loot_got = Text("loot_got", "", 0.3f, 0.56f);
		s.totaltxt = Text("totaltxt", "TOTAL", 0.1f, 0.48f);
		s.total = Text("total", "", 0.6f, 0.48f);
		s.gotace = Text("gotace", "You got an ace!", 0.8f, 0.8f);
		s.totalExp = Text("totalExp", "", 0f, 0f);
		s.l1 = Text("l1", "", 0f, 0f);
		s.l2 = Text("l2", "", 0f, 0f);
		s.texts = new GUIText[] { Text("kills", "KILLS", 0.1f, 0.8f), Text("loot", "LOOT", 0.1f, 0.56f) };
		s.font = Build.Font("font");
		s.fontsmall = Build.Font("fontsmall");
		s.kronika = Build.Font("kronika");
		s.bigredfont = Build.Font("bigredfont");
		s.bigredfont2 = Build.Font("bigredfont2");
		s.fontRetina = Build.Font("fontRetina");
		s.fontRetinaSmall = Build.Font("fontRetinaSmall");
		Build.Add<AchievmentsChecker>("AchievmentsChecker");
		Build.Dark();
	}

	static void BuildGameOver()
	{
		GameOverScreen g = Build.Add<GameOverScreen>("GameOver");
		g.background = Build.Tex("gameoverBackground", 960, 640);
		g.leaders = Build.Tex("leaders", 256, 96);
		g.retry = Build.Tex("retry", 256, 96);
		g.quit = Build.Tex("quit", 256, 96);
		g.cloud = Build.Tex("cloud", 600, 200);
		g.twitterTexture = Build.Tex("twitter", 64, 64);
		g.facebookTexture = Build.Tex("facebook", 64, 64);
		g.font = Build.Font("font");
		g.fontRetina = Build.Font("fontRetina");
		g.textFont = Build.Font("textFont");
		g.textFontRetina = Build.Font("textFontRetina");
		g.quotes = new Quote[] { Quote("Crime doesn't pay. Unless you do it right.", "Anonymous"), Quote("Keep your friends close and your enemies closer.", "Old saying"), Quote("Everyone has a price.", "A banker") };
		Build.Dark();
	}

	static void BuildGetMore()
	{
		GetMoreScreen s = Build.Add<GetMoreScreen>("GetMore");
		s.background = Build.GuiTex("Background", Build.Tex("getmoreBackground", 1024, 1024), Vector3.zero, new Rect(0, 0, 1024, 1024));
		s.chel = Build.GuiTex("Chel", Build.Tex("chel", 512, 512), Vector3.zero, new Rect(0, 0, 512, 512));
		s.xpfill = Build.GuiTex("XpFill", Build.Tex("xpfill", 64, 8), Vector3.zero, new Rect(0, 0, 64, 8));
		s.moneyText = Text("Money", "", 0f, 0f);
		s.smalretina = Build.Font("smalretina");
		GameObject[] buttons = new GameObject[Products.Length];
		for (int i = 0; i < Products.Length; i++)
		{
			// Each product button is a GUITexture with its own GUIText, child "Price" and "Buy"
			// texts, and an InappButton whose ids add the lowercased product name; "Coins3000"
			// gives test id "android.test.coins3000".
			GUITexture t = Build.GuiTex(Products[i], Build.Tex("inapp" + Products[i], 128, 128), Vector3.zero, new Rect(0, 0, 128, 128));
			GUIText own = t.gameObject.AddComponent<GUIText>();
			own.font = Build.Font("inappFont");
			own.text = Products[i];
			Text("Price", "", 0f, 0f).transform.parent = t.transform;
			Text("Buy", "", 0f, 0f).transform.parent = t.transform;
			InappButton b = t.gameObject.AddComponent<InappButton>();
			b.itemId = "com.example.game." + Products[i].ToLowerInvariant();
			b.testItemId = "android.test." + Products[i].ToLowerInvariant();
			buttons[i] = t.gameObject;
		}
		GetMoreGUI g = Build.Add<GetMoreGUI>("GetMoreGUI");
		// GetMoreGUI shares the screen's background and its money text.
		g.background = s.background;
		g.fonts = Build.Fonts("getmoreFont", 3);
		g.statusForm = Build.GuiTex("StatusForm", Build.Tex("statusForm", 256, 128), Vector3.zero, new Rect(0, 0, 256, 128));
		g.statusFormXpBar = Build.GuiTex("StatusXpBar", Build.Tex("statusXpBar", 64, 8), Vector3.zero, new Rect(0, 0, 64, 8));
		g.statusFormMoney = s.moneyText;
		g.inappButtons = buttons;
		g.backButton = Build.GuiTex("BackButton", Build.Tex("back", 128, 64), Vector3.zero, new Rect(0, 0, 128, 64));
		FillXpBar x = g.gameObject.AddComponent<FillXpBar>();
		x.expbar = g.statusFormXpBar;
		x.levelUp = Inset("levelup", 190, 200, 100, 40);
		x.levelUp.enabled = false;
		Build.Add<SocialController>("SocialController");
		Build.Dark();
	}

	static void BuildCustomize()
	{
		SuitsController c = Build.Add<SuitsController>("SuitsController");
		// Suits come from the parallel arrays; the icons are the same textures registered as
		// resources.
		c.suits = Build.Array(SuitIds.Length, i =>
		{
			Suit s = new Suit();
			s.id = SuitIds[i];
			s.price = SuitPrices[i];
			s.icon = suitIcons[i];
			return s;
		});
		MagicBall m = Build.Add<MagicBall>("MagicBall");
		m.buy = Build.Tex("buy", 200, 80);
		m.buylocked = Build.Tex("buylocked", 200, 80);
		m.equip = Build.Tex("equip", 200, 80);
		m.equiped = Build.Tex("equiped", 200, 80);
		m.buyButton = Build.GuiTex("BuyButton", m.buy, new Vector3(0.5f, 0.15f, 0f), new Rect(-100, -40, 200, 80));
		m.center = Build.Obj("Center", new Vector3(0.5f, 0.55f, 0f), null).transform;
		m.distance = 0.085f;
		m.scrollLenght = 0.5f;
		m.scrollValue = 0f;
		m.scrollSpeed = 0.005f;
		m.caruselSize = 2f;
		m.gunIconSize = new Vector2(128, 128);
		m.tapRect = new Rect(0, 200, 960, 300);
	}

	/// <summary>
	/// Shop, Levelling and About get only the fader.
	/// </summary>
	static void BuildBlank()
	{
		Build.Dark();
	}

	static void BaseGui(BaseGUI b, string background, int width, int height)
	{
		// A full-size background at the origin plus three fonts named like
		// "mapBackgroundFont0".."mapBackgroundFont2".
		b.background = Build.GuiTex("Background", Build.Tex(background, width, height), Vector3.zero, new Rect(0, 0, width, height));
		b.fonts = Build.Fonts(background + "Font", 3);
	}

	static GUITexture Inset(string name, float x, float y, float w, float h)
	{
		// The texture size truncates w and h to whole pixels.
		return Build.GuiTex(name, Build.Tex(name, (int)w, (int)h), Vector3.zero, new Rect(x, y, w, h));
	}

	static GUIText Text(string name, string text, float x, float y)
	{
		return Build.GuiText(name, text, new Vector3(x, y, 0f));
	}

	static Quote Quote(string text, string author)
	{
		Quote q = new Quote();
		q.text = text;
		q.author = author;
		return q;
	}
}

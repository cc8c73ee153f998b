/*
 * Runs a Unity main menu drawn with immediate-mode GUI. It scales a fixed-size background and logo
 * to the screen and lays out start, options and reset buttons inside a clipped group on the right.
 * An options panel with music and sound volume steppers slides into view inside that group. Saved
 * progress lives in EncryptedPlayerPrefs: Awake resets it to defaults when the init flag is absent
 * or not 1, and ResetParams is also reached from a confirmation popup or the cheat buttons. Start
 * must call CalcBackgroundRect before building logoRect, and set areaRect before CalcRects. The
 * Button overloads accept taps only after Darkness reports the screen faded in, and the static
 * hudTouched flag lets only one TapZoomIN animation run at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using Gree;

public class MainMenu : MonoBehaviour {


	/// <summary>
	/// Parameterless follow-up action; TapZoomIN runs it when a zoom animation finishes, as with
	/// SlideMenu after the options tap.
	/// </summary>
	public delegate void CallBack();
	/// <summary>
	/// Native background size; the 1024/600 ratio (about 1.707) decides in CalcBackgroundRect
	/// whether the image is fitted to screen height or to screen width.
	/// </summary>
	private const float kBgTextureWidth = 1024;
	private const float kBgTextureHeight = 600;


	/// <summary>
	/// Used both as the group height and as optionsYOffset, so the options panel starts exactly at
	/// the bottom edge of the clipped group while pos.y is 0.
	/// </summary>
	private const float kPercentOfScreenHeight = 0.6f;

	//Смещение для сдвигов по горизонтали
	private const float kHorizontalMarginPercent = 0.04f;

	
	public GUITexture background;
	public Texture logo;
	public bool enablecheats;
	public Texture newgame, crystal, resume, options, credits, backToMenu, resetgame,
					musicTexture, soundTexture, minusTexture, plusTexture;
	/// <summary>
	/// Indexed directly by musVol and sndVol, which the stepper buttons keep in 0..5, so six
	/// textures are expected.
	/// </summary>
	public Texture[] volumeShapes;
	/// <summary>
	/// Only y is animated; every menu rect is rebuilt from pos.y by CalcRects, so moving it scrolls
	/// all buttons and the options panel together.
	/// </summary>
	public Vector2 pos;
	public Texture creditsText;
	private Rect areaRect;
	private MyRect ngame, res, opt, crystalRect, cred, reset;
	private Vector2 resolution, percent;
	private Darkness darkness;
	private float mainMenuScaleCoeff;
	private float optionsYOffset;
	private bool showCredits, showOptions;
	public static CallBack MenuCallBack;
	public static bool newGame;
	/// <summary>
	/// True while AutoSlideMenu runs; main buttons ignore taps and back buttons return early, so a
	/// second slide cannot start mid-animation.
	/// </summary>
	private bool inaction;
	/// <summary>
	/// Chooses the new-game or resume texture for the start button and makes LoadGame open the
	/// tutorial instead of level selection.
	/// </summary>
	private bool isNewGame;
	private SoundManger _sm;
	private Rect logoRect;

	//Коэффициент масштабирования фоновой текстуры
	private float bgScaleCoeff;

	/// <summary>
	/// Set only inside the login callback, so OnDestroy dismisses the widget only if login
	/// completed.
	/// </summary>
	public static bool greeLoggedIn;

	public bool showTutorial;
	/// <summary>
	/// Target for AutoSlideMenu: -0.55 screen heights brings the options up, 0.1 returns to the
	/// resting layout.
	/// </summary>
	private float toposY;
	/// <summary>
	/// Shared by both TapZoomIN overloads and every caller, so a tap anywhere blocks all other zoom
	/// animations until it ends.
	/// </summary>
	public static bool hudTouched;
	
	/// <summary>
	/// Volume levels 0..5; SetVolume divides by 5, so a level of 3 becomes 0.6.
	/// </summary>
	private static int sndVol = 5, musVol = 5;

	public MainMenu()
	{}


	/// <summary>
	/// Writes a default for every progress key, including TheGameWasInited = 0, so the next Awake
	/// still treats the game as new until something stores 1.
	/// </summary>
	public void ResetParams()
	{
		EncryptedPlayerPrefs.SetInt ("resetLevels", 1);
		EncryptedPlayerPrefs.SetInt ("resetWeapons", 1);

		EncryptedPlayerPrefs.SetInt ("playerSpeed", 0);
		EncryptedPlayerPrefs.SetInt ("playerHealth", 0);
		EncryptedPlayerPrefs.SetInt ("playerUron", 0);
		EncryptedPlayerPrefs.SetInt ("playerPower", 0);
		EncryptedPlayerPrefs.SetInt ("playerMoney", 0);
		EncryptedPlayerPrefs.SetInt ("playerExp", 0);
		EncryptedPlayerPrefs.SetInt ("playerExpPoints", 0);
		EncryptedPlayerPrefs.SetInt ("soundVolume", 5);
		EncryptedPlayerPrefs.SetInt ("musicVolume", 5);
		EncryptedPlayerPrefs.SetInt ("playerLevel", 1);
		EncryptedPlayerPrefs.SetInt ("playerHasCards", 0);
		EncryptedPlayerPrefs.SetInt ("TheGameWasInited", 0);
		EncryptedPlayerPrefs.SetInt ("unlockLevels", 0);
		EncryptedPlayerPrefs.SetInt ("Dogs", 0);
		EncryptedPlayerPrefs.SetInt ("Snipers", 0);
		EncryptedPlayerPrefs.SetInt ("fbPostedDate", 0);
		EncryptedPlayerPrefs.SetInt ("tweetPostedDate", 0);
		EncryptedPlayerPrefs.SetInt ("ExtraUsed", 0);
		
		// Suit ownership flags are keyed by each texture's asset name in Resources/Suits; all are
		// cleared, then Default is marked owned afterwards so it stays owned.
		foreach(UnityEngine.Object o in Resources.LoadAll("Suits", typeof(Texture))) 
		{
			EncryptedPlayerPrefs.SetInt (o.name, 0);
		}
		EncryptedPlayerPrefs.SetString("Suit", "Default");
		EncryptedPlayerPrefs.SetInt ("Default", 1);
		// i runs 1..5, and concatenating the enum gives its name, e.g. "Location3Defend"; 20 keys
		// are cleared.
		for (int i = 1; i < 6; i++)
		{
			EncryptedPlayerPrefs.SetInt("Location"+i+GameMode.Robbery,0);
			EncryptedPlayerPrefs.SetInt("Location"+i+GameMode.Defend,0);
			EncryptedPlayerPrefs.SetInt("Location"+i+GameMode.Attack,0);
			EncryptedPlayerPrefs.SetInt("Location"+i+GameMode.Survival,0);
		}

		Debug.Log ("All Stats Was Reseted");
		isNewGame = true;

	}



	/// <summary>
	/// Only on Android: pausing ends the analytics session and resuming starts a new one; other
	/// platforms do nothing here.
	/// </summary>
	public void OnApplicationPause(bool pause)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if(pause)
			{
				AndroidFlurryController.EndSession();
			}
			else
			{
				AndroidFlurryController.StartSession();
			}
		}

     
	}

	public void OnDestroy () {
		if (greeLoggedIn)
		{
			Gree.Widget.Dismiss ();
		}
	}
	
	/// <summary>
	/// Called by name from the ask popup opened by the reset button; any reply not containing "NO"
	/// resets everything.
	/// </summary>
	public void OnResetGame(string msg)
	{
		if (msg.Contains ("NO")) // НАЖАТА КНОПКА
			return;
		
		ResetParams ();
	}
	
	// Показываем сообщение о выходе из игры
	
	public void OnGameExit(string msg)
	{
		// Unlike OnResetGame, the default here is to stay: only a reply containing "YES" quits.
		if (msg.Contains ("YES")) // НАЖАТА КНОПКА
		{
			Application.Quit ();
		}
	}

	void Awake() 
	{
		EncryptedPlayerPrefs.SetString("sec", "YOUR_SECRET_HERE");

		// A missing key triggers a reset, and after it the stored 0 makes isNewGame true and
		// triggers the reset below again.
		if(!EncryptedPlayerPrefs.HasKey("TheGameWasInited"))
		{
		 	ResetParams();
		}

		// Any value other than 1 counts as a new game, so progress is reset at each launch until
		// the flag is set to 1 (the unlock cheat does so).
		isNewGame = EncryptedPlayerPrefs.GetInt ("TheGameWasInited", 0) == 1 ? false : true;
		if (isNewGame)
		{
			ResetParams();
		}

		// An empty suit falls back to Default, and Default is marked owned on every launch.
		if(EncryptedPlayerPrefs.GetString("Suit", string.Empty) == string.Empty)
		{
			EncryptedPlayerPrefs.SetString("Suit", "Default");
		}
		EncryptedPlayerPrefs.SetInt ("Default", 1);

		Application.targetFrameRate = 60;
		Gree.Platform.Initialize();
	}

	void Update()
	{

		// Escape is also the Android back key; the popup reports back to OnGameExit on this
		// GameObject by name.
		if(Input.GetKeyDown(KeyCode.Escape))
		{

			SocialController.ShowAskPopup("Mafia Rush", "Are you sure to exit game?", gameObject.name, "OnGameExit");
			
		}
	}

	void Start ()
	{
		Debug.Log ("Main Menu start");

		Time.timeScale = 1;
		
		// Start runs after Awake, so this 40 replaces the 60 set there.
		Application.targetFrameRate = 40;
		
		// The callback runs when login completes, possibly later than the rest of Start;
		// achievements and leaderboards are initialised only after a successful login.
		Gree.Authorizer.Login(user => {
			greeLoggedIn = true;
			
			Gree.Widget.Show(WidgetPosition.TopLeft, false, true);

			AchievementController.InitAchievements();
			LeaderboardController.InitLeaderboards();
			
			Debug.Log(String.Format("C# onLogin user={0}", user.userName));
			return;
		});
		

		Debug.Log("Calc background rect...");
		CalcBackgroundRect();


		Screen.sleepTimeout = 0;
		newGame = true;
		Debug.Log("Sound Music making");
		// GetInt without a default reads 0 for a missing key; Awake's reset normally stores 5
		// first.
		sndVol = EncryptedPlayerPrefs.GetInt("soundVolume");
		musVol = EncryptedPlayerPrefs.GetInt("musicVolume");

		// SetVolume dereferences _sm, so it must be assigned before the call.
		_sm = SoundManger.instance;
		SetVolume();

		_sm.PlayMusic(_sm.menuMusic);



		Debug.Log("Resolution making");
		resolution = new Vector2(Screen.width, Screen.height);
		percent = new Vector2 (resolution.x / 960, resolution.y / 640);
		optionsYOffset = kPercentOfScreenHeight * resolution.y;
		// Button art is sized for a 640-pixel height; a 1080-pixel screen gives a coefficient of
		// 1.6875.
		mainMenuScaleCoeff = resolution.y / 640;
		
		Debug.Log("area logo making");
		// The group spans 54%..96% of the width and 35%..95% of the height; BeginGroup makes every
		// menu rect relative to this corner and clips drawing to it.
		areaRect = new Rect (0.54f * resolution.x, 0.35f * resolution.y, 0.42000002f * resolution.x, kPercentOfScreenHeight * resolution.y);

		// Centres the logo in the right half of the screen; its bottom edge sits 15% of its height
		// below the group top. Its size uses bgScaleCoeff so it scales with the background.
		logoRect = new Rect(resolution.x / 2 + (resolution.x/2 - logo.width * bgScaleCoeff)/2, 
		     				0.35f * resolution.y - logo.height * bgScaleCoeff * 0.85f,
		     				logo.width * bgScaleCoeff,
		                    logo.height * bgScaleCoeff
		                    );
		pos.x = 0;
		// Resting position; the back buttons slide to the same 0.1 screen heights.
		pos.y = resolution.y * 0.1f;
		
		Debug.Log("calc rects");
		CalcRects ();
		
		darkness = Darkness.instance;

		if(darkness != null)
		{
			Darkness.instance.FadeIn(null, 0f);
		}
		

		// Skips the GUILayout pass; every control here uses explicit rects.
		useGUILayout = false;
		
		SocialController.initAndroidPlugin();
		
	}

	/// <summary>
	/// Clamped to 1..16: 16 stays 16, and a missing key (read as 0) becomes 1.
	/// </summary>
	public static void AddLv()
	{
		int curLevel = EncryptedPlayerPrefs.GetInt ("playerLevel");
		curLevel++;
		curLevel = Mathf.Clamp (curLevel, 1, 16);
		EncryptedPlayerPrefs.SetInt ("playerLevel", curLevel);
	}
	
	public static void SubLv()
	{
		int curLevel = EncryptedPlayerPrefs.GetInt ("playerLevel");
		curLevel--;
		curLevel = Mathf.Clamp (curLevel, 1, 16);
		EncryptedPlayerPrefs.SetInt ("playerLevel", curLevel);
	}



	void OnGUI()
	{



		// Multi-touch and running slides both suppress the main buttons.
		bool ignoreTaps = Input.touchCount > 1 || inaction;
		
		if (enablecheats)
		{
			
			// Debug buttons are stacked every 44 pixels from y = 60, outside the group in screen
			// coordinates.
			int cheaty = 60;
			if (GUI.Button(new Rect(0, cheaty, 180, 40), "RESET GAME"))
			{
				ResetParams();
			}
			
			if(GUI.Button(new Rect(0, cheaty + 44, 180, 40), "UNLOCK LEVELS"))
			{
				EncryptedPlayerPrefs.SetInt ("unlockLevels",1);
				EncryptedPlayerPrefs.SetInt ("TheGameWasInited",1);
			}
			
			if(GUI.Button(new Rect(0, cheaty + 88, 180, 40), "MONEY $100500"))
			{
				EncryptedPlayerPrefs.SetInt("playerMoney", 100500);
			}
			
			if(GUI.Button(new Rect(0, cheaty + 88+44, 180, 40), "ADD XP 1000"))
			{
				int xp = EncryptedPlayerPrefs.GetInt("playerExp");
				xp += 1000;
				EncryptedPlayerPrefs.SetInt("playerExp", xp);
				EncryptedPlayerPrefs.SetInt ("playerGotExp", 1000);
			}
			
			
			if(GUI.Button(new Rect(0, cheaty + 88+88, 180, 40), "plus Level"))
			{
				AddLv();
			}
			
			if(GUI.Button(new Rect(0, cheaty + 88+132, 180, 40), "minus Level"))
			{
				SubLv();
			}
			
		}
		
		GUI.DrawTexture(logoRect, logo);
		
		GUI.BeginGroup(areaRect);
		// ===============  Const Menu draw ======================================
		
		//START
		
		if (Button(ngame.rect, isNewGame ? newgame : resume) && darkness.isFaded == true && !ignoreTaps) 
		{ 
			CrystalUnityBasic.Instance.DeactivatePullTabUi();
			CrystalUnityBasic.Instance.DeactivateUi();


			if (isNewGame)
			{
				SoundManger.instance.StopMusic();
			}
			
			// LoadGame runs after the 1.5-second fade; the zoom runs alongside it with no
			// callback.
			darkness.FadeOut(LoadGame, 1.5f);
			
			StartCoroutine(TapZoomIN(ngame, 60, null));
		}

		
		//OPTIONS
		if (Button(opt.rect, options) && darkness.isFaded == true && !ignoreTaps) 
		{
			// With a 1000-pixel screen, pos.y goes from 100 to -550, moving the options panel from
			// 700 (below the 600-pixel group) to 50, while the main buttons leave the top.
			toposY = -resolution.y * 0.55f;
			showOptions = true;
			showCredits = false;
			StartCoroutine(TapZoomIN(opt, 60, SlideMenu));
		}
		
		// Nothing is reset here; the popup answer arrives later through OnResetGame.
		if (Button(reset.rect, resetgame) && darkness.isFaded == true && !ignoreTaps) 
		{
	
			StartCoroutine(TapZoomIN(reset, 60, null));
			SocialController.ShowAskPopup("Reset Game", "Do you want to reset all game progress, money and weapons?", gameObject.name, "OnResetGame");
		}
		
		// ================= Show Addition Menus =======================
		
		if (showCredits)
			ShowCredits ();
		// The panel is drawn inside the group, so it is clipped until the slide moves it up.
		if (showOptions)
			ShowOptions ();
		GUI.EndGroup ();
		
	
		// Drawn last so the fade overlay covers the menu.
		Darkness.instance.DrawDarkness();
	}
	
	//Вычисление прямоугольника для фоновой текстуры. Текстура масштабируется с сохранениеим соотношения сторон
	//Линейный коээффициент для масштабирования записывается в переменную bgScaleCoeff
	private void CalcBackgroundRect()
	{
		//Исходное соотношение сторон фоновой картинки
		float BG_FIX_PROPORTION = kBgTextureWidth / kBgTextureHeight;

		//Соотношение сторон экрана
		float screen_proportion = (float)Screen.width / (float)Screen.height;

		//Конечный прямоугольник для текстуры
		Rect bgPixelInset = new Rect(0, 0, 0, 0);

		// 1024x768 has ratio 1.333 < 1.707: coeff 768/600 = 1.28, width 1310.72, hShift 143.36,
		// cropping equal strips left and right. 1920x1080 (1.778) takes the other branch: coeff
		// 1.875, height 1125, vShift 22.5.
		if(screen_proportion < BG_FIX_PROPORTION)
		{
			//Вычисление прямоугольника для случая соотношения сторон (4:3, 5:4), и перегорсткой по высоте
			Debug.Log("screen_proportion < BG_FIX_PROPORTION");

			//Вычисление размера картинки при уменьшении высоты экрана
			bgScaleCoeff = Screen.height / kBgTextureHeight;

			//Смещение картинки по горизонтали для ее центровки
			float hShift = (bgScaleCoeff * kBgTextureWidth - Screen.width) / 2;

			bgPixelInset = new Rect(-hShift, 0, bgScaleCoeff * kBgTextureWidth, Screen.height);




		}
		else
		{
			//Вычисление прямоугольника для случая соотношения сторон (16:9, 16:10), и перегорсткой по ширине

			Debug.Log("screen_proportion >= BG_FIX_PROPORTION");

			//Вычисление размера картинки при уменьшении ширины экрана
			bgScaleCoeff = Screen.width / kBgTextureWidth;

			//Смещение картинки по вертикали для ее центровки
			float vShift = (bgScaleCoeff * kBgTextureHeight - Screen.height) / 2;

			bgPixelInset = new Rect(0, -vShift, Screen.width, bgScaleCoeff * kBgTextureHeight);
		}

		// pixelInset is in screen pixels, so the negative shift keeps the oversize image centred.
		background.pixelInset = bgPixelInset;
	}

	/// <summary>
	/// Called on every frame of a slide, since all rects depend on pos.y; each button is centred
	/// horizontally in the group, and the start-to-options spacing is 0.12 screen heights.
	/// </summary>
	private void CalcRects()
	{
		ngame = new MyRect{rect = new Rect( GetLeftOfCentralTexture(newgame),
		                                 pos.y,
		                                 newgame.width * mainMenuScaleCoeff,
		                                 newgame.height * mainMenuScaleCoeff)};

		opt = new MyRect{rect = new Rect(GetLeftOfCentralTexture(options),
		                                 pos.y + resolution.y * 0.12f,
		                                 options.width * mainMenuScaleCoeff,
		                                 options.height * mainMenuScaleCoeff)};

		cred = new MyRect {rect = new Rect(GetLeftOfCentralTexture(credits),
		                                   pos.y + resolution.y * 0.25f,
		                                   credits.width * mainMenuScaleCoeff,
		                                   credits.height * mainMenuScaleCoeff)};

		reset = new MyRect {rect = new Rect(GetLeftOfCentralTexture(resetgame),
		                                    pos.y + resolution.y * 0.25f,
		                                    resetgame.width * mainMenuScaleCoeff,
		                                    resetgame.height * mainMenuScaleCoeff)};

		crystalRect = new MyRect {rect = new Rect(resolution.x * 0,
		                                          resolution.y * 0,
		                                          resetgame.width * mainMenuScaleCoeff,
		                                          resetgame.height * mainMenuScaleCoeff)};
	}

	private void ShowCredits()
	{
		GUI.DrawTexture(new Rect (pos.x + resolution.x * 0.039f,
		                          400 * mainMenuScaleCoeff + pos.y - resolution.y * 0.1f,
		                          creditsText.width * mainMenuScaleCoeff,
		                          creditsText.height * mainMenuScaleCoeff), 
		                creditsText);
		if (Button (new Rect(pos.x + resolution.x * 0.056f,
		                     400 * mainMenuScaleCoeff + pos.y + resolution.y * 0.425f,
		                     backToMenu.width * mainMenuScaleCoeff, 
		                     backToMenu.height * mainMenuScaleCoeff), backToMenu)) 
		{
			// Ignores the back tap while a slide is running.
			if(inaction)
				return;
			toposY = resolution.y * 0.1f;
			SlideMenu();
		}
	}
	
	private void ShowOptions()
	{
		//Рисуем надпись музыки
		Rect musicPosition = new Rect(GetLeftOfCentralTexture(musicTexture), 
		                              optionsYOffset + pos.y, 
		                              musicTexture.width * mainMenuScaleCoeff,
		                              musicTexture.height * mainMenuScaleCoeff);
		GUI.DrawTexture (musicPosition, musicTexture);
	
		//Рисуем центральную текстуру для музыки
		musicPosition = new Rect(GetLeftOfCentralTexture(volumeShapes [musVol]), 
		                              optionsYOffset + pos.y + resolution.y * 0.06f,
		                              volumeShapes [musVol].width * mainMenuScaleCoeff, volumeShapes [musVol].height * mainMenuScaleCoeff);
		GUI.DrawTexture (musicPosition, volumeShapes [musVol]);
		
		// The stepper rects are built from the current volume shape, so their x positions follow
		// that shape's width.
		musicPosition = new Rect(GetLeftOfMinusButton(minusTexture, volumeShapes [musVol]), 
		                              optionsYOffset + pos.y + resolution.y * 0.08f,
		                         minusTexture.width * mainMenuScaleCoeff, 
		                         minusTexture.height * mainMenuScaleCoeff);

		// Each step is clamped, saved and applied immediately through SetVolume.
		if (Button(musicPosition, minusTexture))
		{
			musVol--;
			musVol = Mathf.Clamp(musVol, 0, 5);
			EncryptedPlayerPrefs.SetInt ("musicVolume", musVol);
			SetVolume();
		}

		musicPosition = new Rect(GetLeftOfPlusButton(plusTexture, volumeShapes [musVol]), 
		                              optionsYOffset + pos.y + resolution.y * 0.08f, 
		                         plusTexture.width * mainMenuScaleCoeff, 
		                         plusTexture.height * mainMenuScaleCoeff);

		if (Button(musicPosition, plusTexture)) 
		{
			musVol++;
			musVol = Mathf.Clamp(musVol, 0, 5);
			EncryptedPlayerPrefs.SetInt ("musicVolume", musVol);
			SetVolume();
		}
		
		musicPosition = new Rect(GetLeftOfCentralTexture(soundTexture), optionsYOffset + pos.y + resolution.y * 0.24f,
		                         soundTexture.width * mainMenuScaleCoeff,
		                         soundTexture.height * mainMenuScaleCoeff);
		GUI.DrawTexture (musicPosition, soundTexture);
		musicPosition = new Rect(GetLeftOfCentralTexture(volumeShapes [sndVol]), 
		                         optionsYOffset + pos.y + resolution.y * 0.3f, 
		                         volumeShapes [sndVol].width * mainMenuScaleCoeff, 
		                         volumeShapes [sndVol].height * mainMenuScaleCoeff); 
		GUI.DrawTexture(musicPosition, volumeShapes [sndVol]);
		
		musicPosition = new Rect(GetLeftOfMinusButton(minusTexture, volumeShapes [sndVol]), 
		                         optionsYOffset + pos.y + resolution.y * 0.32f, 
		                         minusTexture.width * mainMenuScaleCoeff,
		                         minusTexture.height * mainMenuScaleCoeff);

		if (Button(musicPosition, minusTexture))
		{
			sndVol--; 
			sndVol = Mathf.Clamp(sndVol, 0, 5);
			EncryptedPlayerPrefs.SetInt ("soundVolume", sndVol);
			SetVolume();
		}
		
		musicPosition = new Rect(GetLeftOfPlusButton(plusTexture, volumeShapes [sndVol]), 
		                         optionsYOffset + pos.y + resolution.y * 0.32f, 
		                         plusTexture.width * mainMenuScaleCoeff,
		                         plusTexture.height * mainMenuScaleCoeff);
		if (Button(musicPosition, plusTexture))
		{
			sndVol++;
			sndVol = Mathf.Clamp(sndVol, 0, 5);
			EncryptedPlayerPrefs.SetInt ("soundVolume", sndVol);
			SetVolume();
		}

		if (Button (new Rect(GetLeftOfCentralTexture(backToMenu), 
		                     optionsYOffset + pos.y + resolution.y * 0.45f,
		                     backToMenu.width * mainMenuScaleCoeff,
		                     backToMenu.height * mainMenuScaleCoeff), backToMenu)) 
		{
			if(inaction)
				return;
			toposY = resolution.y * 0.1f;
			SlideMenu();
		}
	}
	
	void SetVolume()
	{
		
		// Maps levels 0..5 to 0..1.
		_sm.SetMusicVolume(musVol / 5f);
		_sm.SetSoundVolume(sndVol / 5f);
	}
	
	/// <summary>
	/// Fade-out callback: a new game goes to the tutorial, otherwise to level selection.
	/// </summary>
	void LoadGame()
	{

		if (isNewGame)
		{
			GameManager.StartTutorial();
		}
		else 
		{

			GameManager.SelectLevel();
		}
	}
	
	//ф-я анимации кнопок
	public static IEnumerator TapZoomIN (MyRect curentRect, float length = 60, CallBack callBack = null) 
	{
		// If another zoom is running this exits at once and the callback never runs, so a
		// follow-up such as SlideMenu is skipped.
		if (hudTouched)
			yield break;

		// Growth is authored for a 960-pixel width: 60 becomes 120 on a 1920-wide screen.
		length *= Screen.width / 960f;
		hudTouched = true;
		curentRect.isZooming = true;

		Rect startRect = curentRect.rect;
		float val = 0f;

		while (val <= 1) 
		{
			// Lerp shrinks the extra size from length to 0 while x and y shift by half of it,
			// keeping the centre fixed; at val 0 with length 60 the rect is 60 larger and 30
			// further left and up.
			curentRect.rect.width = startRect.width + Mathf.Lerp (length, 0, val);
			curentRect.rect.height = startRect.height + Mathf.Lerp (length, 0, val);
			curentRect.rect.x = startRect.x - (curentRect.rect.width - startRect.width) * 0.5f;
			curentRect.rect.y = startRect.y - (curentRect.rect.height - startRect.height) * 0.5f;
			// About a quarter of a second at any frame rate, since val grows by 4 per second.
			val += Time.deltaTime * 4f;
			yield return null;
		}

		// Restores the exact start rect, because the last frame may stop short of val = 1.
		curentRect.rect = startRect;
		hudTouched = false;
		curentRect.isZooming = false;

		if (callBack != null) 
		{
			callBack();
		}
		
		yield break;
	}


	
	public static IEnumerator TapZoomIN(GUITexture texture, float length = 60, CallBack callBack = null) 
	{
		if (hudTouched)
			yield break;

		length *= Screen.width / 960f;
		
		hudTouched = true;

		Rect startRect = texture.pixelInset;
		
		float val = 0f;

		while (val <= 1) 
		{ 
			// Rect is a struct, so the inset is copied, changed and assigned back each frame.
			Rect r = texture.pixelInset;
			r.width = startRect.width + Mathf.Lerp (length, 0, val);
			r.height = startRect.height + Mathf.Lerp (length, 0, val);
			r.x = startRect.x - (r.width - startRect.width) * 0.5f;
			r.y = startRect.y - (r.height - startRect.height) * 0.5f;
			texture.pixelInset = r;

			val += Time.deltaTime * 4f;
			yield return null;
		}
		
		texture.pixelInset = startRect;
		hudTouched = false;
		
		if (callBack != null) 
		{
			callBack();
		}

		yield break;
	}
	
	private void SlideMenu()
	{
		StartCoroutine (AutoSlideMenu ());
	}

	/// <summary>
	/// Eases pos.y from its current value to toposY over about half a second with SmoothStep,
	/// rebuilding rects each frame.
	/// </summary>
	private IEnumerator AutoSlideMenu()
	{
		float val = 0;
		float startp = pos.y;
		inaction = true;

		while (val <= 1) 
		{
			pos.y = Mathf.SmoothStep (startp, toposY, val);
			val += Time.deltaTime * 2;
			CalcRects();
			yield return null;
		}

		inaction = false;
		// Snaps to the target, because the loop exits before val reaches exactly 1.
		pos.y = toposY;
		CalcRects();
	}

	/// <summary>
	/// Draws on every GUI event but returns true only during the MouseDown event inside the rect,
	/// so the caller acts once per press.
	/// </summary>
	public static bool Button(Rect position, Texture content, bool playsound = true)
	{
		GUI.DrawTexture (position, content);
		if (Darkness.instance.isFaded == true && Event.current.type == EventType.MouseDown && position.Contains (Event.current.mousePosition)) 
		{
			if(playsound && SoundManger.instance != null)
			{
				SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
			}
			return true;
		}
		return false;
	}	
	
	public static bool Button(MonoBehaviour behavior, MyRect position, Texture content, CallBack callback = null, bool playsound = true) 
	{
		GUI.DrawTexture (position.rect, content);
		// Also ignores taps while this rect is zooming, then starts a 30-pixel zoom that runs the
		// callback when it ends.
		if (Darkness.instance.isFaded == true && !position.isZooming) 
		{
			if (Event.current.type == EventType.MouseDown && position.rect.Contains (Event.current.mousePosition))
			{
				if(SoundManger.instance != null && playsound)
				{
					SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
				}
				behavior.StartCoroutine (TapZoomIN (position, 30, callback));
				return true;
			}
		}
		return false;
	}
	
	//Нажатие по текстуре
	public static bool Button(MonoBehaviour behavior, Rect touchPos, GUITexture guiTexture, CallBack callback = null )
	{
		// Draws nothing, because the GUITexture renders itself; touchPos is tested separately from
		// the texture's inset.
		if(Darkness.instance.isFaded && Event.current.type == EventType.MouseDown)
		{
			if(touchPos.Contains(Event.current.mousePosition))
			{
				if(SoundManger.instance != null)
				{
					SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
				}

				behavior.StartCoroutine (TapZoomIN (guiTexture, 30, callback));

				return true;
			}

		}
		return false;
	}
	
	public static bool Button(Rect position, string text)
	{
		GUI.Label (position, text);
		if (Darkness.instance.isFaded == true && Event.current.type == EventType.MouseDown && position.Contains (Event.current.mousePosition)) 
		{
			if(SoundManger.instance != null)
			{
				SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
			}
			return true;
		}
		return false;
	}
	
	private float GetLeftOfCentralTexture(Texture texture)
	{
		// Returns a group-relative x; for a 1920-wide screen the group is 806.4 wide, and a
		// 200-pixel texture at 1.6875 (337.5) gets x = 234.45.
		return  (areaRect.width - texture.width * mainMenuScaleCoeff)/2;
	}
	
	private float GetLeftOfMinusButton(Texture texture, Texture centralTexture)
	{
		// Centres the minus button in the gap between the group's left edge and the volume shape.
		return (GetLeftOfCentralTexture(centralTexture) - texture.width * mainMenuScaleCoeff)/2;
	}
	
	private float GetLeftOfPlusButton(Texture texture, Texture centralTexture)
	{
		// Mirrors the minus placement: starts at the shape's right edge and adds the same half-gap
		// offset.
		float left = GetLeftOfCentralTexture(centralTexture) + centralTexture.width * mainMenuScaleCoeff;
		left += (GetLeftOfCentralTexture (centralTexture) - texture.width * mainMenuScaleCoeff)/ 2;
		return left;
	}


}

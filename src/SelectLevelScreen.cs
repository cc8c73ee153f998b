/*
 * Runs the level-select screen. Start reads saved card counts, works out background scaling and
 * icon positions, and sizes the top buttons. OnGUI then draws one of two views, chosen by whether
 * selectedlevel is set: the city map with level icons, or the row of game-mode cards for the
 * chosen level. Update watches Escape and the exit button. Picking a mode saves it in
 * Game.gameMode and fades out to StartLevel, which loads selectedlevel by name. Three seconds
 * after Start, CheckForAchievement posts achievements based on the same saved values.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectLevelScreen : BaseGUI
{
	/// <summary>
	/// Number of equal columns the mode cards are laid out in: four modes plus Endless.
	/// </summary>
	private const int cardsCount = 5;
	public static string selectedLevelName;
	
	private Vector2 resolution;
    private Vector2 percent;

	public LevelIconButton[] levels;
	
	private Darkness darkness;
	
	public Texture[] cardsIcons;
	
	private int quoteNumber;
	
	private LevelIconButton selectedlevel = null;
	
	public Texture clubs;
	public Texture diamonds;
	public Texture spades;
	public Texture hearts;
	public Texture jocker;
	public Texture cardback;
	
	private MyRect clubsRect;
	private MyRect diamondsRect;
	private MyRect spadesRect;
	private MyRect heartsRect;
	private MyRect endlessRect;
	
	private Rect clubsTextRect;
	private Rect diamondsTextRect;
	private Rect spadesTextRect;
	private Rect heartsTextRect;
	private Rect endlessTextRect;
	
	public Texture shopIcon;
	public Texture mapbutIcon;
	
	private Rect cardNumRect;
	public Vector2 shopIconPosition;
	private MyRect mapbutRect;
	
	/// <summary>
	/// The card total used to decide which level icons are open; DrawLevelIcons compares it with
	/// each level's needCards.
	/// </summary>
	int playerHasCards = 0;
	
	public GUITexture exitButton;
	public GUITexture cardsIcon;
	
    private Vector2 shopCoords;
    /// <summary>
    /// Background scale factor set by CalcLevelButtonRects; level icon, badge and shop sizes are
    /// multiplied by it.
    /// </summary>
    private float scaleCoeff;
    /// <summary>
    /// Screen width relative to 480 pixels, used to scale the pixel insets of the top GUITextures.
    /// </summary>
    private float _percent;

    /// <summary>
    /// Latch that blocks new exit-button hits until the tap zoom coroutine calls OnTouched.
    /// </summary>
    private bool backButtonDown = false;
    private bool alldone = false;

	/// <summary>
	/// Holds each mode's saved flag (1 means done) for the selected level; DrawLevelIcons refills
	/// it on every selection.
	/// </summary>
	private Dictionary<GameMode, int> enabledModes = new Dictionary<GameMode, int>(4);
	
	private void Start()
	{
        // This runs first because it sets scaleCoeff and the icon coordinates that DrawLevelIcons
        // reads.
        CalcLevelButtonRects();
		
		// A set resetLevels flag clears every level's saved card count, then clears itself so the
		// reset happens once.
		if ( EncryptedPlayerPrefs.GetInt("resetLevels", 0) > 0 )
		{
			Debug.Log("reset cards");
			foreach ( LevelIconButton level in levels )
			{
				EncryptedPlayerPrefs.SetInt(level.levelName, 0);
			}
			EncryptedPlayerPrefs.SetInt("resetLevels", 0);
		}
		
		foreach ( LevelIconButton level in levels )
		{
			playerHasCards += EncryptedPlayerPrefs.GetInt(level.levelName, 0);
		}
		
		// Unless unlockLevels is saved as something other than 1, the summed total is replaced
		// with a fixed value.
		if ( EncryptedPlayerPrefs.GetInt ("unlockLevels", 1) == 1 )
		{
			playerHasCards = 100500;
		}
		
		EncryptedPlayerPrefs.SetInt("playerHasCards",playerHasCards);

        resolution = new Vector2(Screen.width, Screen.height);
        // Scale relative to 960x640. For example, 480x320 gives 0.5, while any height over 680
        // forces 1, so 1024x768 gives 1.
        percent = new Vector2(resolution.x / 960, resolution.y / 640);
        if (resolution.y > 680)
        {
            percent.x = 1;
            percent.y = 1;
        }

		if ( SoundManger.instance != null ) {
			SoundManger.instance.PlayMusic(SoundManger.instance.menuMusic);
		}
		
		darkness = Darkness.instance;
		
		if ( darkness != null )
			Darkness.instance.FadeIn(null, 0);
		
		selectedlevel = null;
		
		CalcRects();

        useGUILayout = false;

        // Reads back the total just saved, so the label and the unlock checks use the stored
        // value.
        playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");

        // This must be set before CalcTopButtons, which multiplies the insets by it.
        _percent = Screen.width / 480.0f;

        CalcTopButtons();

        CalcBackgroundRect();

		Invoke ("CheckForAchievement", 3f);
	}
	
	private void CalcRects()
	{
		// Screen.width and cardsCount are both ints, so this divides as integers: 962 wide gives a
		// 192 column.
		float columnWidth = Screen.width / cardsCount;
		
		float height = Screen.height * 0.35f;
		// Every card's width uses the clubs texture's aspect ratio at 35% of the screen height.
		// For example, on 640 high a 100x150 texture becomes about 149x224.
		float width = clubs.width * (height / clubs.height);

		float textHeight = Screen.height * 0.11f;
		float textWidth = width;
		
		Rect rect = new Rect((columnWidth - width)/ 2, Screen.height * 0.25f, width, height);
		Rect textrect = new Rect((columnWidth - textWidth) / 2, Screen.height * 0.62f, textWidth, textHeight);
		
		clubsRect = new MyRect();
		clubsRect.rect = rect;
		clubsTextRect = new Rect(textrect);
        
		// Each card moves one column right, so the five cards and their labels sit centred in five
		// equal columns.
		rect.x += columnWidth;
		textrect.x += columnWidth;
		
		diamondsRect = new MyRect();
		diamondsRect.rect = rect;
		diamondsTextRect = new Rect(textrect);
		
		rect.x += columnWidth;
		textrect.x += columnWidth;
		
		spadesRect = new MyRect();
		spadesRect.rect = rect;
		spadesTextRect = new Rect(textrect);
		
		rect.x += columnWidth;
		textrect.x += columnWidth;
		
		heartsRect = new MyRect();
		heartsRect.rect = rect;
		heartsTextRect = new Rect(textrect);
		
		rect.x += columnWidth;
		textrect.x += columnWidth;
		
		endlessRect = new MyRect();
		endlessRect.rect = rect;
		endlessTextRect = new Rect(textrect);
		
		float mapbutHeight = Screen.height * 0.21f;
		float mapbutWidth = mapbutIcon.width * (mapbutHeight / mapbutIcon.height);
		
		// The map button is centred horizontally, 75% of the way down the screen.
		Rect mapRect = new Rect((Screen.width - mapbutWidth) / 2 , Screen.height * 0.75f, mapbutWidth, mapbutHeight);
		mapbutRect = new MyRect();
		mapbutRect.rect = mapRect;
	}

	void AdjustResolution(GUITexture obj)
	{
	    obj.pixelInset = new Rect(obj.pixelInset.x * _percent, obj.pixelInset.y * _percent, obj.pixelInset.width * _percent, obj.pixelInset.height * _percent);
	}

	private void CheckForAchievement()
	{
		// The first achievement needs the total to reach the needCards of the last level in the
		// array.
		if ( levels[levels.Length - 1].needCards <= playerHasCards)
		{
            if (Application.platform == RuntimePlatform.Android)
                AchievementController.UnlockAchievement(AchievementController.cityIsYours);
            else
                CrystalUnityBasic.Instance.PostAchievement("2422187554",true,"Opened all locations in the City",false,"24221875541");
            
            if(EncryptedPlayerPrefs.GetInt("playerLevel") == 15)
            {
                if (Application.platform == RuntimePlatform.Android)
                    AchievementController.UnlockAchievement(AchievementController.godFather);
                else
                    CrystalUnityBasic.Instance.PostAchievement("2422068867",true,"Godfather",false,"24220688671");
            }		
        }
		// Each per-mode check adds the saved flag of every level and fires only when the sum
		// equals the level count, which means every level stores 1 for that mode.
		int completedLevels = 0;
		foreach(LevelIconButton level in levels)
		{
			completedLevels += EncryptedPlayerPrefs.GetInt(level.levelName + GameMode.Attack);
		}
		if(completedLevels == levels.Length)
		{
            if (Application.platform == RuntimePlatform.Android)
			    AchievementController.UnlockAchievement(AchievementController.bomberMan);
            else
                CrystalUnityBasic.Instance.PostAchievement("2422097569",true,"Completed all Attack missions",false,"24220975691");
		}
		completedLevels = 0;
		foreach(LevelIconButton level in levels)
		{
			completedLevels += EncryptedPlayerPrefs.GetInt(level.levelName + GameMode.Robbery);
		}
		if(completedLevels == levels.Length)
		{
            if (Application.platform == RuntimePlatform.Android)
			    AchievementController.UnlockAchievement(AchievementController.rich);
            else
                CrystalUnityBasic.Instance.PostAchievement("2422207296",true,"Completed all Robbery missions",false,"24222072961");
		}
		
		completedLevels = 0;
		foreach(LevelIconButton level in levels)
		{
			completedLevels += EncryptedPlayerPrefs.GetInt(level.levelName + GameMode.Survival);
		}
		if(completedLevels == levels.Length)
		{
            if (Application.platform == RuntimePlatform.Android)
			    AchievementController.UnlockAchievement(AchievementController.killingMachine);
            else
                CrystalUnityBasic.Instance.PostAchievement("2422103653",true,"Get all Survival aces",false,"24221036531");
		}
	}
	
	private void Update()
	{
		Vector2 touchPos = Vector2.zero;
		
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			darkness.FadeOut(new Callback(GameManager.MainMenu), 1.5f);
		}
		
		// Keeps the position of the last touch that began this frame; with no new touch it stays
		// at zero.
		for (int i = 0, cnt = iPhoneInput.touchCount; i < cnt; ++i)
		{
			iPhoneTouch touch = iPhoneInput.GetTouch(i);
			
			if (touch.phase == iPhoneTouchPhase.Began)
			{
				touchPos = touch.position;
			}
		}
		
		// Exit only works once the fade-in has finished.
		if ( darkness.isFaded && CheckButtonTouch(exitButton, touchPos) )
		{
			Darkness.instance.FadeOut(new Callback(GameManager.MainMenu), 0);
		}
	}
	
	/// <summary>
	/// Reports a hit only on the first touch while the latch is clear. It then plays the click and
	/// starts the zoom animation, whose callback clears the latch.
	/// </summary>
	private bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
	{
		if(!backButtonDown)
		{
			backButtonDown = button.HitTest(touchPos);
			if(backButtonDown)
			{
				if ( SoundManger.instance != null )
				{
					SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
				}
				StartCoroutine(MainMenu.TapZoomIN(button, 30, new MainMenu.CallBack(OnTouched)));
				return true;
			}
		}
		return false;
	}
	
	private void OnTouched()
	{
        backButtonDown = false;
	}
	
	private void OnGUI()
	{
        float scalex = Screen.width / 480.0f;
        float scaley = Screen.height / 320.0f;

        // Picks a font by height relative to 320. For example, 320 gives fonts[0], 480 gives 1.5
        // and fonts[1], and 640 gives fonts[2].
        if (scaley == 1)
            GUI.skin.font = fonts[0];
        else if (scaley <= 1.5)
            GUI.skin.font = fonts[1];
        else
            GUI.skin.font = fonts[2];

		GUIStyle style = GUI.skin.GetStyle("Label");
		style.alignment = TextAnchor.UpperLeft;
		
		GUI.Label(new Rect(0.125f * resolution.x, 0.05f * resolution.y, 200, 100), "x " + playerHasCards);
		
		if ( selectedlevel == null )
			DrawLevelIcons();
		else
			ShowSelectMode();
		
		// Darkness is drawn after the mode cards, in the same OnGUI pass.
		if ( selectedlevel != null )
			Darkness.instance.DrawDarkness();
	}
	
	private void DrawLevelIcons()
	{
		int levelCount = levels.Length;
		float x;
		float y;
		
		for ( int i = 0; i < levelCount; ++i )
		{
			LevelIconButton level = levels[i];
			
			x = level.coords.x;
			y = level.coords.y ;
			
			// The icon sits at the scaled background position from CalcLevelButtonRects and is
			// sized by scaleCoeff.
			Rect rect = new Rect(x, y, level.icon.width * scaleCoeff, level.icon.height * scaleCoeff);
			
			bool isOpen = playerHasCards >= levels[i].needCards;
			
			if(MainMenu.Button(rect, isOpen ? levels[i].icon : levels[i].blockedIcon, isOpen))
            {
                if(darkness.isFaded)
                {
                    if(isOpen)
                    {
					    selectedlevel  = level;
                        selectedLevelName = selectedlevel.levelName;
					    enabledModes.Clear();
					    enabledModes.Add(GameMode.Robbery, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Robbery));
					    enabledModes.Add(GameMode.Defend, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Defend));
					    enabledModes.Add(GameMode.Attack, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Attack));
					    enabledModes.Add(GameMode.Survival, EncryptedPlayerPrefs.GetInt(selectedLevelName + GameMode.Survival));
				        
                        // Uses non-short-circuit &, so all four flags are read. Endless opens only
                        // if every one of the four modes is 1.
                        alldone = enabledModes[GameMode.Robbery] == 1 & 
                                  enabledModes[GameMode.Defend] == 1 & 
                                  enabledModes[GameMode.Attack] == 1 & 
                                  enabledModes[GameMode.Survival] == 1;
                        // The card layout is rebuilt from the current screen size on each
                        // selection.
                        CalcRects();

					    Level.curentLevelNumber = selectedlevel.levelNumber;
                    }
                    else
                    {
                        if ( SoundManger.instance != null )
						    SoundManger.instance.PlayFX(SoundManger.instance.wrongClick);

                        StartCoroutine(MainMenu.TapZoomIN(cardsIcon, 20, null));
                        // Returning here skips drawing the remaining icons and the shop button for
                        // this GUI pass.
                        return;
                    }
                }
            }
			
			// The saved card count n picks badge texture n-1, so n must not exceed the length of
			// cardsIcons.
			int n = EncryptedPlayerPrefs.GetInt(levels[i].levelName);
			
			if ( n > 0)
			{
				rect.width = cardsIcons[n - 1].width * scaleCoeff;
				rect.height = cardsIcons[n - 1].height * scaleCoeff;
				rect.x += 5 * percent.x;
				// percent.y cancels out, so the badge moves down by a third of its own height. For
				// example, a 60-high badge moves 20.
				rect.y += rect.height * percent.y / (3 * percent.y);
				GUI.DrawTexture(rect, cardsIcons[n - 1]);
			}
		}
		
		x = shopCoords.x;
		y = shopCoords.y;
		
		Rect shopRect = new Rect(x, y, shopIcon.width * scaleCoeff, shopIcon.height * scaleCoeff);
	
		// The shop button is drawn every pass but only acts after the fade-in.
		if (MainMenu.Button(shopRect, shopIcon, true) && darkness.isFaded ) {
			Darkness.instance.FadeOut( new Callback(GameManager.Shop), 0);
		}
	}
	
	private void ShowSelectMode()
	{
		GUIStyle style = GUI.skin.GetStyle("Label");
		style.alignment = TextAnchor.UpperCenter;

        // A card shows its face texture when the mode's flag is 1 and the card back otherwise. In
        // both cases a press starts that mode.
        bool isClubsAvailable = false;		
		isClubsAvailable = enabledModes[GameMode.Robbery] == 1;
		if( MainMenu.Button( this,  clubsRect,
		                    isClubsAvailable ? clubs : cardback ) && darkness.isFaded) 
		{
			MakeSound();
			Game.gameMode = GameMode.Robbery;			
			Darkness.instance.FadeOut(new Callback(StartLevel), 1.5f);
		}
		
		GUI.Label(clubsTextRect, "Robbery");
        
        bool isDiamondsAvailable = false;
		isDiamondsAvailable = enabledModes[GameMode.Defend] == 1;
		if( MainMenu.Button( this, diamondsRect,
		                    isDiamondsAvailable ? diamonds : cardback ) && darkness.isFaded) 
		{
			MakeSound();
			Game.gameMode = GameMode.Defend;
			Darkness.instance.FadeOut(new Callback(StartLevel), 1.5f);
		}
		
		GUI.Label(diamondsTextRect, "Defend");

        bool isSpadesAvailable = false;
		isSpadesAvailable = enabledModes[GameMode.Attack] == 1;
		if( MainMenu.Button( this,spadesRect,
		                    isSpadesAvailable ? spades : cardback ) && darkness.isFaded) 
		{
			MakeSound();
			Game.gameMode = GameMode.Attack;			
			Darkness.instance.FadeOut(new Callback(StartLevel), 1.5f);
		}
		
		GUI.Label(spadesTextRect, "Attack");

        bool isHeartsAvailable = false;		
		isHeartsAvailable = enabledModes[GameMode.Survival] == 1;
		if( MainMenu.Button( this, heartsRect,
		                    isHeartsAvailable ? hearts : cardback ) && darkness.isFaded) 
		{
			MakeSound();
			Game.gameMode = GameMode.Survival;
			Darkness.instance.FadeOut(new Callback(StartLevel), 1.5f);
		}
		
		GUI.Label(heartsTextRect, "Survival");
		
		// While any mode is unfinished, Endless is drawn gray as a disabled button that only plays
		// the wrong-click sound. GUI.color is set back to white after the label, so that label is
		// gray too.
		if( !alldone )
		{
			GUI.color = Color.gray;
			if( MainMenu.Button( this, endlessRect,
			                    cardback, null, false) && SoundManger.instance != null ) 
			{
				SoundManger.instance.PlayFX(SoundManger.instance.wrongClick);
			}
		}
		else if( MainMenu.Button( this, endlessRect,
		                    jocker) && darkness.isFaded ) 
		{
			MakeSound();
			Game.gameMode = GameMode.Endless;
			Darkness.instance.FadeOut(new Callback(StartLevel), 1.5f);
		}
		GUI.Label(endlessTextRect, "Endless");
		GUI.color = Color.white;
		// The Label style is shared with OnGUI's card counter, so its alignment is set back here.
		style.alignment = TextAnchor.UpperLeft;

		// Clearing selectedlevel on the next OnGUI pass switches back to the level icons.
		if(MainMenu.Button(this, mapbutRect, mapbutIcon, new MainMenu.CallBack(HideCards), true))
		{
			HideCards();
		}
		
	}

	private void HideCards()
	{
		selectedlevel = null;
	}
	
	private void SetToShowSelectMode()
	{
	}
	
	/// <summary>
	/// Stops the menu music before a level is chosen.
	/// </summary>
	private void MakeSound()
	{
		if (SoundManger.instance != null ) {
			SoundManger.instance.StopMusic();
			SoundManger.instance.PlayFX(SoundManger.instance.enemy2Shot);
		}
	}
	
	/// <summary>
	/// Called when the fade-out ends, so selectedlevel must still be set at that point.
	/// </summary>
	private void StartLevel()
	{
		GameManager.StartNewGame( selectedlevel.levelName );
	}
	
	private void CalcLevelButtonRects()
	{
        float w_bg = background.texture.width;
        float h_bg = background.texture.height;
        float k_bg = w_bg / h_bg;

        float k_ss = (float)Screen.width / (float)Screen.height;

        Vector2 bgOrigin = new Vector2();
        Vector2 bgPosition = new Vector2();

        Debug.Log("texture: " + background.texture.height + " screen: " + Screen.height);

		// Scales the background to cover the screen and centres the overflow. For example, a
		// 1024x768 background on 960x640 gives k_ss 1.5, above 1.33, so scaleCoeff is 960/1024 =
		// 0.9375. The scaled height is then 720, giving an origin y of -40.
		if (k_ss < k_bg)
		{
			scaleCoeff = Screen.height / h_bg;

			bgOrigin = new Vector2( -(w_bg * scaleCoeff - Screen.width) / 2, 0 );
			bgPosition = new Vector2(  w_bg * scaleCoeff ,  Screen.height ) ;
		}
		else
		{
			scaleCoeff = Screen.width / w_bg;

			bgOrigin = new Vector2( 0, -(h_bg * scaleCoeff - Screen.height) / 2 );
			bgPosition = new Vector2( Screen.width, w_bg * scaleCoeff  ) ;
		}

        Debug.Log("bgOrigin: " + bgOrigin);

        // Positions are in background-texture pixels, scaled and shifted by the origin, so levels
        // needs at least five entries.
        levels[0].coords = new Vector2(90 * scaleCoeff  + bgOrigin.x, 170 * scaleCoeff  + bgOrigin.y);
        levels[1].coords = new Vector2(330 * scaleCoeff  + bgOrigin.x, 170 * scaleCoeff  + bgOrigin.y);
        levels[2].coords = new Vector2(150 * scaleCoeff  + bgOrigin.x, 360 * scaleCoeff  + bgOrigin.y);
		levels[3].coords = new Vector2(780 * scaleCoeff + bgOrigin.x, 340 * scaleCoeff  + bgOrigin.y);
		levels[4].coords = new Vector2(680 * scaleCoeff  + bgOrigin.x, 200 * scaleCoeff  + bgOrigin.y);
        shopCoords = new Vector2( 330 * scaleCoeff  + bgOrigin.x, 340 * scaleCoeff + bgOrigin.y);
	}
	
    private void CalcTopButtons()
    {
        Debug.Log("scaleCoeff: " + scaleCoeff);
        Debug.Log("_percent: " + _percent);
        // Pins the exit button to the top-right corner and the cards icon to the top-left, each
        // with a 1% margin. The insets are scaled by _percent from their current size, so every
        // call scales them again.
        exitButton.pixelInset = new Rect(Screen.width * 0.99f - exitButton.pixelInset.width * _percent, Screen.height * 0.99f - exitButton.pixelInset.height * _percent, exitButton.pixelInset.width * _percent, exitButton.pixelInset.height * _percent);
        cardsIcon.pixelInset = new Rect(Screen.width * 0.01f, Screen.height * 0.99f - cardsIcon.pixelInset.height * _percent, cardsIcon.pixelInset.width * _percent, cardsIcon.pixelInset.height * _percent);
    }
}

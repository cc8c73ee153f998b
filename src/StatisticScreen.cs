/*
 * Shows the end-of-level results screen, posts this run's kills and endless score to the
 * leaderboards, and animates the experience bar. Start scales every GUI element to the screen,
 * lays out the bar, and picks fonts. In Endless mode it then shows only the score and loot layout
 * and returns. In other modes it fills in the reward texts and starts FillTheBar. FillTheBar keeps
 * `filling` true while it animates and writes level-ups to EncryptedPlayerPrefs; Update ignores
 * the map, retry and next buttons until the fade-in is done and `filling` is false. A touch sets
 * `toched`, and after that the fill loop no longer yields, so it finishes within one frame.
 */
using System.Collections;
using UnityEngine;

class StatisticScreen : BaseGUI
{
    public Texture clubs;
    public Texture diamonds;
    public Texture hearts;
    public Texture spades;
    public GUITexture gameover;
    public GUITexture mapbutton;
    public GUITexture retrybutton;
    public GUITexture nextbutton;
    public GUITexture equal1;
    public GUITexture equal2;
    public GUITexture equal3;
    public GUITexture gcbutton;
    public GUITexture expBar;
    public GUITexture card;
    public GUITexture expramka;
    public GUITexture levelUp;
    public GUITexture bagicon;
    public GUITexture looticon;
    public GUITexture caricon;
    public GUITexture plusicon;
    public GUITexture plus11;
    public GUITexture plus12;
    public AudioSource levelingSound;
    public GUIText txt1;
    public GUIText cost1;
    public GUIText got1;
    public GUIText got2;
    public GUIText total1;
    public GUIText total2;
    public GUIText total;
    public GUIText totaltxt;
    public GUIText gotace;
    public GUIText lvcompleted;
    public GUIText[] texts;
    public GUIText totalExp;
    public GUIText l1;
    public GUIText l2;
    public GUIText loot_got;
    public GUIText money_xp;
	
	public Font font;
	public Font fontsmall;
	public Font kronika;
	public Font bigredfont;
	public Font bigredfont2;
	public Font fontRetina;
	public Font fontRetinaSmall;
		
    private MyRect nextRect;
	private MyRect retrRect;
	private MyRect quitRect;
	private Rect clo;
	private Vector2 resolution;
	private Vector2 percent;
	private Darkness darkness;
	private int quoteNumber = 0;
	
	/// <summary>
	/// Full pixel width of the experience bar, read in Start once CalcExpBarRect has sized it.
	/// SetExpBar shrinks the bar to a fraction of this width, so it must be read before the first
	/// SetExpBar call.
	/// </summary>
	private float healthBarWidth = 0;

	
	/// <summary>
	/// Set when FillTheBar crosses a level threshold; it sends the next button to the Levelling
	/// screen instead of the Shop.
	/// </summary>
	private bool waslevelup = false;
	/// <summary>
	/// True from the start of FillTheBar until DoneFilling or the max-level exit. In Endless mode
	/// FillTheBar never runs, so this stays false and the buttons work as soon as the fade-in ends.
	/// </summary>
	private bool filling = false;
	/// <summary>
	/// Scale factor of screen width over 480, for example 2.0 at a width of 960. It is static
	/// because the static AdjustResolution reads it, so it must be set before any AdjustResolution
	/// call.
	/// </summary>
	private static float _percent;
	
	private static string greeAppId = "GREE_APP_ID";
	
	private void Start()
	{
		// The event manager is cleared before the GCBoard listener is registered, so this screen
		// starts from an empty listener list.
		EventManager.ClearManager();
		if (GameCenterBinding.isGameCenterAvailable() && !GameCenterBinding.isPlayerAuthenticated())
			GameCenterBinding.authenticateLocalPlayer();
		
		EventManager.AddListener("GCBoard", GCBoard);
		
		resolution = new Vector2(Screen.width, Screen.height);
		percent = new Vector2(resolution.x / 960, resolution.y / 640);
		
		// Experience earned in this level, restored from prefs. FillTheBar subtracts it from the
		// stored total to find where the bar starts.
		Game.gotExp = EncryptedPlayerPrefs.GetInt("playerGotExp", 0);
		darkness = Darkness.instance;
		if (darkness != null) Darkness.instance.FadeIn(null, 0f);
		
		waslevelup = false;

		toched = false;
				
		if (SoundManger.instance != null) SoundManger.instance.PlayMusic(SoundManger.instance.menuMusic);

		// Runs on every Start and adds this run's kills to the stored totals each time.
		SendLeaderBoards();
		
		// At a width of 960, _percent is 2.0, which is above 1.4, so the retina fonts are chosen.
		// CalcFonts later reassigns the same texts from the screen height, so its choice is the
		// one that remains.
		_percent = Screen.width / 480f;
		if (_percent > 1.4f)
		{
			lvcompleted.font = fontRetina;
			got1.font = fontRetinaSmall;
			got2.font = fontRetinaSmall;
			cost1.font = fontRetinaSmall;
			l1.font = fontRetinaSmall;
			l2.font = fontRetinaSmall;
			money_xp.font = fontRetinaSmall;
			totaltxt.font = fontRetinaSmall;
			loot_got.font = fontRetinaSmall;
			gotace.font = fontRetinaSmall;
			
			foreach (GUIText text in texts)
			{
				text.font = fontRetinaSmall;
			}
		}
		
		
		// The leaderboard button stays hidden unless the Endless branch below turns it back on.
		gcbutton.gameObject.active = false;
		
		// Each call multiplies the inset in place, so each element must be scaled exactly once.
		// The gameover inset is not scaled here because CalcGameOverBackgroundRect sets it in
		// absolute pixels.
		AdjustResolution(mapbutton);
		AdjustResolution(plus11);
		AdjustResolution(plus12);
		AdjustResolution(retrybutton);
		AdjustResolution(nextbutton);
		AdjustResolution(expramka);
		AdjustResolution(looticon);
		AdjustResolution(gcbutton);
		AdjustResolution(equal1);
		AdjustResolution(equal2);
		AdjustResolution(plusicon);
		AdjustResolution(caricon);
		AdjustResolution(equal3);
		AdjustResolution(bagicon);
		AdjustResolution(levelUp);
		AdjustResolution(expBar);
		AdjustResolution(card);
		
		
		// CalcExpBarRect builds the frame from the retry and next button insets, so it has to run
		// after those buttons were scaled. It also overwrites the scaled expBar and expramka
		// insets.
		CalcBackgroundRect();
		CalcGameOverBackgroundRect();
		CalcExpBarRect();
		CalcFonts();
		
		// A death or any Endless run swaps the normal background for the full-screen game-over
		// image.
		if (Game.playerWasDead || Game.gameMode == GameMode.Endless)
		{
			background.enabled = false;
			gameover.enabled = true;
			if (Game.gameMode == GameMode.Endless) gcbutton.gameObject.active = true;
			lvcompleted.text = "Level Failed!";
		}

		// The suit follows the mission mode. Modes not listed keep the card texture set in the
		// scene.
		if((Game.gainedCard) &&
		   (Game.isMissionComplited))
		{
			switch (Game.gameMode)
			{
			case GameMode.Survival:
				card.texture = hearts;
				break;
			case GameMode.Robbery:
				card.texture = clubs;
				break;
			case GameMode.Attack:
				card.texture = spades;
				break;
			case GameMode.Defend:
				card.texture = diamonds;
				break;
			}
		}
		else
		{
			card.enabled = false;
			gotace.enabled = false;
			// With no card shown, the title moves down 0.14 in viewport units to close the gap.
			lvcompleted.transform.position -= new Vector3(0,0.14f, 0f);
		}
		
		
		if (Game.gameMode == GameMode.Endless)
		{
			// The title is cloned twice: one copy holds the score number and the other holds the
			// "SCORE" caption. Both inherit the title's shifted position before their own offsets
			// are applied.
			lvcompleted.transform.Translate(0,-0.02f, 0f);
			GameObject go = Instantiate(lvcompleted.gameObject) as GameObject;
			go.transform.Translate(0,-0.21f,0f);
			// Score is kills times played seconds, truncated. For example, 12 kills over 45.7 s
			// gives 548.4, which becomes 548. SendLeaderBoards uses the same formula.
			go.guiText.text = ((int)(RewardsController.totalKilledEnemies * Game.playedLevelTime)).ToString();
			if (Screen.height > 600)
			{
				lvcompleted.font = bigredfont;
				// The font and then its material are instantiated, so turning the score red does
				// not recolor the shared font asset used by other texts.
				go.guiText.font = Instantiate(bigredfont2) as Font;
			}
			else
			{
				go.guiText.font = Instantiate(bigredfont) as Font;
			}
			go.guiText.font.material = Instantiate(go.guiText.font.material) as Material;
			go.guiText.font.material.color = Color.red;
			
			GameObject scoreTitle = Instantiate(lvcompleted.gameObject) as GameObject;
			scoreTitle.guiText.text = "SCORE";
			scoreTitle.transform.Translate(0,-0.12f,0f);
			
			// Every non-endless widget is hidden first, and then only the loot, money and total
			// widgets are switched back on. Reordering these would leave the wrong set visible.
			lvcompleted.enabled = false;
			l2.enabled = l1.enabled = false;
			expBar.enabled = false;
			expramka.enabled = false;
			totalExp.enabled = false;
			bagicon.enabled = false;
			caricon.enabled = false;
			plusicon.enabled = false;
			got2.enabled = false;
			got1.enabled = false;
			plus11.enabled = false;
			plus12.enabled = false;
			money_xp.enabled = false;
			txt1.enabled = false;
			total1.enabled = false;
			total2.enabled = false;
			total.enabled = false;
			equal1.enabled = equal3.enabled = equal2.enabled = false;
			total2.enabled = false;
			caricon.enabled = false;
			plusicon.enabled = false;
			looticon.enabled = false;
			loot_got.enabled = false;
			bagicon.enabled = false;
			equal2.enabled = false;
			foreach (GUIText text in texts)
			{
				text.enabled = false;
			}
			equal3.enabled = true;
			total.enabled = true;
			totaltxt.enabled = true;
			looticon.enabled = true;
			equal2.enabled = true;
			total2.enabled = true;
			loot_got.enabled = true;
			loot_got.text = "x " + RewardsController.collectedLoots;

			total2.text = "$ " + GameCalculator.GotMoney();
			total.text = "$" + EncryptedPlayerPrefs.GetInt("playerMoney");
			cost1.enabled = false;
			
			// Returning here skips Calculate and FillTheBar, so in Endless mode the experience bar
			// is neither shown nor animated.
			return;
		}
				
		// The inset width at this point is the full frame width that CalcExpBarRect copied into
		// expBar.
		healthBarWidth = expBar.pixelInset.width;
		
		Calculate();
		StartCoroutine_Auto(FillTheBar());
	}
	
	void OnGUI()
	{	
		// Draws the kills-times-time breakdown under the score, only in Endless mode.
		if (Game.gameMode != GameMode.Endless) return;
		// A 320-pixel-high screen gets the small font, placed a fixed 365 px from the right edge.
		// Other heights get the big red font at a fraction of the width, 0.365 for 768-high
		// screens and 0.345 otherwise.
		if (Screen.height == 320)
		{
			Rect labelRect = new Rect(Screen.width - 365, Screen.height * 0.18f, 400 , 100);
			string text = "#FF0000FF" + RewardsController.totalKilledEnemies + "#FFFFFFFF kills x #FF0000FF" + " " + ((int)Game.playedLevelTime) + "#FFFFFFFF time";
			FancyLabelClass.FancyLabel(labelRect, text, font, font, font, TextAlignment.Center);
		}
		else
		{
			Rect labelRect = new Rect(Screen.width * (Screen.height == 768 ? 0.365f : 0.345f), Screen.height * 0.18f, 600 , 100);
			string text = "#FF0000FF" + RewardsController.totalKilledEnemies + "#FFFFFFFF kills x #FF0000FF" + " " + ((int)Game.playedLevelTime) + "#FFFFFFFF time";
			FancyLabelClass.FancyLabel(labelRect, text, bigredfont, bigredfont, bigredfont, TextAlignment.Center);
		}    
	}
	
	/// <summary>
	/// Adds this run's kills to a per-level counter stored under the level name plus "Kills", then
	/// posts that running total rather than the single run. Level numbers outside 1–5 keep the
	/// level-1 board. In the tutorial the per-level counter is still saved but not posted.
	/// </summary>
	private static void SendLeaderBoards()
	{
		int kills = RewardsController.totalKilledEnemies;
		int killsLevel = EncryptedPlayerPrefs.GetInt(SelectLevelScreen.selectedLevelName + "Kills", 0);
		killsLevel += kills;
		EncryptedPlayerPrefs.SetInt(SelectLevelScreen.selectedLevelName + "Kills", killsLevel);
		
		string boardId = "2462118908";
		string greeId = LeaderboardController.gasTotalKills;
		if (!Game.wastutorial)
		{
			switch (Level.curentLevelNumber)
			{
			case 1:
				boardId = "2462118908";
				greeId = LeaderboardController.gasTotalKills;
				break;
			case 2:
				boardId = "2462372453";
				greeId = LeaderboardController.slumsTotalKills;
				break;
			case 3:
				boardId = "2462465220";
				greeId = LeaderboardController.portTotalKills;
				break;
			case 4:
				boardId = "2462327624";
				greeId = LeaderboardController.mansionTotalKills;
				break;
			case 5:
				boardId = "2462354881";
				greeId = LeaderboardController.bankTotalKills;
				break;
			}		
			
			// Android reports through LeaderboardController with the named ids, and other
			// platforms post the numeric board id through CrystalUnityBasic.
			if (Application.platform == RuntimePlatform.Android)
			{
				LeaderboardController.ReportLeaderboardScore(
				    greeId, 
				    killsLevel);
			}
			else
			{
				CrystalUnityBasic.Instance.PostLeaderboardResult(boardId, killsLevel, false, false);
			}
			
			
		}

		// The global kill total is updated and posted on every call, tutorial included.
		killsLevel = EncryptedPlayerPrefs.GetInt("TotalKills", 0);
		killsLevel += kills;
		EncryptedPlayerPrefs.SetInt("TotalKills", killsLevel);
		
		if (Application.platform == RuntimePlatform.Android)
		{
			LeaderboardController.ReportLeaderboardScore(
			        LeaderboardController.totalKills,
			        killsLevel);
		}
		else
		{
			CrystalUnityBasic.Instance.PostLeaderboardResult("2462407546",  killsLevel, false, false);
		}

		
		
		
		
		// The endless score is posted only for Endless runs outside the tutorial, to the board of
		// the current level.
		int score = (int)(RewardsController.totalKilledEnemies * Game.playedLevelTime);
		
		
		string endlessBoardId = "3364528539";
		string endlessGreeId = LeaderboardController.gasEndlessScore;
		if (!Game.wastutorial && Game.gameMode == GameMode.Endless)
		{
			switch (Level.curentLevelNumber)
			{
			case 1:
				endlessBoardId = "3364528539";
				endlessGreeId = LeaderboardController.gasEndlessScore;
				break;
			case 2:
				endlessBoardId = "3364492935";
				endlessGreeId = LeaderboardController.slumsEndlessScore;
				break;
			case 3:
				endlessBoardId = "3364609299";
				endlessGreeId = LeaderboardController.portEndlessScore;
				break;
			case 4:
				endlessBoardId = "3364610362";
				endlessGreeId = LeaderboardController.mansionEndlessScore;
				break;
			case 5:
				endlessBoardId = "3364575434";
				endlessGreeId = LeaderboardController.bankEndlessScore;
				break;
			}		
			
			if (Application.platform == RuntimePlatform.Android)
			{
				LeaderboardController.ReportLeaderboardScore(
				    endlessGreeId,
				    score);
			}
			else
			{
				CrystalUnityBasic.Instance.PostLeaderboardResult(endlessBoardId, score, false, false);
			}
			
			
		}

	}
	
	
	/// <summary>
	/// Scales position and size by the same factor. For example, an inset of (10, 20, 100, 50) with
	/// _percent 2 becomes (20, 40, 200, 100).
	/// </summary>
	private static void AdjustResolution(GUITexture obj)
	{
		obj.pixelInset = new Rect(obj.pixelInset.x * _percent, obj.pixelInset.y * _percent,
		obj.pixelInset.width * _percent, obj.pixelInset.height * _percent);
	}
	
	/// <summary>
	/// Handler for the "GCBoard" event. Off Android it first tries to authenticate and gives up if
	/// Game Center is unavailable; on Android it gives up unless `greeLoggedIn` is set. It then
	/// opens the endless board of the current level, and shows nothing outside Endless or in the
	/// tutorial.
	/// </summary>
	private void GCBoard()
	{
		if (Application.platform != RuntimePlatform.Android)
		{
			if (GameCenterBinding.isGameCenterAvailable() && !GameCenterBinding.isPlayerAuthenticated())
				GameCenterBinding.authenticateLocalPlayer();
				
			if (!GameCenterBinding.isGameCenterAvailable())
				return;
		}
		else
		{
			if (MainMenu.greeLoggedIn == false)
				return;
		}
		
		// The table is only passed to the dashboard launch on Android.
		System.Collections.Hashtable data = new System.Collections.Hashtable();
		data.Add("app_id", greeAppId);
		
		
		string boardId = "3364528539";
		string greeId = LeaderboardController.gasEndlessScore;
		if (!Game.wastutorial && Game.gameMode == GameMode.Endless)
		{
			switch (Level.curentLevelNumber)
			{
			case 1:
				boardId = "3364528539";
				greeId = LeaderboardController.gasEndlessScore;
				break;
			case 2:
				boardId = "3364492935";
				greeId = LeaderboardController.slumsEndlessScore;
				break;
			case 3:
				boardId = "3364609299";
				greeId = LeaderboardController.portEndlessScore;
				break;
			case 4:
				boardId = "3364610362";
				greeId = LeaderboardController.mansionEndlessScore;
				break;
			case 5:
				boardId = "3364575434";
				greeId = LeaderboardController.bankEndlessScore;
				break;
			}		
			
			if (Application.platform == RuntimePlatform.Android)
			{
				data.Add("leaderboard_id", greeId);
				data.Add ("KeyMode", "3");
				Gree.Dashboard.Launch(data);
			}
			else
			{
				GameCenterBinding.showLeaderboardWithTimeScopeAndLeaderboard(GameCenterLeaderboardTimeScope.AllTime, boardId);
			}
		}
		

	}
	
	/// <summary>
	/// Fills the reward texts for non-endless modes. Mission-specific icons and counts come from
	/// the mode switch, and the failure branch afterwards overrides them so a failed level always
	/// hides the bag, count and plus icon.
	/// </summary>
	private void Calculate()
	{
		txt1.text = string.Empty;
		cost1.text = RewardsController.totalKilledEnemies.ToString();
		got1.text = RewardsController.totalKilledEnemies.ToString();
		total1.text = GameCalculator.GotExp() + "xp";
		got1.enabled = false;
		plus11.enabled = false;
		plus12.enabled = false;
		money_xp.enabled = false;
		loot_got.text = "x  " + RewardsController.collectedLoots;

		if(Game.isMissionComplited)
		{
			txt1.text = "TASK" + "   ";
			plus11.enabled = true;
			got1.enabled = true;
			// Mission bonus is a tenth of the money, rounded, plus 100. For example, 1234 money
			// gives 123 + 100 = 223.
			got1.text = (Mathf.RoundToInt(GameCalculator.GotMoney() / 10f) + 100).ToString();
		}
		
		switch (Game.gameMode)
		{
		case GameMode.Survival:
			bagicon.enabled = false;
			caricon.enabled = false;
			plusicon.enabled = false;
			got2.enabled = false;
			total2.text = "$" + GameCalculator.GotMoney();
			break;
		case GameMode.Robbery:
			bagicon.enabled = true;
			caricon.enabled = false;
			got2.text = "x  " + Game.moneyCollected;
			total2.text = "$" + GameCalculator.GotMoney();
			break;
		case GameMode.Attack:
			bagicon.enabled = false;
			caricon.enabled = true;
			got2.text = "x  " + (RewardsController.isTruckDestroyed?"1":"0");
			total2.text = "$" + GameCalculator.GotMoney();
			break;
		// Defend does not touch caricon, so that icon keeps its state from the scene.
		case GameMode.Defend:
			bagicon.enabled = true;
			got2.text = "x  " + Game.moneyCollected;
			total2.text = "$" + GameCalculator.GotMoney();
			break;
		}
		if(Game.isMissionComplited)
		{
			money_xp.text = Mathf.RoundToInt(GameCalculator.GotMoney() / 10f).ToString();
		}
		else
		{
			lvcompleted.text = "Level Failed!";
			bagicon.enabled = false;
			got2.enabled = false;
			plusicon.enabled = false;
		}
		
		total.text = "$" + EncryptedPlayerPrefs.GetInt("playerMoney");
		

	}
	
	/// <summary>
	/// Starts the bar at the experience held before this level and animates it up to the stored
	/// total, rolling over each level threshold and saving the new level, points and remainder as
	/// it goes.
	/// </summary>
	private IEnumerator FillTheBar()
	{
		filling = true;
		
		int hasBars = EncryptedPlayerPrefs.GetInt("playerExpPoints", 0);
		int level = EncryptedPlayerPrefs.GetInt("playerLevel", 1);
		

		// A player already at the last index of GameCalculator.level has no next threshold, so the
		// bar is skipped entirely.
		if (level == GameCalculator.level.Length)
		{
			totalExp.text = "Maximum";
			filling = false;
			l1.enabled = l2.enabled = false;
			yield break;
		}
		
		l1.text = "L" + level;
		l2.text = "L" + (level + 1);
		if (level == GameCalculator.level.Length - 1) l2.text = "max";
		
			
		totalPlayerExp = EncryptedPlayerPrefs.GetInt("playerExp", 0);
		// The thresholds are indexed by the current level, so `level` must stay below level.Length
		// here; the check above ensures that.
		needExp = GameCalculator.level[level];
		// For example, a stored total of 150 with 60 gained this level gives wasexp 90; with
		// needExp 100 the bar starts at 0.9.
		int wasexp = totalPlayerExp - Game.gotExp;
		
		totalExp.text = wasexp + " / " + needExp;
		float levelCurentPercent = (float)wasexp / (float)needExp;
		SetExpBar(levelCurentPercent);
		
		// The animation waits for the fade-in to finish and then one more second, so the player
		// sees the starting value.
		while (!darkness.isFaded)
			yield return null;
			
		yield return new WaitForSeconds(1f);
		
		levelingSound.Play();
		
		
		int i = wasexp;
		float step = 0.0f;
		
		float speed = 0.25f;
		int sub = 0;
		
		int totalexp = totalPlayerExp;
		
		while (true)
		{
			totalExp.text = i + " / " + needExp;
			
			// SmoothStep clamps step to 0–1, so at a speed of 0.25 an untouched fill takes about
			// four seconds. `sub` holds the thresholds already crossed, so `i` counts within the
			// current level.
			i = (int)Mathf.SmoothStep (wasexp, totalexp, step) - sub;		
			step += Time.deltaTime * speed;
		
			levelCurentPercent = (float)i / (float)needExp;
			SetExpBar(levelCurentPercent);
			
			// Continuing the example, `i` reaches 100, so `sub` becomes 100, the level goes up,
			// and the stored total drops to 50. The next passes then run `i` from 0 to 50, and the
			// loop stops once `i` reaches 150 − 100.
			if (i >= needExp)
			{
				if (SoundManger.instance)
				{
					SoundManger.instance.PlayFX(SoundManger.instance.levelup);
				}
			
				sub += needExp;
				level ++;
				hasBars ++;
				
				waslevelup = true;
				
				levelUp.enabled = true;
				StartCoroutine(Fade.use.Alpha(levelUp, 1f, 0f, 1.5f));
				StartCoroutine_Auto(Mathfx.ScaleFrom(levelUp.transform, new Vector3(0f, 0f, 1f), new Vector3(3f, 1.5f, 1f), 5f));
				
				EncryptedPlayerPrefs.SetInt("playerExpPoints", hasBars);
				EncryptedPlayerPrefs.SetInt("playerLevel", level);	
				
				totalPlayerExp -= needExp;
				EncryptedPlayerPrefs.SetInt("playerExp", totalPlayerExp);
				
				if (level == GameCalculator.level.Length) 
				{
					totalExp.text = "Maximum";
					l1.enabled = l2.enabled = false;
				
					DoneFilling();
					
					break;
				}
				
				l1.text = "L" + level;
				l2.text = "L" + (level + 1);
				if (level == GameCalculator.level.Length - 1) l2.text = "max";
				
				// Resetting `i` only affects the text written below; the next pass recomputes `i`
				// from SmoothStep minus `sub`.
				i = 0;
				needExp = GameCalculator.level[level];
			}
			
			
			totalExp.text = i + " / " + needExp;
			
			// If nothing was gained, wasexp equals totalexp and the first pass ends the loop at
			// once, unless wasexp already meets the threshold.
			if (i >= totalexp - sub)
			{
				DoneFilling();
				break;
			}
			// After a touch the loop stops yielding and runs to its end within the current frame,
			// with `step` advancing by the same deltaTime on each pass.
			if (!toched)
				yield return null;
		}
	}
	
	/// <summary>
	/// Clears the gained experience in memory and in prefs, so a later Start reads 0 and the bar
	/// starts from the full total.
	/// </summary>
	private void DoneFilling()
	{
		levelingSound.Stop();
		
		Game.gotExp = 0;
		EncryptedPlayerPrefs.SetInt("playerGotExp", Game.gotExp);
		filling = false;
	}
	
	public void SetExpBar(float perc)
	{
		// Clamping keeps the bar inside its frame. For example, 0.9 of a 300 px width gives 270
		// px, and any value above 1 draws the full 300.
		perc = Mathf.Clamp01(perc);
		
		// Set our gui`s pixel width to percentage of healthBarWidth`s pixel width
		expBar.pixelInset = new Rect(expBar.pixelInset.x, expBar.pixelInset.y, healthBarWidth * perc, expBar.pixelInset.height);
	}
	
	/// <summary>
	/// Set by any touch that begins and never cleared after Start; once set, it makes FillTheBar
	/// complete without waiting between frames.
	/// </summary>
	private bool toched = false;
	
	private int totalPlayerExp;
	private int needExp;
	
	void Update()
	{
		// Escape leaves for level select with a 1.5 s fade, even while the bar is still filling.
		if (Input.GetKeyDown(KeyCode.Escape))
        {
        	darkness.FadeOut(GameManager.SelectLevel, 1.5f);
        }
		
		
		Vector2 touchPos = Vector2.zero;
		int touchCount = iPhoneInput.touchCount;
		// When several touches begin in one frame, the last one's position is used.
		for (int i = 0; i < touchCount; i ++) 
		{   
			iPhoneTouch touch = iPhoneInput.GetTouch(i);
			if(touch.phase == iPhoneTouchPhase.Began)
			{
				toched = true;
				touchPos = touch.position;
			}
		}
		
		// Buttons respond only after the fade-in and the fill animation have both finished.
		if (darkness.isFaded && !filling)
		{
			if (CheckButtonTouch(mapbutton, touchPos)) darkness.FadeOut(GameManager.SelectLevel, 0f);
			if (CheckButtonTouch(retrybutton, touchPos)) darkness.FadeOut(GameManager.ReplayScene, 0f);
			if (CheckButtonTouch(nextbutton, touchPos)) darkness.FadeOut(waslevelup ? new Callback(GameManager.Levelling) : new Callback(GameManager.Shop), 0f);
		}

	}
	
	/// <summary>
	/// Stays true from a button hit until the tap-zoom animation's callback clears it, so later
	/// checks in the same frame and any taps during the animation are ignored.
	/// </summary>
	private bool backButtonDown = false;
	
	private bool CheckButtonTouch(GUITexture button, Vector3 touchPos)
	{
		if (!backButtonDown)
		{
			backButtonDown = button.HitTest(touchPos);
			if (backButtonDown) 
			{
				if (SoundManger.instance != null) SoundManger.instance.PlayFX(SoundManger.instance.menuClick);
				StartCoroutine_Auto(MainMenu.TapZoomIN(button, 30f, () => { backButtonDown = false; }));
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Scales the game-over image to cover the whole screen and centers the overflow. For example,
	/// a 1024×768 texture on a 960×640 screen scales by 0.9375 to 960×720, and deltaY of 40 gives
	/// the rect (0, −40, 960, 720).
	/// </summary>
	private void CalcGameOverBackgroundRect()
	{
		
		float aspectRatio = (float)gameover.texture.width / (float)gameover.texture.height;
		float screenRatio = (float)Screen.width / (float)Screen.height;

		Rect rect = new Rect(0, 0, 0, 0);
		if (screenRatio < aspectRatio)
		{
			float scale = Screen.height / ((float)gameover.texture.height);
			float deltaX = (scale * gameover.texture.width - Screen.width) /2; 
			rect = new Rect(-deltaX, 0, scale * gameover.texture.width, Screen.height);
		}
		else
		{
			float scale = Screen.width / (float)gameover.texture.width;
			float deltaY = (scale * gameover.texture.height - Screen.height) / 2;
			rect = new Rect(0, -deltaY, Screen.width, scale * gameover.texture.height);
		}
		gameover.pixelInset = rect;

	}
	
	/// <summary>
	/// Sizes the experience frame to span from the retry button's left edge to the next button's
	/// right edge, at 58% of the screen height and 7.2% tall. Button edges are in pixels, computed
	/// as viewport x times screen width plus the inset.
	/// </summary>
	private void CalcExpBarRect()
	{
		expramka.transform.position = new Vector3(0,0, 4f);
		float width = (nextbutton.transform.position.x*Screen.width + nextbutton.pixelInset.x +
				nextbutton.pixelInset.width) - 
				(retrybutton.transform.position.x*Screen.width + retrybutton.pixelInset.x);
		float height = Screen.height * 0.072f;
		expramka.pixelInset = new Rect(retrybutton.transform.position.x*Screen.width + retrybutton.pixelInset.x,
		Screen.height*0.58f, width, height);
		 
		expBar.transform.localPosition = new Vector3(0,0,1f);
		 
		expBar.pixelInset = expramka.pixelInset;
		
		// With the transform at the origin, pixelOffset acts as an absolute pixel position. The
		// counter is centered in the frame, and the level labels sit above its left and right
		// ends.
		totalExp.transform.position = new Vector3(0,0, 4f);
		totalExp.pixelOffset = new Vector2(expramka.pixelInset.x + expramka.pixelInset.width * 0.5f, expramka.pixelInset.y + expramka.pixelInset.height*0.5f);

		l1.transform.position = new Vector3(0,0, 4f);
		l1.pixelOffset = new Vector2(expramka.pixelInset.x, expramka.pixelInset.y + expramka.pixelInset.height);

		l2.transform.position = new Vector3(0,0, 4f);
		l2.pixelOffset = new Vector2(expramka.pixelInset.x + expramka.pixelInset.width, expramka.pixelInset.y + expramka.pixelInset.height);

	}
	
	/// <summary>
	/// Picks fonts by screen height over 320. Height 320 gives 1, which selects the base pair; 480
	/// gives 1.5, which selects retina-small with base; 640 gives 2, which selects retina with
	/// retina-small.
	/// </summary>
	private void CalcFonts()
	{
		float ratio = Screen.height / 320.0f;
		
		if (ratio == 1)
		{
			ApplyFonts(font, fontsmall);
		}
		else if (ratio <= 1.5)
		{
			ApplyFonts(fontRetinaSmall, font);
		}
		else
		{
			ApplyFonts(fontRetina, fontRetinaSmall);
		}
		
		got1.material.color = Color.red;
		got2.material.color = Color.red;
		cost1.material.color = Color.red;
		loot_got.material.color = Color.red;
		totaltxt.material.color = Color.gray;
		gotace.material.color = Color.gray;
	}
	
	/// <summary>
	/// The first font goes to the level title, and the second to every detail text, including the
	/// whole `texts` array.
	/// </summary>
	private void ApplyFonts(Font font1, Font font2)
	{
		lvcompleted.font = font1;
		got1.font = font2;
		got2.font = font2;
		cost1.font = font2;
		l1.font = font2;
		l2.font = font2;
		money_xp.font = font2;
		totaltxt.font = font2;
		loot_got.font = font2;
		gotace.font = font2;
		
		foreach (GUIText text in texts)
		{
			text.font = font2;
		}

	}
}

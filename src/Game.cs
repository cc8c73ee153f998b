/*
 * Runs one level. Awake resets the static per-level flags, reads the saved player level and may
 * swap the scene's Player object for a suit prefab. Start records the start time, pre-allocates
 * pooled objects and resets the HUD. It also initialises the base and removes the truck or boxes
 * that the mode does not use. Setting playerIsDead, baseIsEmpty or levelIsDone to true ends the
 * level: each one records the played time, raises GameOver and FreezGame, zooms the camera and
 * blocks pausing. Each then schedules StopMusic at 2s and ShowStatistic at 3s. ShowStatistic saves
 * rewards through CalcStatistics and fades to the Statistics scene, and the static fields carry
 * the results there.
 */
using UnityEngine;
using System.Collections;

public partial class Game : MonoBehaviour {

	public bool play;
	[HideInInspector]public bool pause;
	[HideInInspector]public Base gameBase;
	public Transform soundManager;
	public bool hideCursor;
	public static bool isMissionComplited = false;
	public static bool gainedCard = false;
	/// <summary>
	/// The backing field playerWasDead is static, so it survives scene loads until Awake clears it,
	/// and CalcStatistics reads it to refuse mission success.
	/// </summary>
	public bool playerIsDead {
		get{
			return playerWasDead;
		}
		set{
			playerWasDead = value;
			if(value)
			{
				string paramKey = "mapMode";
				// The mode enum is appended by name, so level 3 in Survival gives "Location_3
				// Survival".
				string paramVal = "Location_" + Level.curentLevelNumber + " " + gameMode;
				LogFlurryEventWithParam("deathLevel", paramKey, paramVal) ;
                // Seconds since Start stored startLeveTime: starting at 10 and dying at 95 gives
                // 85.
                playedLevelTime = Time.time - startLeveTime;
				EventManager.Invoke("GameOver");
				EventManager.Invoke ("FreezGame",true);
				// The camera follows the player's shadow object instead of the player.
				CameraControll.camControll.target = PlayerController.instance.shadow;
				CameraControll.camControll.Zooming();
                allowPause = false;
				// Music stops one second before the statistics are computed and the fade begins.
				Invoke("StopMusic",2f);
				Invoke ("ShowStatistic",3f);
			}
		}
	}
	
	public bool baseIsEmpty {
		get{
			return _baseIsEmpty;
		}
		set{	
			_baseIsEmpty = value;
			if(value)
			{	
				Debug.Log("base is empty");
				// Unlike the other two end states, this one logs no analytics event, and it makes
				// the player immortal so no death follows the loss.
				PlayerController.isImmortal = true;
                playedLevelTime = Time.time - startLeveTime;
                EventManager.Invoke("GameOver");
				EventManager.Invoke ("FreezGame",true);
				CameraControll.camControll.target = PlayerController.instance.shadow;
				CameraControll.camControll.Zooming();
                allowPause = false;
				Invoke("StopMusic",2f);
				Invoke ("ShowStatistic",3f);
			}
		}
	}
	
	public bool levelIsDone {
		get{
			return _levelIsDone;
		}
		set{	
			_levelIsDone = value;
			if(value)
			{
				string paramKey = "mapMode";
				string paramVal = "Location_" + Level.curentLevelNumber + " " + gameMode;
				LogFlurryEventWithParam("completeLevel", paramKey, paramVal) ;
				PlayerController.isImmortal = true;
				Voices.PlayRandom(Voices.instance.levelComplete);
				// This value is provisional, because CalcStatistics recomputes isMissionComplited
				// from Level.missions outside Endless mode.
				isMissionComplited = true;
                playedLevelTime = Time.time - startLeveTime;
				EventManager.Invoke("GameOver");
				EventManager.Invoke ("FreezGame",true);
				CameraControll.camControll.Zooming();
                allowPause = false;
				Invoke("StopMusic",2f);
				Invoke ("ShowStatistic",3f);
			}
		}
	}
	
	void StopMusic()
	{
		if(sm)
			sm.StopMusic();
	}
	
	void Awake () {
            instance = this;
			wastutorial = false;
            allowPause = true;
			// Setting false goes through the setter, which only stores the value and triggers
			// nothing.
			levelIsDone = false;
			playerWasDead = false;
			gainedCard = false;
			isMissionComplited = false;
		    justExitedFromPause = false;
             c4planted = false;
            playerLevel = EncryptedPlayerPrefs.GetInt ("playerLevel");
            isMissionComplited = false;
          	c4planted = false;
		    Level.InitCheckers ();
		    Screen.sleepTimeout = 0;
		
            
		    Debug.Log("load player");
			string suitname = EncryptedPlayerPrefs.GetString("Suit");
			// The scene must contain an object named Player. The replacement keeps its position
			// and rotation and is renamed Player, so lookups by that name still resolve.
			if(suitname.Contains("Holy"))
			{
				GameObject thePlayer = GameObject.Find("Player");
				Vector3 ps = thePlayer.transform.position;
				Quaternion ro = thePlayer.transform.rotation;
				Destroy(thePlayer);
				
				thePlayer =	Instantiate(Resources.Load("Player/Player_Holy", typeof(GameObject))) as GameObject;;
				thePlayer.name = "Player";
				thePlayer.transform.position =  ps;
				thePlayer.transform.rotation = ro;

			}
	}
	
	// Use this for initialization
	void Start () {
        startLeveTime = Time.time;
	 
		Screen.showCursor = !hideCursor;
        StartCoroutine(AllocateObjects());
	
		HUDController.instance.SetScore(0);
		HUDController.instance.SetHealth (1f);
		
		Invoke ("StartMusic",1f);
		sm = SoundManger.instance;
		gameBase = Base.instance;
		// Only InitGame depends on play; the mode checks below run either way.
		if(play)
			InitGame();	
			
			// Survival, Attack and Endless drop the Truck object, while only Survival and Endless
			// also drop Boxes.
			if(gameMode == GameMode.Survival || gameMode == GameMode.Attack || gameMode == GameMode.Endless)
			{
				GameObject un_truck = GameObject.Find("Truck");
				Destroy(un_truck);
			}
			
			if(gameMode == GameMode.Survival || gameMode == GameMode.Endless)
			{
				GameObject un_boxes = GameObject.Find("Boxes");
				Destroy(un_boxes);
			}
			
       
	}

	
	
	void InitGame()
	{
		Base.instance.Init();
		
		Resources.UnloadUnusedAssets();
		 
	}
	
	void StartMusic()
	{
		sm.PlayMusic(sm.music);
	}
	
	/// <summary>
	/// Creates one pooled instance per prefab off to the side at z -4 and disables its first
	/// MonoBehaviour (GetComponent returns one) so its logic stays idle. After a frame it hands
	/// each instance back through DestroyPooled. Half a second later it fades the darkness overlay
	/// in and disables it.
	/// </summary>
	private IEnumerator AllocateObjects () {
	
	allocatedObjects = new GameObject[preallocatingObjects.Length];
	
    for(int i = 0; i < preallocatingObjects.Length; i++)
    {
        allocatedObjects[i] = ObjectPoolManager.CreatePooled(preallocatingObjects[i], new Vector3(0, 0, -4), Quaternion.identity);
        MonoBehaviour monobeh = allocatedObjects[i].GetComponent<MonoBehaviour>();
        if (monobeh != null) monobeh.enabled = false;
    }
    yield return new WaitForEndOfFrame();
    for (int i = 0; i < allocatedObjects.Length; i++)
    {
        ObjectPoolManager.DestroyPooled(allocatedObjects[i]);
    }
    yield return new WaitForSeconds(0.5f);
    Darkness.instance.FadeIn(new Callback(Darkness.instance.Disable));
	}
	
	/// <summary>
	/// Re-enables the components AllocateObjects disabled. It relies on allocatedObjects having
	/// been filled by that coroutine.
	/// </summary>
	void DeallocateObjects () {
	
    for (int i = 0; i < allocatedObjects.Length; i++)
    {
        ObjectPoolManager.DestroyPooled(allocatedObjects[i]);
        MonoBehaviour monobeh = allocatedObjects[i].GetComponent<MonoBehaviour>();
        if (monobeh != null) monobeh.enabled = true;
    }

}
	
		
	public void SetCombo(int value)
	{
		combo = value;
		
				
	}
	
	public void AddScores(int value)
	{
		
		// The bag count multiplies points: value 10 with 3 bags adds 30, and with 0 bags adds the
		// plain 10.
		scores += Base.instance.totalBags==0? value:value * Base.instance.totalBags;
		HUDController.instance.SetScore(scores);
		EventManager.Invoke("ScoreUpdate",scores);
	}
	
	public void PauseGame()
	{
		
		// Time is restored first, so unpausing and even a refused toggle both leave time running.
		Time.timeScale = 1;
        if (!allowPause) return;
		// Pause is ignored while the darkness overlay exists but has not finished fading.
		if(Darkness.instance && !Darkness.instance.isFaded)
		 return;
					
		pause = !pause;
		
		if(pause)
			System.GC.Collect();
		
		// This stays true right after an unpause and false while paused.
		justExitedFromPause = !pause;
		
			
		SoundManger.instance.PauseMusic(pause);
			
		if(PlayerController.instance.crossfire)
		{
			PlayerController.instance.crossfire.gameObject.active = !pause;
		}
		
		EventManager.Invoke ("Pause",pause);
		// Time stops 0.02s later through Invoke, which runs on scaled time, so handlers of the
		// Pause event still get running frames.
		if(pause)
			Invoke("SetTimScale",0.02f);
		
	}
	
	void SetTimScale()
	{
		Time.timeScale = 0;
	}
	
	void GameOver()
	{
		Darkness.instance.FadeOut(new Callback(LoadGameOverScreen));
		
	}
	
	public int combo = 1;
	
	public static bool wastutorial = false;
	public static bool gameFreezed;
    public static bool c4planted;
    public static int playerLevel;
    public static int gotMoney;
    public static int gotExp;
    public static int moneyCollected;
    public static int totalMoney;
	public static GameMode gameMode;
    public static float startLeveTime;
    public static float playedLevelTime;
	private bool _levelIsDone = false;
	private bool _baseIsEmpty = false;
    public static bool playerWasDead = false;
    public static bool allowPause;
	 public static bool justExitedFromPause;
	
	int scores;
	
	SoundManger sm;
	
	public GameObject enemyShadowPrefab;
	public GameObject justObjectPrefab;
	public GameObject[] preallocatingObjects;
    private GameObject[] allocatedObjects;
				
	public static Game instance;
	
	/// <summary>
	/// Endless mode only converts loot into money and returns early. Other modes decide mission
	/// success, add money and experience, then grant at most one card per level and mode.
	/// </summary>
	static void CalcStatistics()
	{
		EncryptedPlayerPrefs.SetInt("TheGameWasInited",1);
		SoundManger.instance.PauseMusic(true);
		 int totalLevelCards = EncryptedPlayerPrefs.GetInt(SelectLevelScreen.selectedLevelName,0);
		
		if(gameMode == GameMode.Endless)
		{
			 // For example, 4 collected loots give 4 * 50 = 200 added to playerMoney, which is
			 // then read back into totalMoney.
			 int baggs = RewardsController.collectedLoots;
			 gotMoney = GameCalculator.moneyForLoot * baggs;
			 totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
			EncryptedPlayerPrefs.SetInt("playerMoney",totalMoney+gotMoney);
			totalMoney = EncryptedPlayerPrefs.GetInt("playerMoney");
			return;
		}
		// curentLevelNumber counts from 1, hence the index minus one. A death overrides success,
		// and the tutorial always succeeds without a card.
		isMissionComplited = Level.missions [Level.curentLevelNumber-1].Invoke(gameMode);
		if(playerWasDead)
			 isMissionComplited = false;
		if(wastutorial)
		{
			isMissionComplited = true;
			gainedCard = false;
		}
		else if(isMissionComplited)
		{
			gainedCard = 0 == EncryptedPlayerPrefs.GetInt(SelectLevelScreen.selectedLevelName+gameMode);
		}
		
		 moneyCollected = Base.bagsInTruck ;
		
		 gotMoney = GameCalculator.GotMoney();
		 totalMoney = EncryptedPlayerPrefs.GetInt ("playerMoney");
		EncryptedPlayerPrefs.SetInt("playerMoney",gotMoney+totalMoney);
		totalMoney = EncryptedPlayerPrefs.GetInt ("playerMoney");
		
		 gotExp = GameCalculator.GotExp();
		
		
			// playerGotExp holds only this round's experience, while playerExp accumulates.
			EncryptedPlayerPrefs.SetInt("playerGotExp",gotExp);
		
		 int playerExp = EncryptedPlayerPrefs.GetInt("playerExp");
		
			EncryptedPlayerPrefs.SetInt("playerExp",playerExp+gotExp);
		
		//save complite level of card
		
		if(gainedCard)
		{
			totalLevelCards++;
			// A level holds at most 4 cards: with 4 already saved, the increment gives 5 and the
			// clamp returns 4. The global playerHasCards count still rises.
			totalLevelCards = Mathf.Clamp(totalLevelCards,0,4);
			
			EncryptedPlayerPrefs.SetInt(SelectLevelScreen.selectedLevelName,totalLevelCards);
			int kolvoCard = EncryptedPlayerPrefs.GetInt("playerHasCards");
			
			EncryptedPlayerPrefs.SetInt("playerHasCards",++kolvoCard);
			// kolvoCard was pre-incremented, so these checks compare the new total. The flag keys
			// make each milestone event log once.
			if(kolvoCard == 2)
			{
				if(EncryptedPlayerPrefs.GetInt("uniqueProgressionAce2",0) == 0)
					LogFlurryEvent("uniqueProgressionAce2");
				 EncryptedPlayerPrefs.SetInt("uniqueProgressionAce2",1);
			}
			if(kolvoCard == 5)
			{
				if(EncryptedPlayerPrefs.GetInt("uniqueProgressionAce5",0) == 0)
					LogFlurryEvent("uniqueProgressionAce5");
				 EncryptedPlayerPrefs.SetInt("uniqueProgressionAce5",1);
			}
			if(kolvoCard == 10)
			{
				if(EncryptedPlayerPrefs.GetInt("uniqueProgressionAce10",0) == 0)
					LogFlurryEvent("uniqueProgressionAce10");
				 EncryptedPlayerPrefs.SetInt("uniqueProgressionAce10",1);
			}
			if(kolvoCard == 15)
			{
				if(EncryptedPlayerPrefs.GetInt("uniqueProgressionAce15",0) == 0)
					LogFlurryEvent("uniqueProgressionAce15");
				 EncryptedPlayerPrefs.SetInt("uniqueProgressionAce15",1);
			}
			EncryptedPlayerPrefs.SetInt(SelectLevelScreen.selectedLevelName+gameMode, 1);
		}
	}
	
	void ShowStatistic()
	{		
		CalcStatistics();
		
		Darkness.instance.FadeOut(new Callback(LoadStatisticsScreen),1);
	}
	
	static void LoadGameOverScreen()
	{
		Darkness.instance.enabled = true;
		SoundManger.instance.PauseMusic(true);
		Application.LoadLevel("GameOver");
	}
	
	static void LoadStatisticsScreen()
	{
	
		Darkness.instance.enabled = true;
		Application.LoadLevel("Statistics");
	}
}

/*
 * Plays the opening scene of the robbery tutorial, then hands control to the joystick hint
 * tutorial. Awake sets Robbery mode and hides the enemies. Start records progress, hides the HUD,
 * starts a pulse on the doorway, runs the Tutorial coroutine and sizes the text field. The
 * coroutine freezes the game, plays the truck animation, types two messages that wait for a touch,
 * then restores the HUD and calls moveTutor.ShowTutor. "BagStolen" and "BagReturned" switch the
 * pulse between the car and the doorway. They also unlock the enemies, show message3, and record
 * completion as Base.bagsInTruck grows. OnGUI draws the typed message beside the truck's screen
 * position.
 */
using UnityEngine;
using System.Collections;

public class Tutorial3 : MonoBehaviour
{	
	public bool ignoreTutorial; //for debug only
	
	public Transform[] enemies;
	
	
	//some inportant objects
	public PlayerController player;
	public PlayerWeaponController weapon;
	public ExtraWeaponsController playerWeapon;
	
	public Animation carAnimation;
	public float carspeed;
	public float kinospeed;
	public float pauseBeforeCar;
	public float pauseAfterCar;
	public GameObject kinoramka1;
	public GameObject kinoramka2;
	public GameObject[] joysticks;
	//the GUItext with some comments
	public GameObject grabloottext;
	public GameObject bequicktext;
	
	
	//instead of touch, screen and other
	//expecting some messages from player
	//they're true when player touched the screen	
	private bool isTouched;
	
	//when these vars are false, go to next tutorial step
	//else - tutor will wait for player's action - fo excample kill all enemies
	//or steal all bags
	private bool isStep1;
	private bool isStep2;
	
	//for calculating how much bags has been stolen
	private int bagsStolen;
	
	public float impulseSpeed;
	public Renderer carRenderer;
	public Renderer doorwayRend;
	private Material carMaterial;
	private Material doorwayMaterial;
	/// <summary>
	/// Static and shared by both pulses; ImpulseTheMaterial keeps looping while it is true.
	/// </summary>
	public static bool doimpulse;
	public Tutorial moveTutor;
	private float _percent;
	public static bool stopdoimpulse;
	public Font normalFont;
	public Font middleFont;
	public Font bigFont;
	public Font normalFont2;
	public Font middleFont2;
	public Font bigFont2;
	public GUITexture textfield;
	public Rect textrect;
	public Vector2 textOffset;
	public float textSpeed;
	public Camera cam;
	public Transform truck;
	/// <summary>
	/// Static text read by OnGUI; TextQueue grows it one character at a time.
	/// </summary>
	private static string _message;
	/// <summary>
	/// While true, OnGUI hides "tap to continue...".
	/// </summary>
	private bool isPrinting;
	public string message1 = "Grab as much loot as you can from the bank \n";
	public string message2 = "I'll wait here - but be quick the Cops will be on our tail soon";
	public string message3 = "Quick! We have time for 1 more, grab it now!";
	
	void Awake()
	{
		//register events
		EventManager.AddListener("BagReturned", DecBagAmount);
		EventManager.AddListener("BagStolen", IncBagAmount);
		EventManager.AddListener("ShowMessage", OnEvent);
		carMaterial = carRenderer.material;
		doorwayMaterial = doorwayRend.material;
		// Set here so that code reading Game.gameMode during play sees Robbery mode.
		Game.gameMode = GameMode.Robbery;
		// Enemies stay inactive until the first bag reaches the truck, as handled in DecBagAmount.
		ActivateEnemies(false);
	}
	
	void Start()
	{
		if(ignoreTutorial)
		{
			StartGame();
			return;
		}
		// The event is logged only on the first run, while the flag is written every time.
		if(EncryptedPlayerPrefs.GetInt("uniqueProgressionStartTutorial", 0) == 0) {
			LogFlurryEvent("uniqueProgressionStartTutorial");
		}
		EncryptedPlayerPrefs.SetInt("uniqueProgressionStartTutorial", 1);
		Game.wastutorial = true;
		// Scale factor against a 480-pixel-wide layout.
		_percent = Screen.width / 480f;
		stopdoimpulse = false;
		HideGUI(true);
		ArrowCursor.instance.ShowArrow(false);
		Debug.Log("start main tutorial");
		StartCoroutine(Tutorial());
		ImpulseDoorWay();
		useGUILayout = false;
		float textheight = textfield.pixelInset.height * _percent;
		float textsize = 0.04f * Screen.height;
		// Keeps the field's top edge at or below 89% of the screen height. Example: at 640 pixels
		// high the limit is 569.6 and textsize is 25.6, so any excess is cut from textheight.
		if(textsize + Screen.height * 
			textfield.transform.position.y + 
			textfield.pixelInset.y * _percent + 
			textheight > 0.89f * Screen.height)
		{
			textheight = 
				0.89f * Screen.height - 
					(textsize + Screen.height * 
					textfield.transform.position.y + 
					textfield.pixelInset.y *_percent);
		}
		// Scales the inset once here; OnGUI reads this height each frame.
		textfield.pixelInset = new Rect(
			textfield.pixelInset.x * _percent,
			textfield.pixelInset.y * _percent,
			textfield.pixelInset.width * _percent,
			textheight);
		// The x offset is not scaled; OnGUI uses it as it stands.
		textOffset.y *= _percent;
	}
	
	IEnumerator Tutorial()
	{
		isPrinting = true;
		EventManager.Invoke("FreezGame", true);
		HidePlayer(true);
		ShowKino(true);
		Game.allowPause = false;
		yield return new WaitForSeconds(pauseBeforeCar);
		//start car animation
			AnimationState caranim = carAnimation["TruckEnter"];
			// Starting at the last frame with a negative speed plays TruckEnter backwards.
			caranim.time = caranim.length;
			caranim.speed = -carspeed;
			carAnimation.Play("TruckEnter");
		yield return new WaitForSeconds(caranim.length * 10 * carspeed + pauseAfterCar);

		HidePlayer(false);
		yield return new WaitForSeconds(pauseAfterCar);
		//show text1
		textfield.enabled = true;
		// TextQueue sets isPrinting true at once and false after the text and three more pauses,
		// so the loop below waits for the whole message.
		StartCoroutine(TextQueue(message1));
		while(isPrinting)
		{
			yield return null;
		}
		// Clears any touch from the typing phase, so only a new tap continues.
		isTouched = false;
		while( ! isTouched) //wait untill player touched
		{
			yield return null;
		}
		
		//show text2	
		StartCoroutine(TextQueue(message2));
		while(isPrinting)
		{
			yield return null;
		}
		isTouched = false;
		while( ! isTouched) //wait untill player touched
		{
			yield return null;
		}
		_message = string.Empty;
		// Keeps "tap to continue..." hidden once the text is cleared.
		isPrinting = true;
		textfield.enabled = false;
		ShowKino(false);
		yield return new WaitForSeconds(kinospeed);
		HideGUI(false);
		ArrowCursor.instance.ShowArrow(true);
		EventManager.Invoke("FreezGame", false);
		// Tutorial.ShowTutor enables the joystick hints; their CloseTutor raises "GameStarted".
		moveTutor.ShowTutor();
		Game.allowPause = true;
	}
	
	void HidePlayer(bool hide)
	{
		PlayerController.instance.shadow.gameObject.active = ! hide;
		PlayerController.instance.render.gameObject.active = ! hide;
		PlayerWeaponController.instance.weaponPoint.SetActiveRecursively(! hide);
	}
	
	void HideGUI(bool ishide)
	{
		HideJoysticks(ishide);
		// The extra weapon and timer stay hidden whatever ishide is.
		HUDController.instance.pause.enabled = ! ishide;
		HUDController.instance.HideHealth(ishide);
		HUDController.instance.HideBags(ishide);
		HUDController.instance.HidePrimary(ishide);
		HUDController.instance.HideExtra(true);
		HUDController.instance.HideTimer(true);
	}
	
	void ImpulseDoorWay()
	{
		doimpulse = true;
		Color from = Color.black;
		Color to = Color.grey;
 		StartCoroutine(ImpulseTheMaterial(from, to, doorwayMaterial));	
	}
	
	void ImpulseCar()
	{
		doimpulse = true;
		Color from = new Color(0.5f, 0.5f, 0.5f, 1.0f);
		Color to = new Color(0.85f, 0.85f, 0.85f, 1.0f);
		StartCoroutine(ImpulseTheMaterial(from, to, carMaterial));	
	}
	
	IEnumerator ImpulseTheMaterial(Color from, Color to, Material mat)
	{
		// Each cycle blends to the target colour and back, taking impulseSpeed seconds each way.
		// The loop ends only once doimpulse is false at the top of a cycle.
		while (doimpulse)
		{
			StartCoroutine(Mathfx.LerpColor(from, to, impulseSpeed, mat, to));
			yield return new WaitForSeconds(impulseSpeed);
			StartCoroutine(Mathfx.LerpColor(to, from, impulseSpeed, mat, from));
			yield return new WaitForSeconds(impulseSpeed);
		}
	}
	
	void ShowKino(bool isshow)
	{
		if(isshow)
		{
			// Both kinoramka objects grow from depth 0 to 3 on z over kinospeed seconds, and
			// shrink back when hidden.
			StartCoroutine(Mathfx.ScaleFrom(kinoramka1.transform, new Vector3(100,1,0),new Vector3(100,1,3), kinospeed));
			StartCoroutine(Mathfx.ScaleFrom(kinoramka2.transform, new Vector3(100,1,0),new Vector3(100,1,3), kinospeed));
		}
		else
		{
			StartCoroutine(Mathfx.ScaleFrom(kinoramka1.transform, new Vector3(100,1,3),new Vector3(100,1,0), kinospeed));
			StartCoroutine(Mathfx.ScaleFrom(kinoramka2.transform, new Vector3(100,1,3),new Vector3(100,1,0), kinospeed));
		}
	}
	
	void HideJoysticks(bool ishide)
	{
		foreach(GameObject go in joysticks)
		{
			go.active = ! ishide;
		}
	}
	
	/// <summary>
	/// Any new touch or key press marks the screen as touched; TextQueue and Tutorial poll this
	/// flag.
	/// </summary>
	void Update()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				isTouched = true;
			}
		}
		if(Input.anyKeyDown)
		{
			isTouched = true;
		}
		Game.wastutorial = true;
	}
	
	void StopEnemy()
	{
		EventManager.Invoke("FreezGame", true);
		player.Freez(false);
		weapon.Freez(false);
	}
	
	void IncBagAmount()
	{
		bagsStolen++;
		// The first bag carried moves the pulse to the car after two seconds, unless stopdoimpulse
		// is set.
		if(bagsStolen == 1 && ! stopdoimpulse)
		{
			Invoke("ImpulseCar", 2);
		}
	}
	
	void DecBagAmount()
	{
		bagsStolen --;
		// With no bag in hand, the pulse moves back to the doorway.
		if(bagsStolen == 0 && ! stopdoimpulse)
		{
			Invoke("ImpulseDoorWay", 2);
		}
		// These checks read Base.bagsInTruck, not bagsStolen: 1 wakes the enemies, 2 shows
		// message3 for five seconds, and 3 records completion.
		if(Base.bagsInTruck == 1)
		{
			ActivateEnemies(true);
		}
		if(Base.bagsInTruck == 2)
		{
			textfield.enabled = true;
			_message = message3;
			Invoke("HideMessage",5);
		}
		if(Base.bagsInTruck == 3)
		{
			if(EncryptedPlayerPrefs.GetInt("uniqueProgressionCompleteTutorial", 0) == 0) {
				LogFlurryEvent("uniqueProgressionCompleteTutorial");
			}
			EncryptedPlayerPrefs.SetInt("uniqueProgressionCompleteTutorial", 1);
			AchievmentsChecker.tutrialisdone = true;
		}
	}
	
	void HideMessage()
	{
		_message = string.Empty;
		textfield.enabled = false;
	}
	
	void ActivateEnemies(bool isactive)
	{
		foreach(Transform enemy in enemies)
		{
			enemy.gameObject.SetActiveRecursively(isactive);
		}
	}
	
	void OnEvent(object messageType)
	{
	}
	
	public void StartGame()
	{
		//if player pressed start button before tutorial completed
		//start game and kill tutorial object
		EventManager.Invoke("GameStarted");		
	}
		
	
	void OnDestroy()
	{
		EventManager.RemoveListener("BagReturned", DecBagAmount);
		EventManager.RemoveListener("BagStolen", IncBagAmount);
		EventManager.RemoveListener("ShowMessage", OnEvent);
	}
	
	void OnGUI()
	{
	
		// Fonts are chosen by height against 320 pixels. Example: 320 gives 1 and the normal font,
		// 480 gives 1.5 and the middle font, and 640 gives 2 and the big font. Heights below 320
		// give less than 1, which also picks the middle font.
		float heightScale = Screen.height / 320f;
		if(heightScale == 1)
		{
			GUI.skin.font = normalFont;
		}
		else if(heightScale <= 1.5f)
		{
			GUI.skin.font = middleFont;
		}
		else
		{
			GUI.skin.font = bigFont;
		}
		Vector3 _pos = cam.WorldToScreenPoint(truck.position);
		// Pins the text field to the truck in viewport units, so the box follows the truck on
		// screen.
		textfield.transform.position = new Vector3(_pos.x/ Screen.width,_pos.y/Screen.height);

        // The width is scaled here and divided back at the end, so it does not grow every frame.
        textrect.width = textrect.width * _percent;
        textrect.height = textfield.pixelInset.height * 0.8f;
        textrect.x = _pos.x - textrect.width + textOffset.x;
        // GUI y runs from the top while WorldToScreenPoint y runs from the bottom, so y is
        // flipped.
        textrect.y = Screen.height - _pos.y - textrect.height + textOffset.y;
        GUIStyle style = GUI.skin.GetStyle("Label");
		style.alignment = TextAnchor.MiddleLeft;
        GUI.color = Color.black;
        GUI.Label(textrect, _message);
        GUI.color = Color.red;
		if(heightScale == 1)
		{
			GUI.skin.font = normalFont2;
		}
		else if(heightScale <= 1.5f)
		{
			GUI.skin.font = middleFont2;
		}
		else
		{
			GUI.skin.font = bigFont2;
		}
        // The hint is drawn 20 scaled pixels lower in the same rectangle, aligned to the lower
        // right.
        textrect.y += 20 * _percent;
        style.alignment = TextAnchor.LowerRight;
        if(! isPrinting)
        	GUI.Label(textrect, "tap to continue...");
        GUI.color = Color.white;
        textrect.width = textrect.width / _percent;
        textrect.height = textrect.height / _percent;
	}

    IEnumerator TextQueue(string text)
    {
        // Starts as one space, and each character is inserted before it. Example: "Hi" gives " ",
        // then "H ", then "Hi ".
        _message = " ";
        isPrinting = true;
        int length = text.Length;
        WaitForSeconds pause = new WaitForSeconds(textSpeed);
        yield return pause;
        isTouched = false;
        for(int i = 0; i < length; i++)
        {
            _message
                = _message.Insert(i, text[i].ToString());
            // After a touch the remaining characters are added with no pause, so a tap skips the
            // typing.
            if( ! isTouched)
                yield return pause;
        }
        // Three more pauses before isPrinting clears, then touches are reset so the skip tap does
        // not also continue.
        yield return pause;
        yield return pause;
        yield return pause;
        isTouched = false;
        isPrinting = false;
    }
	
	private void LogFlurryEvent(string eventId) {
		AndroidFlurryController.LogEvent(eventId);
	}
	
	private void LogFlurryEventWithParam(string eventId, string key, string val) {
		AndroidFlurryController.LogEventWithParam(eventId, key, val);
	}
	
}

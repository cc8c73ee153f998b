using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Scripted combat tutorial: it waits for the player between steps by polling flags from
/// coroutines, then starts the game.
/// </summary>
public class Tutorial2 : MonoBehaviour
{	
	public float startAfter = 2f; //how long to wait before start the tutorial
	
	public bool ignoreTutorial; //for debug only
	
	
	
	//some inportant objects
	public PlayerController player;
	public PlayerWeaponController weapon;
	public ExtraWeaponsController playerWeapon;
	public GameObject Enemy;
	
	//first positions where enemies will be generated
	public GameObject[] places0;
	//second positions where enemies will be generated
	public GameObject[] places1;
	//third positions where enemies will be generated
	public GameObject[] places2;
	
	//how offen enemies will be spawned
	public float interval1;
	//the GUItext with some comments
	public GameObject Step0Text;
	public GameObject Step1Text;
	public GameObject Step2Text;
	public GameObject Step3Text;
	public GameObject Step3_1Text;
	
	public GameObject EndText;
	public GameObject StartGameText;
	
	//bonus generator
	public GameObject Bonus;
	//place where bonus will be spawned
	public GameObject BonusPlace;
	
	
	//instead of touch, screen and other
	//expecting some messages from player
	//they're true when player touched the screen	
	private bool isTouched;
	private bool grenadeWasTaken;
	
	//when these vars are false, go to next tutorial step
	//else - tutor will wait for player's action - fo excample kill all enemies
	//or steal all bags
	private bool isStep1;
	private bool isStep2;
	
	//for calculating how much bags has been stolen
	private int bagsStolen;
	
	void Awake()
	{
		//register events
		EventManager.AddListener("StartTutorial", StartIt);
		// The stolen-bag count goes up and down with these events, so a bag that is returned
		// counts as not stolen.
		EventManager.AddListener("BagReturned", DecBagAmount);
		EventManager.AddListener("BagStolen", IncBagAmount);
		EventManager.AddListener("ShowMessage", OnEvent);
	}
	
	void StartIt()
	{
		if(ignoreTutorial)
		{
			StartGame();
			return;
		}
		Debug.Log("start main tutorial");
		StartCoroutine(Step1());
	}
	
	IEnumerator Step1()
	{		
		//wait
		yield return new WaitForSeconds(startAfter);
		
		//disable player controller and weapon controller
		//bacause tutorial should control all
		player.Freez(true);
		weapon.Freez(true);
		
		//generate first enemies
		StartCoroutine(EmmitEnemies(places0,interval1, Base.instance.transform));
		
		// Waits until every enemy in the wave has been spawned before showing the text.
		yield return new WaitForSeconds(interval1 * places0.Length);
		//show gui text
		Step0Text.SetActiveRecursively(true);
		
		//wait untill player touched the screen
		isTouched = false;
		// The Update loop sets isTouched on any new touch or key press.
		while(! isTouched)
		{
			yield return null;
		}
		
		player.Freez(false);
		weapon.Freez(false);
		
		yield return new WaitForSeconds(2f);
		
		Step0Text.SetActiveRecursively(false);
		
		//wait for players activity
		
		isStep1 = true;
		// Cleared in Update once no enemies of type 1 are left.
		while(isStep1)
		{
			yield return null;
		}
		//============================
		//some delay before second step
		yield return new WaitForSeconds(1f);
		EventManager.Invoke("FreezGame", false);
		
		Debug.Log("STEP 1");
		
		yield return new WaitForSeconds(1f);
		
		EventManager.Invoke("FreezGame", true);
		
		//generate second enemies
		StartCoroutine(EmmitEnemies(places1,interval1, Base.instance.transform));
			
		yield return new WaitForSeconds(interval1 * places1.Length);
			
		EventManager.Invoke("FreezGame", false);
			
			
		//disable player controller and weapon controller
		//bacause tutorial should control all
		player.Freez(true);
		weapon.Freez(true);
		
		bagsStolen = 0;
		// A steal that is followed by a return brings the count back to 0, so the loop keeps
		// waiting.
		while(bagsStolen == 0) //wait untill player steal the bag
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1f);
		player.Freez(false);
		
		EventManager.Invoke("FreezGame", true);
		
		Step1Text.SetActiveRecursively(true);
		
		isTouched = false;
		while(! isTouched) //wait untill player touched
		{
			yield return null;
		}
		EventManager.Invoke("FreezGame", false);
		
		isStep1 = true;
		
		yield return new WaitForSeconds(2f);
		
		Step1Text.SetActiveRecursively(false);
		// Freezes the game again after three seconds, then gives control back to the player and
		// the weapon.
		Invoke("StopEnemy", 3);
		
		//wait for activity
		while(isStep1)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1f);
		// Cancels the StopEnemy call above in case the enemies were killed within three seconds.
		CancelInvoke();
		//=====================
		Debug.Log("STEP 2");
	
		EventManager.Invoke("FreezGame", true);
		 
		Step2Text.SetActiveRecursively(true);
		
		isTouched = false;
		while(! isTouched)
		{
			yield return null;
		}
		EventManager.Invoke("FreezGame", false);
		yield return new WaitForSeconds(2f);
		
		Step2Text.SetActiveRecursively(false);
		
		// Cleared in Update once bagsStolen is back to 0, meaning every stolen bag has been
		// returned.
		isStep2 = true;
		
		while(isStep2)
		{
			yield return null;
		}
		
		Debug.Log("STEP 3");
		
		yield return new WaitForSeconds(1f);
		//=========================
		//its last step
		//isInfinityAmmo give player infinity ammo for his extra weapon
		//if we wouldn't do it - player could be stuck in situation when we should
		//kill the enemy with robot and all ammo spent
		playerWeapon.isInfinityAmmo = true;
		
		EventManager.Invoke("FreezGame", true);
		
		
		// The bonus is placed at a height of 0.5 above the marker's ground position.
		Vector3 place = new Vector3
			(BonusPlace.transform.position.x, 0.5f, BonusPlace.transform.position.z);
		
		GameObject bonus = ObjectPoolManager.
			CreatePooled(Bonus, place, Quaternion.identity);
		
		yield return new WaitForSeconds(0.5f);
	
		Step3Text.SetActiveRecursively(true);
		
		player.Freez(false);
		
		while( ! grenadeWasTaken)
		{
			yield return null;
		}
		
		player.Freez(true);
		
		yield return new WaitForSeconds(0.5f);
		
		Step3Text.SetActiveRecursively(false);
		
		//spawn enemies
		
		StartCoroutine(EmmitEnemies(places2,interval1, bonus.transform, true));
			
		yield return new WaitForSeconds(interval1 * places2.Length);
		
		player.Freez(true);
		
		Step3_1Text.SetActiveRecursively(true);
		
		isTouched = false;
		while( !isTouched)
		{
			yield return null;
		}
		
		Step3_1Text.SetActiveRecursively(false);
		
		player.Freez(false);
		
		isStep1 = true;
		while(isStep1)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(3);
		
		playerWeapon.isInfinityAmmo = false;
		
		EventManager.Invoke("FreezGame", false);
		
		// Infinite ammo is turned off and the extra weapon reset so the normal game does not carry
		// over tutorial ammo.
		playerWeapon.Reset();
		
		
		//finish and start the game
		EndText.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(3);
		
		EndText.SetActiveRecursively(false);
		
		EventManager.Invoke("GameStarted");
		
		StartGameText.SetActiveRecursively(true);
		
		yield return new WaitForSeconds(3);
		
		StartGameText.SetActiveRecursively(false);
		
		GC.Collect();
		Destroy(gameObject);
	}
	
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
		
		// Polled every frame; only the flag of the step that is currently active is changed.
		int howmuchIsLeft = EnemiesManager.instance.HowMuchOfType(1);
		
		if(isStep1 && howmuchIsLeft == 0)
		{
			isStep1 = false;
			Debug.Log("excelent!");
		}
		
		if(isStep2 && bagsStolen == 0)
		{
			isStep2 = false;
			Debug.Log("excelent!");
		}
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
		Debug.Log("a  bag was stolen " + bagsStolen);
	}
	
	void DecBagAmount()
	{
		Debug.Log("a bag was returned");
		bagsStolen --;
	}
	
	void OnEvent(object messageType)
	{
		if((Messages)messageType == Messages.TakeGrenade)
		{
			grenadeWasTaken = true;
		}
	}
	
	IEnumerator EmmitEnemies(GameObject[] places, float interval, Transform lookAt, bool isStatic = false)
	{
		//with some interval generate the enemies
		for(int i= 0; i < places.Length; i++)
		{
			Vector3 pos = new Vector3
				(places[i].transform.position.x, Enemy.transform.position.y, places[i].transform.position.z);
			GameObject go = Instantiate(Enemy) as GameObject;
			EnemyForTutorial enemy = go.GetComponent<EnemyForTutorial>();;
			enemy.isStatic = isStatic;
			// Start is called by hand so the enemy is set up before it is moved, turned and frozen
			// below.
			enemy.Start();
			go.transform.rotation = Quaternion.identity;
			go.transform.position = pos;
			enemy.transform.LookAt(lookAt);
			enemy.Freez(true);
			// Registered as type 1, the type the step checks count.
			EnemiesManager.instance.AddEnemy(1);
			yield return new WaitForSeconds(interval);
		}
	}
	
	public void StartGame()
	{
		//if player pressed start button before tutorial completed
		//give back what the steps froze or granted, start game and kill tutorial object
		playerWeapon.isInfinityAmmo = false;
		EventManager.Invoke("FreezGame", false);
		EventManager.Invoke("GameStarted");
		Destroy(gameObject);
	}
		
	
	void OnDestroy()
	{
		EventManager.RemoveListener("BagReturned", DecBagAmount);
		EventManager.RemoveListener("StartTutorial", StartIt);
		EventManager.RemoveListener("BagStolen", IncBagAmount);
		EventManager.RemoveListener("ShowMessage", OnEvent);
	}
}

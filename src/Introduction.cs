/*
 * Shows a framed text banner that slides in to announce the current mission, wave or C4 progress,
 * and the mission result when the game ends. Start sizes the frame and font for the screen, picks
 * the message from the game mode and starts Animate, which plays the "SlideDown" clip forward,
 * waits, plays it backward and hides the banner. ShowC4Info and ShowWaveInfo reuse that slide
 * sequence with half the display time. The hidden flag decides whether un-pausing may show the
 * banner again. Listeners for "GameOver" and "Pause" are added in Start and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;

public class Introduction : MonoBehaviour {
	public static Introduction instance;
	
	public int showTime;
	public GUITexture ramka;
	public GUIText text;
	public Font normalFont;
	public Font font28;
	public Font bigFont;
	private float percent = 0;

	private Vector3 defaultpos;
	
	private bool show = false;	
	
	private bool hidden;

	void Awake()
	{
		instance = this;
		this.text.material = null;
	}

	void Start ()
	{
		defaultpos = transform.position;
		// The banner starts two units above its resting place, and the saved position is put back
		// after each slide-out.
		transform.position += Vector3.up * 2;
        ramka.enabled = text.enabled = true;
		                   
		// Scale factor for pixel insets relative to a 480-pixel-wide screen: at 960 wide it is 2,
		// so a 200-pixel inset becomes 400.
		percent = Screen.width/480f;
		float fontPercent = Screen.height/320f;
		
		// Screen height over 320 picks the font: exactly 1 uses the normal font, anything up to
		// 1.5 (heights below 320 included) uses font28, and larger values use the big font.
		if(fontPercent == 1)
		{
			text.font = normalFont;
		}
		else if(fontPercent <= 1.5f)
		{
			text.font = font28;
		}
		else
		{
			text.font = bigFont;
		}
		text.font.material.color = Color.black;
		
		AdjustResolution(ramka);
		
		text.transform.position = ramka.transform.position;
		// The text sits two units further along z than the frame, so it is drawn on top of it.
		text.transform.position = new Vector3(text.transform.position.x, text.transform.position.y, text.transform.position.z+2);
		
		// Offsets the text by half the already scaled frame size, e.g. a 400 by 100 inset puts it
		// 200, 50 pixels in.
		text.pixelOffset = new Vector2(ramka.pixelInset.width * 0.5f, ramka.pixelInset.height * 0.5f);
		
		if(Level.curentLevelNumber == 0)
		{
			Level.curentLevelNumber = 1;
		}

		
		// Each mode sets its own frame scale; the bag count comes from the level parameters at
		// index level minus one, so level 1 reads entry 0.
		if(Game.gameMode == GameMode.Robbery)
		{
			ramka.transform.localScale = new Vector3(0.2f, 0f, 1f);
			text.text = "Get " + GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber-1].bags + " money bags and stay alive.";
		}

		if(Game.gameMode == GameMode.Defend)
		{
			ramka.transform.localScale = new Vector3(0.25f, 0f, 1f);
			text.text = "Defend " + GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber-1].bags + " money bags and stay alive.";
		}

		if(Game.gameMode == GameMode.Attack)
		{
			ramka.transform.localScale = new Vector3(0.3f, 0f, 1f);
			text.text = "Find C4 and destroy the Money Truck";
		}
		
		if(Game.gameMode == GameMode.Survival)
		{
			ramka.transform.localScale = new Vector3(0f, 0.04f, 1f);
			text.text = "Try to survive" + "\nWave " + EnemyEmmiter.curentWave + " of " + EnemyEmmiter.totalwaves;
			HUDController.instance.SetWaveCount(EnemyEmmiter.curentWave, EnemyEmmiter.totalwaves);
		}

		if(Game.gameMode == GameMode.Endless)
		{
			ramka.transform.localScale = new Vector3(0f, 0.04f, 1f);
			text.text = "Just try to survive" + "\nWave " + EnemyEmmiter.curentWave;
			HUDController.instance.SetWaveCount(EnemyEmmiter.curentWave, EnemyEmmiter.totalwaves);
		}

		this.hidden = false;
		StartCoroutine(Animate());	
		EventManager.AddListener("GameOver", OnEndLevel);
		EventManager.AddListener("Pause", OnPause);
	}
	
	IEnumerator Animate ()
	{
		yield return new WaitForSeconds(3f);
		animation["SlideDown"].time = 0;
		animation["SlideDown"].speed = 0.75f;
		animation.Play("SlideDown");
		yield return new WaitForSeconds(showTime);
		// Starting at the clip's end with a negative speed plays the slide backward.
		animation["SlideDown"].time = animation["SlideDown"].length;
		animation["SlideDown"].speed = -0.75f;
		animation.Play("SlideDown");
		// The two-second wait lets the backward slide finish before the banner is hidden and moved
		// back.
		yield return new WaitForSeconds(2f);
		HideInfo();
		this.transform.position = defaultpos;
	}
	
	void AdjustResolution(GUITexture obj)
	{
        obj.pixelInset = new Rect(obj.pixelInset.x * percent, obj.pixelInset.y * percent, obj.pixelInset.width * percent, obj.pixelInset.height * percent);
	} 
	
	void AdjustResolution(GUIText obj)
	{
		obj.pixelOffset = new Vector2(obj.pixelOffset.x * percent, obj.pixelOffset.y * percent);
	}
	
	void OnPause(object pause)
	{
		// On unpause the banner returns only if a finished slide had not already hidden it.
		ramka.enabled = text.enabled = !Game.instance.pause & !this.hidden;
	} 
	
	void HideInfo()
	{
        ramka.enabled = text.enabled = false;
		this.hidden = true;
	}
	
	void OnEndLevel()
	{
		// Checks are stored per level at index level minus one; Attack mode is judged by the truck
		// alone, and a dead player fails any mode.
		bool mission = Level.missions[Level.curentLevelNumber - 1](Game.gameMode);

		if(Game.gameMode == GameMode.Attack)
		{
			mission = RewardsController.isTruckDestroyed;
		}
		
		mission &= !Game.instance.playerIsDead;
		
		ramka.transform.localScale = new Vector3(0, 0f, 1f);
		ramka.enabled = text.enabled = true;
		text.text = mission ? "Mission Completed" : "Mission Failed";

		// Later assignments win: after a death outside Endless mode a hint replaces the result,
		// and Endless always shows its own line.
		if(Game.playerWasDead && Game.gameMode != GameMode.Endless)
		{
			ramka.transform.localScale = new Vector3(0.4f, 0f, 1f);
			text.text = "You can buy powerful weapons in the hideout";
		}

		if(Game.gameMode == GameMode.Endless)
		{
			text.text = "Just try again";
		}

		// The result banner only slides in; nothing here slides it back out.
		animation["SlideDown"].time = 0;
		animation["SlideDown"].speed = 0.75f;
		animation.Play("SlideDown");
	}

	public IEnumerator ShowC4Info(int amount)
	{
		ramka.enabled = text.enabled = true;
		text.text = "Planted " + amount + " of 5 C4";
		
		animation["SlideDown"].time = 0;
		animation["SlideDown"].speed = 0.75f;
		animation.Play("SlideDown");
		
		yield return new WaitForSeconds(showTime * 0.5f);
		
		animation["SlideDown"].time = animation["SlideDown"].length;
		animation["SlideDown"].speed = -0.75f;
		animation.Play("SlideDown");
		yield return new WaitForSeconds(2f);
		HideInfo();
		this.transform.position = defaultpos;
	}

	public IEnumerator ShowWaveInfo(int wave, int of)
	{
		ramka.enabled = text.enabled = true;
		ramka.transform.localScale = new Vector3(0, 0f, 1f);
		text.text = "Wave " + wave + " of " + of;

		
		// Endless mode has no wave total, so only the wave number is shown.
		if(Game.gameMode == GameMode.Endless)
		{
			text.text = "Wave " + wave;
		}


		animation["SlideDown"].time = 0;
		animation["SlideDown"].speed = 0.75f;
		animation.Play("SlideDown");
		
		yield return new WaitForSeconds(showTime * 0.5f);
		animation["SlideDown"].time = animation["SlideDown"].length;
		animation["SlideDown"].speed = -0.75f;
		animation.Play("SlideDown");
		yield return new WaitForSeconds(2f);
		HideInfo();
		this.transform.position = defaultpos;
	}
	
	void OnDisable()
	{
		EventManager.RemoveListener("GameOver", OnEndLevel);
		EventManager.RemoveListener("Pause", OnPause);
	}
}

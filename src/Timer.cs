/*
 * Drives the level clock that HUDController shows. Awake turns the clock off in Survival mode;
 * otherwise it listens for "GameStarted" and "FreezGame". Start reads the level's length from
 * GameCalculator.levels_params and shows it. "GameStarted" then starts a once-per-second
 * InvokeRepeating: CountDown for timed modes, CountUp for Endless. When the countdown reaches
 * 0:00, the level is marked done.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	public static Timer instance;
	
	private float startTime;
	private float curentTime;
	private float starttimer;
	private int min;
	private float sec;
	
	private float modeDuration = 180;
	private bool started;
	
	void Awake ()
	{
		instance = this;
		if(Game.gameMode == GameMode.Survival)
		{
			enabled = false;			
			HUDController.instance.HideTimer(true);
		}
		else
	 	{	
			EventManager.AddListener("GameStarted", StartTimer);
			EventManager.AddListener("FreezGame", OnFreeze);
	 	}
	}
	
	void Start()
	{
		// Stays 0 for level number 0 in timed modes, and StartTimer then disables the clock.
		modeDuration = 0;	
		if(Level.curentLevelNumber > 0 && Game.gameMode != GameMode.Endless)
		{
			// Level numbers start at 1, so level 3 reads entry 2.
			modeDuration = GameCalculator.levels_params
				[Game.gameMode][Level.curentLevelNumber-1].seconds;
			
		}
		// Example: 95 seconds gives min 1 and sec 35.
		min = (int)(modeDuration/60);
		sec = modeDuration - (min * 60);
		if(Game.gameMode == GameMode.Endless)
		{
			// -1 is not 0, so StartTimer does not treat Endless as an empty clock and runs the
			// count-up.
			modeDuration = -1;
		}
		HUDController.instance.SetTime(min,(int)sec);
	}
	
	void OnFreeze(object isFreeze)
	{
		if((bool)isFreeze)
		{
			StopTimer();
		}
		else if(started)
		{
			// The clock goes on from the time it shows; before "GameStarted" it stays still.
			InvokeRepeating(Game.gameMode == GameMode.Endless ? "CountUp" : "CountDown", 1, 1);
		}
	}
	
	void StartTimer()
	{
		// Relies on Start having already set modeDuration.
		if(modeDuration == 0)
		{
			enabled = false;
			return;
		}
		// Unhooks itself so that a second "GameStarted" does not start a second repeating tick.
		EventManager.RemoveListener("GameStarted", StartTimer);
		started = true;
		if(Game.gameMode == GameMode.Endless)
		{
			StartCountUp();
		}
		else
		{
			StartCountDown();
		}
	}
	
	void StartCountDown()
	{		
		HUDController.instance.timerText.gameObject.SetActiveRecursively(true);
		min = (int)(modeDuration / 60);
		sec = modeDuration - (min * 60);
		InvokeRepeating("CountDown",1,1);
	}
	
	void StartCountUp()
	{	
		HUDController.instance.timerText.gameObject.SetActiveRecursively(true);
		min = 0;
		sec = 0;
		InvokeRepeating("CountUp",1,1);
	}
	
	public void StopTimer()
	{
		// Also stops any PulseTimer coroutines, because CountDown starts them on this component.
		StopAllCoroutines();
		CancelInvoke();
	}
	
	void EndLevel()
	{	
		if(Game.gameMode == GameMode.Attack)
		{
			//need to destroy truck
			MoneyTruck.instance.destroyed = true;
		}
		Game.instance.levelIsDone = true;
	}
	
	
	void CountUp()
	{	
		// Example: 0:59 becomes sec 60, which rolls over to 1:00.
		sec ++;
		if(sec > 59)
		{
			min++;
			sec = 0;
		}
		HUDController.instance.SetTime(min,(int)sec);
		
	}
	
	void CountDown()
	{				
		// Example: 1:00 gives sec -1, which borrows to min 0 and sec 59.
		sec--;
		if(sec < 0)
		{
			min--;
			sec = 59;
		}
		if(min < 0)
		{
			return;
		}
		// The last minute changes the clock's look: a yellow one-second pulse at 0:30, red at
		// 0:15, and a faster pulse at 0:05.
		if(min == 0)
		{
			if(sec == 30)
			{
				StartCoroutine(HUDController.instance.PulseTimer(1));			
				HUDController.instance.
					timerText.material.color = Color.yellow;
				HUDController.instance.clock.color = Color.yellow;
			}
			if(sec == 15)
			{
				HUDController.instance.
					timerText.material.color = Color.red;
				HUDController.instance.clock.color = Color.red;
			}
			if(sec == 5)
			{
				// Ends the one-second pulse so that only the half-second pulse runs.
				StopAllCoroutines();
				
				HUDController.instance.
					timerText.material.color = Color.red;
				HUDController.instance.clock.color = Color.red;
				
				StartCoroutine(HUDController.instance.PulseTimer(0.5f));
			}
			if(sec == 0)
			{
				
				// Stops every tick before EndLevel, so the clock stays at 0:00.
				StopAllCoroutines();
				CancelInvoke();
				HUDController.instance.SetTime(min,(int)sec);
				EndLevel();
				return;
			}
		}
		
		HUDController.instance.SetTime(min,(int)sec);
	}
	
	void OnDestroy()
	{
		EventManager.RemoveListener("GameStarted", StartTimer);
		EventManager.RemoveListener("FreezGame", OnFreeze);
	}
}

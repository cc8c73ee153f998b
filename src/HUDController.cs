using UnityEngine;
using System.Collections;

public class HUDController : MonoBehaviour
{
	public static HUDController instance;
	
	public GUIText scoreText;
	public GUITexture healthBar;
	public GUIText bagsText;
	public GUITexture bagsIcon;
	public GUIText waveText;
	public GUIText timerText;
	public GUITexture clock;
	public GUITexture pause;
	public GUITexture primaryWeapon;
	public GUITexture extraWeapon;
	
	private float healthBarWidth = -1;
	
	void Awake()
	{
		instance = this;
	}
	
	void Update()
	{
		if(!pause || !pause.enabled || Game.instance == null || Game.instance.pause)
			return;
		bool tapped = false;
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began && pause.HitTest(touch.position))
			{
				tapped = true;
			}
		}
		// Touches are also reported as mouse button 0, so the mouse is read only without touches.
		if(Input.touchCount == 0 && Input.GetMouseButtonDown(0) && pause.HitTest(Input.mousePosition))
		{
			tapped = true;
		}
		if(tapped)
		{
			Game.instance.PauseGame();
		}
	}
	
	public void SetScore(int score)
	{
		scoreText.text = score.ToString();
	}
	
	/// <summary>
	/// health is a 0..1 fraction of the bar's full width, which is read on the first call, after
	/// every Awake has scaled the HUD to the screen.
	/// </summary>
	public void SetHealth(float health)
	{
		if(healthBarWidth < 0)
		{
			healthBarWidth = healthBar.pixelInset.width;
		}
		Rect inset = healthBar.pixelInset;
		inset.width = healthBarWidth * Mathf.Clamp01(health);
		healthBar.pixelInset = inset;
	}
	
	public void SetBagCount(int count)
	{
		bagsText.text = count.ToString();
	}
	
	public void SetWaveCount(int wave, int of)
	{
		if(Game.gameMode == GameMode.Endless)
		{
			waveText.text = wave.ToString();
		}
		else
		{
			waveText.text = wave + "/" + of;
		}
	}
	
	public void SetTime(int min, int sec)
	{
		timerText.text = min + ":" + sec.ToString("00");
	}
	
	public void HideHealth(bool hide)
	{
		Show(healthBar, !hide);
	}
	
	public void HideBags(bool hide)
	{
		Show(bagsText, !hide);
		Show(bagsIcon, !hide);
	}
	
	public void HidePrimary(bool hide)
	{
		Show(primaryWeapon, !hide);
	}
	
	public void HideExtra(bool hide)
	{
		Show(extraWeapon, !hide);
	}
	
	public void HideTimer(bool hide)
	{
		Show(timerText, !hide);
		Show(clock, !hide);
	}
	
	static void Show(GUIElement element, bool show)
	{
		if(element)
		{
			element.enabled = show;
		}
	}
	
	/// <summary>
	/// Runs until the caller stops its coroutines: the timer text's alpha goes from 1 down to 0.25
	/// and back, each way taking speed seconds.
	/// </summary>
	public IEnumerator PulseTimer(float speed)
	{
		float t = 0;
		while(true)
		{
			Material mat = timerText.material;
			Color c = mat.color;
			c.a = Mathf.Lerp(1f, 0.25f, Mathf.PingPong(t / speed, 1f));
			mat.color = c;
			t += Time.deltaTime;
			yield return null;
		}
	}
}

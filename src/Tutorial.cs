/*
 * Shows movement and attack hint textures until each joystick has been used, then raises
 * "GameStarted" once and destroys itself showTitleTime seconds later. When showTutor is false at
 * Start, the component disables itself and raises "GameStarted" after one second. ShowTutor turns
 * the hints back on. "Pause" events toggle enabled, which stops Update and OnGUI while the game is
 * paused.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{	
	public bool showTutor = false;
	public Texture move,attack,title;
	public int showTitleTime;
	
	private Joystick ljoystick,rjoystick;
	private bool moved,attacked,invoked;
	private Vector2 resolution,percent;
	private Rect moveRect,attackRect, titleRect;
	public Vector2 mpos,attpos;
	public int titleposy;
	private Color titleColor;
	
	private Vector2 oldMousePos;
	
	public static Tutorial instance;
	
	void Awake()
	{
		EventManager.AddListener("Pause", Pause);
		instance = this;
		useGUILayout = false;
	}
	
	void Start ()
	{		
		// CloseTutor still runs in this case, so "GameStarted" is raised even without hints.
		if(!showTutor)
		{
			enabled = false;
			Invoke("CloseTutor",1);
			EventManager.RemoveListener("Pause", Pause);
			return;
		}
		resolution = new Vector2(Screen.width,Screen.height);
		// Positions and sizes are set for a 960 by 640 layout and scaled to the screen. Example:
		// on 1920 by 1280, percent is (2, 2) and an mpos of (100, 500) lands at (200, 1000).
		percent = new Vector2
			(resolution.x / 960, resolution.y / 640);
		moveRect = new Rect(resolution.x * mpos.x/960, resolution.y * mpos.y/640,
			move.width * percent.x, move.height * percent.y);
		attackRect = new Rect(resolution.x * attpos.x/960, resolution.y * attpos.y/640,
			attack.width * percent.x, attack.height * percent.y);
		titleRect = new Rect(resolution.x * (480 - (title.width * 0.5f))/960, 
			resolution.y * titleposy/640,
			title.width * percent.x, title.height * percent.y);
		oldMousePos = Input.mousePosition;
		ljoystick = GameObject.Find("LeftStick").GetComponent<Joystick>();
		rjoystick = GameObject.Find("RightStick").GetComponent<Joystick>();
		// If the sticks are never both used, the game starts after ten seconds anyway.
		Invoke("CloseTutor",10);
	}
	
	bool invokedMove, invokedFire;
	void Update () 
	{
		
		
		if(!invokedMove)
		{
			// The first non-zero stick position schedules the hint to hide three seconds later;
			// the flag keeps it from being scheduled again.
			if(ljoystick.position.x != 0 ||
				ljoystick.position.y != 0)
			{
				Invoke("HideMoveHelp", 3);
				invokedMove = true;
			}
		}
		
		if(!invokedFire)
		{
			if(rjoystick.position.x != 0 ||
				rjoystick.position.y != 0)
			{
				Invoke("HideFireHelp", 3);
				invokedFire = true;
			}
		}
		
	}
	
	void OnGUI()
	{
		if(!moved)
		{
			GUI.DrawTexture(moveRect, move);
		}
		if(!attacked)
		{
			GUI.DrawTexture(attackRect, attack);
		}
		// The invoked flag limits this to one call even though OnGUI runs many times per frame.
		if(invokedMove && invokedFire && !invoked)
		{
			CloseTutor();
		}
		
		Darkness.instance.DrawDarkness();
	}
	
	void HideMoveHelp()
	{
		moved = true;
	}
	void HideFireHelp()
	{
		attacked = true;
	}
	
	public void ShowTutor()
	{
		showTutor = true;
		EventManager.AddListener("Pause", Pause);
		invoked = false;
		enabled = true;
	}
	
	void CloseTutor()
	{	
		// The object stays alive for showTitleTime seconds after the game starts, then removes
		// itself; a start that is still pending is dropped, so the game starts once.
		CancelInvoke("CloseTutor");
		Invoke("DestroyThis",showTitleTime);
		EventManager.Invoke("GameStarted");
		invoked = true;
	}
	
	void Pause(object isPause)
	{
		// A pause event carries a bool: true disables the component, false enables it again.
		enabled = !(bool)isPause;
	}
		
		
	
	void OnDestroy()
	{
		EventManager.RemoveListener("Pause", Pause);
	}
	
	void DestroyThis()
	{
		EventManager.RemoveListener("Pause", Pause);
		enabled = false;
		Destroy(gameObject);
	}
		
}

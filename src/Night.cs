/*
 * Keeps this object's renderer following the player on screen, and controls two doors. Start
 * closes both doors and gives the renderer its own material copy. In Defend and Attack modes,
 * Start switches off the lights and the object instead. Each frame afterwards, Update places the
 * object along the camera ray through the player. A "GameStarted" event reopens both doors, but
 * only in Walk mode; OnDestroy drops that listener.
 */
using UnityEngine;

public class Night : MonoBehaviour
{
	public GameObject[] lights;
	public static Night instance;
	
	public Door door1;
	public Door door2;
	
	public Camera mainCamera;

	public Material mat;
	public float z;
	public float nightHeight;
	public float nightSize;
	
	private Transform player;			
	
	private Transform thisTransform;
	
	void Start()
	{								
		Debug.Log("init night");
		player = PlayerController.instance.transform;
		instance = this;
		// Instantiating the material gives this renderer its own copy, so later changes through
		// mat leave the shared asset untouched.
		mat = Instantiate(renderer.material) as Material;
		renderer.material = mat;
		thisTransform = transform;
				
		if (door1) door1.CloseDoor();
		if (door2) door2.CloseDoor();
		
		if (Game.gameMode == GameMode.Defend || Game.gameMode == GameMode.Attack)
			HideNight();
				
		if (renderer)
			renderer.enabled = true;	
			
		// Removed again in OnDestroy, so a destroyed Night never receives the event.
		EventManager.AddListener("GameStarted", OpenTheDoor);
	}
	
	void Update()
	{
		Vector3 pplPos = mainCamera.WorldToScreenPoint(player.position);
		Ray ray = mainCamera.ScreenPointToRay(pplPos);
		Vector3 loclaOffset = new Vector3(0, 0, z);
		
		// Projecting the player to screen space and back yields a unit ray from the camera through
		// the player. The object sits nightHeight units along it, shifted by z along world Z, so
		// on screen it stays over the player at a fixed distance.
		thisTransform.position = ray.direction * nightHeight + mainCamera.transform.position + loclaOffset;
	}
	
	void HideNight()
	{
		foreach (GameObject lit in lights)
		{
			if (lit != null)
				lit.SetActiveRecursively(false);
		}
		
		renderer.enabled = false;
		gameObject.active = false;
	}
	
	private void OpenTheDoor()
	{
		if (Game.gameMode != GameMode.Walk)
			return;
			
		if (door1) door1.OpenDoor();
		if (door2) door2.OpenDoor();
	}
	
	private void OnDestroy()
	{
		EventManager.RemoveListener("GameStarted", OpenTheDoor);
	}
}

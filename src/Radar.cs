/*
 * Keeps edge-of-screen icons for tracked objects that are off camera. RadarObject adds itself on
 * becoming invisible and removes itself on becoming visible or disabled; each add takes a pooled
 * icon whose UV comes from typesUV by type. Each frame Update projects every tracked object
 * through the main camera, clamps it inside the screen and places its icon in the ortho camera's
 * space, shrinking it the farther the object lies past the edge.
 */
using UnityEngine;
using System.Collections.Generic;

class Radar : MonoBehaviour 
{
	public Camera orthoCamera;
	public GameObject radarIcon;
	public Vector2 iconSize;
	public Vector2[] typesUV;
	
	public  float iconScale = 0.5f;
	private Vector3 screenSize; 
	private Vector3 halfScreenSize;
	private Vector2 screenSizeSubHalf;
	private Vector3 screenToWorldOffset;
	private float iconHalfSize;
	private Camera mainCam;
	private float defsize;

	private readonly List<RadarObject> radarObjets = new List<RadarObject>();
	public static Radar instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void Start() 
	{
		useGUILayout = false;
		// The base icon size is doubled on screens wider than 500 pixels.
		defsize = Screen.width > 500 ? 1.7f : 0.85f;
		screenSize = new Vector2(Screen.width, Screen.height);
		halfScreenSize = screenSize * 0.5f;
		// With orthographic size at half the screen height, one world unit is one pixel, so a
		// screen point plus screenToWorldOffset is a world position.
		orthoCamera.orthographicSize = screenSize.y * 0.5f;
		// Grows with width against 480: at 960 the default 0.5 becomes 1.
		iconScale *= screenSize.x / 480;
		iconHalfSize = iconSize.x * 0.5f * iconScale;
		mainCam = Camera.main;
		screenSizeSubHalf = new Vector2(screenSize.x - iconHalfSize, screenSize.y - iconHalfSize);
		screenToWorldOffset = orthoCamera.transform.position - halfScreenSize;
	}
	
	public void AddObject(RadarObject obj)
	{
		// Type 0 gets no icon; type n reads typesUV[n - 1].
		if (obj.type == 0)
			return;
		radarObjets.Add(obj);
		obj.sprite = CreateRadarIcon(typesUV[obj.type - 1]);
	}

	public void RemoveObject(RadarObject obj)
	{
		radarObjets.Remove(obj);
		obj.sprite.sprite.hidden = true;
		ObjectPoolManager.DestroyPooled(obj.sprite.gameObject);
		obj.sprite = null;
	}

	private SpriteComponent CreateRadarIcon(Vector2 uv)
	{
		GameObject ico = ObjectPoolManager.CreatePooled(radarIcon, radarIcon.transform.position, radarIcon.transform.rotation);
		SpriteComponent sprite = ico.GetComponent<SpriteComponent>();
		sprite.width = (int)iconSize.x;
		sprite.height = (int)iconSize.y;
		sprite.uvX = (int)uv.x;
		sprite.uvY = (int)uv.y;
		// Pooled icons that are already inited keep their scale, so it is multiplied only once.
		if (!sprite.inited)
			sprite.transform.localScale *= iconScale;
		ico.transform.position = new Vector3(100, 100, 100);
		sprite.Init();
		sprite.sprite.hidden = false;
		return sprite;
	}
	
	void Update()
	{
		int iCount = radarObjets.Count;
		for (int i = 0; i < iCount; ++i)
		{
			RadarObject obj = radarObjets[i];
			//position
			Vector3 coord = mainCam.WorldToScreenPoint(obj.mainObject.position);
			Vector3 unclamped = coord;
			coord.x = Mathf.Clamp(coord.x, iconHalfSize, screenSizeSubHalf.x);
			coord.y = Mathf.Clamp(coord.y, iconHalfSize, screenSizeSubHalf.y);
			// Loses 0.001 per pixel past the edge, clamped to 0..1: with defsize 0.85, 300 pixels
			// out gives 0.55.
			float size = Mathf.Clamp01(defsize - Vector3.Distance(coord, unclamped) * 0.001f);
			coord.z = 20;
			obj.sprite.transform.localScale = new Vector2(size, size);
			obj.sprite.transform.position = screenToWorldOffset + coord;
			obj.sprite.sprite.Transform();
		}
	}
}

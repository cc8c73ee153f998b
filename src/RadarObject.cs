using UnityEngine;

public class RadarObject : MonoBehaviour 
{
	public int type;
	public Transform mainObject;

	[HideInInspector]
	public SpriteComponent sprite;
	private GameObject thisObject;
	
	void Awake()
	{
		thisObject = gameObject;
	}
	
	/// <summary>
	/// An icon is added when the object leaves view and removed when it comes back into view.
	/// </summary>
	public void OnBecameInvisible()
	{
		if (thisObject.active && enabled)
		{
			Radar.instance.AddObject(this);
		}
	}
	
	public void OnBecameVisible()
	{
		if (thisObject.active && enabled && sprite != null)
		{
			Radar.instance.RemoveObject(this);
		}
	}

	/// <summary>
	/// Disabling goes through the same path so the pooled icon is returned and not left on screen.
	/// </summary>
	public void OnDisable()
	{
		OnBecameVisible();
	}
}

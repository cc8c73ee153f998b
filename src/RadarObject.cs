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
	/// Disabling returns the pooled icon so it is not left on screen; enabled and active already
	/// read false here, so only the icon is checked.
	/// </summary>
	public void OnDisable()
	{
		if (sprite != null)
		{
			Radar.instance.RemoveObject(this);
		}
	}
}

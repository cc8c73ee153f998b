using UnityEngine;

/// <summary>
/// The charge on the money truck. Enemies go for it while Game.c4planted is set, and one that
/// reaches its layer 25 trigger switches it off.
/// </summary>
public class C4 : MonoBehaviour
{
	public static C4 instance;
	
	public Transform c4point;
	
	void Awake()
	{
		instance = this;
	}
	
	public void PowerOff()
	{
		Game.c4planted = false;
	}
}

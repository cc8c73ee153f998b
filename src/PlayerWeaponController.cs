/*
 * Holds the weapon mount point and a freeze flag that follows the FreezGame event from Awake until
 * OnDestroy; the static instance is the last one awakened.
 */
using UnityEngine;

public class PlayerWeaponController : MonoBehaviour
{
	public static PlayerWeaponController instance;
	
	public GameObject weaponPoint;
	
	[HideInInspector]
	public bool isFreezed;
	
	void Awake()
	{
		instance = this;
		EventManager.AddListener("FreezGame", OnFreez);
	}
	
	void OnFreez(object isFreez)
	{
		Freez((bool)isFreez);
	}
	
	public void Freez(bool isFreez)
	{
		isFreezed = isFreez;
	}
	
	void OnDestroy()
	{
		EventManager.RemoveListener("FreezGame", OnFreez);
	}
}

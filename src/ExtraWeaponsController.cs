/*
 * Remembers the ammo value present at Awake so Reset can restore it.
 */
using UnityEngine;

public class ExtraWeaponsController : MonoBehaviour
{
	public int ammo;
	public bool isInfinityAmmo;
	
	private int startAmmo;
	
	void Awake()
	{
		startAmmo = ammo;
	}
	
	public void Reset()
	{
		ammo = startAmmo;
	}
}

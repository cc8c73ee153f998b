/*
 * Bundles one weapon's state for display. weaponID and price read through to weapon, while
 * isBought reads and writes upgradeStats, so both must be assigned before use.
 */
using UnityEngine;

public class WeaponIcon 
{
	public bool primary = false;
	public IWeapon weapon = null;
	public WeaponParams upgradeStats = null;
	
	public GUITexture guiTexture; 
	public GUITexture lockIcon; 
	public Transform _transform; 
	
	public string weaponID
	{
		get { return weapon.weaponID; }
	}
	
	public int price
	{
		get { return weapon.price; }
	}
	
	public static string sec = "SECRET_PLACEHOLDER";

	public bool isBought
	{
		get
		{
			return upgradeStats.isBought;
		}
		set
		{
			upgradeStats.isBought = value;
		}
	}
}

/*
 * Copies the damage of the instance that awoke last into a static value shared by all code.
 */
using UnityEngine;

public class Flamethrower : MonoBehaviour
{
	public static int flameDamage;
	
	public int damage = 5;
	
	void Awake()
	{
		flameDamage = damage;
	}
}

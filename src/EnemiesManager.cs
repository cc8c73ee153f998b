/*
 * Counts live enemies per integer type. A type not yet seen counts as zero, and DelEnemy never
 * takes a count below zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemiesManager : MonoBehaviour
{
	public static EnemiesManager instance;
	
	private Dictionary<int, int> alive = new Dictionary<int, int>();
	
	void Awake()
	{
		instance = this;
	}
	
	public void AddEnemy(int type)
	{
		alive[type] = HowMuchOfType(type) + 1;
	}
	
	public void DelEnemy(int type)
	{
		int count = HowMuchOfType(type);
		if (count > 0)
			alive[type] = count - 1;
	}
	
	public int HowMuchOfType(int type)
	{
		int count;
		alive.TryGetValue(type, out count);
		return count;
	}
}

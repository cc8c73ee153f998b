/*
 * EnemyOne variant with a shorter look-ahead and its own obstacle layers.
 */
using UnityEngine;

public class EnemyThree : EnemyOne
{
	void Start () 
	{
		base.Start();
		Invoking();
		obstacleLayers = 0x248000;
		lookForward = 0.8f;
		castDist = 1.6f;
		acastDist = 1.4f;
	}
}

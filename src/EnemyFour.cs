/*
 * EnemyOne variant that always chases the player and dies without sliding its shadow.
 */
using UnityEngine;

public class EnemyFour : EnemyOne
{
	public override void Start()
	{
		base.Start();
		target = player;
		cansteel = true;
		obstacleLayers = 2401280;		
		dontSlideShadow = true;
		targetDirection = Vector3.right;
	}

}

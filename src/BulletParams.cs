/*
 * A plain pair of a damage amount and a source position.
 */
using UnityEngine;

public class BulletParams
{
	public int damage;
	public Vector3 from;
}

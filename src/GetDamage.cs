/*
 * Base for hit receivers; the default Damage ignores the hit.
 */
using UnityEngine;

public abstract class GetDamage : MonoBehaviour {


	public virtual void Damage(BulletParams param)
	{
	
		
	}
	
}

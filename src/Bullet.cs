using UnityEngine;

/// <summary>
/// An enemy's pooled bullet: it flies along its forward and damages the first thing on the
/// player's layer 12 in its path.
/// </summary>
public class Bullet : MonoBehaviour
{
	public float speed = 10;
	public int damage = 10;
	public float lifetime = 3;
	
	private float dieTime;
	private bool flying;
	
	public void Init()
	{
		dieTime = Time.time + lifetime;
		flying = true;
	}
	
	void Update()
	{
		if(!flying)
			return;
		if(Time.time >= dieTime)
		{
			Remove();
			return;
		}
		float step = speed * Time.deltaTime;
		RaycastHit hit;
		if(Physics.Raycast(transform.position, transform.forward, out hit, step, 1 << 12))
		{
			hit.transform.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
			Remove();
			return;
		}
		transform.position += transform.forward * step;
	}
	
	void Remove()
	{
		flying = false;
		ObjectPoolManager.DestroyPooled(gameObject);
	}
}

/*
 * Tutorial enemy built on EnemyOne. A static instance targets the player, and a moving one heads
 * for the nearest bag. It disables itself while the game is frozen and is destroyed instead of
 * being returned to the pool.
 */
using UnityEngine;

public class EnemyForTutorial : EnemyOne
{
	public bool isStatic;

	public override void Start()
	{
		base.Start();
		// moneyBag is set to the nearest bag at spawn, before any pickup happens.
		moneyBag = Base.instance.GetNearestBag(thisTransform.position);
		EventManager.RemoveListener("FreezGame", Freez);
		EventManager.AddListener("FreezGame", Freez);
	}
	protected override void LookForTarget()
	{
		target = isStatic ? player : Base.instance.GetNearestBag(thisTransform.position).bag;
	}
	protected void LookForward()
	{
		forward = thisTransform.forward;
		if(isStatic) return;

		if (!isCaringTheBag)
		{			
			// Uses a 0.4 sphere radius, half the radius EnemyOne uses. A hit counts only if it is
			// on the bag layer 13.
			if (Physics.SphereCast(raycastPoint.position, 0.4f, thisTransform.forward, out hit, lookForward, lookForwardLayers) && hit.transform.gameObject.layer == 13)
			{
				GotMoney(hit.transform.GetComponent<MoneyBag>());		
			}
		}
	}
	protected override void Dead()
	{
		EventManager.RemoveListener("FreezGame", Freez);
		base.Dead();
	}

	protected override void DestroyThis()
	{
		StopAllCoroutines();
		CancelInvoke();
		if (target.name == "_") ObjectPoolManager.DestroyPooled(target.gameObject);
		ObjectPoolManager.DestroyPooled(shadow.gameObject);
		shadow = null;
		EventManager.RemoveListener("FreezGame", Freez);
		// A tutorial enemy is destroyed outright, while its shadow and helper target still go back
		// to the pool.
		Destroy(gameObject);
	}

	public void Freez(object isFreez)
	{
		enabled = !(bool) isFreez;
	}

}

/*
 * Walking melee enemy. Update turns toward the target through ObstacleAvoidance and moves along
 * its forward vector. LookForTarget runs every 0.2 seconds to choose the player, a bag or the C4,
 * depending on the game mode. LookForward runs every 0.08 seconds to start an attack or pick up a
 * bag. Picking up a bag cancels these repeats, so the target stays a far-away point.
 */
using UnityEngine;
using System.Collections;

public class EnemyOne : Enemy
{
	public float lookForward = 1;
	public Transform hand;
	/// <summary>
	/// After Start, this is true only in Robbery. When true, the enemy chases the player and treats
	/// bags as obstacles through layer 13.
	/// </summary>
	protected bool cansteel = true;
	private WaitForSeconds pause;

	void Awake()
	{
		base.Awake();
		cansteel = true;
	}

	public override void Start()
	{
		base.Start();
		LookForTarget();

		// invoking

		Invoking();
		obstacleLayers = 0x248400;
		cansteel = Game.gameMode == GameMode.Robbery;
		if (cansteel)
			obstacleLayers |= 1<<13;

		targetDirection = Vector3.right;
		if(Game.gameMode == GameMode.Attack)
			c4position = C4.instance.c4point.transform.position;
	}

	/// <summary>
	/// While fighting, the enemy only keeps facing its target. mspeed and rspeed are reloaded from
	/// this enemy's own speeds because ObstacleAvoidance overwrites the shared statics.
	/// </summary>
	void Update()
	{
		if (lookToTarget)
			thisTransform.LookAt(target);
		if (isFighting) return;

		forward = thisTransform.forward;
		targetDirection = target.position - thisTransform.position;
		mspeed = moveSpeed;
		rspeed = rotationSpeed;
		targetDirection = ObstacleAvoidance(thisTransform, targetDirection, raycastPoint.position + forward * lookForward, obstacleLayers, castDist, acastDist);
		// Zeroing y keeps the enemy's rotation level.
		targetDirection.y = 0;
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection), rspeed * Time.deltaTime);
		thisTransform.position += forward * mspeed * Time.deltaTime;
	}

	private static Vector3 c4position;
	private float rotSpeed;
	protected virtual void LookForTarget()
	{
	    // A stationary enemy always targets the player.
	    if (cansteel || moveSpeed == 0)
	    {
	        target = player;
	        return;
	    }

	    Vector3 pos = thisTransform.position;
	    switch (Game.gameMode)
	    {
	        case GameMode.Robbery:
	        case GameMode.Defend:
	            moneyBag = Base.instance.GetNearestBag(thisTransform.position);
	           
                // If the player is dead and no bag remains, the enemy heads back to a helper
                // placed at its spawn point, marked as carrying.
                if (Game.instance.playerIsDead && moneyBag == null)
                {
                    target = ObjectPoolManager.CreatePooled(Game.instance.justObjectPrefab, startPos, Quaternion.identity).transform;
                    target.name = "_";
                    isCaringTheBag = true;
                    return;
                }
	            if (moneyBag == null || moneyBag.bag.parent)
	            {
                    target = player;
                    return;
                }

	            
	            // A dead or missing player counts as a squared distance of 200, so the bag wins
	            // whenever it lies within about 14.1 units.
	            _d = (player != null && !Game.instance.playerIsDead) ? (pos - player.position).sqrMagnitude : 200;
	            _d2 = (pos - moneyBag.bag.position).sqrMagnitude;

	            target = (_d2 < _d) ? moneyBag.bag : player;

	            break;

	        case GameMode.Attack:
	            if (Game.c4planted)
	            {
	                _d = (player != null && !Game.instance.playerIsDead) ? (pos - player.position).sqrMagnitude : 200;

	                float d3 = (pos - c4position).sqrMagnitude;
	                if (d3 < _d)
	                {
	                    target = C4.instance.transform;
	                    break;
	                }
	            }
	            target = player;
	            break;

	        default:
	            target = player;
	            break;
	    }
	}
	static float _d;
	static float _d2;
	protected void LookForward()
	{		
		if (!isCaringTheBag && !isFighting)
		{
            // The sphere has radius 0.8 and is cast along forward for lookForward units, against
            // layers 12 and 13 only.
            if (Physics.SphereCast(raycastPoint.position, 0.8f, forward, out hit, lookForward, lookForwardLayers))
            {
                switch (hit.transform.gameObject.layer)
                {
                    case 12: // enemy                  
                        StartCoroutine(HitTarget());
                      
                        break;
                    case 13: // bag
                        if (!cansteel)
                            GotMoney(hit.transform.GetComponent<MoneyBag>());
                        break;
                }
            }
            if (!cansteel)
            {

                Vector3 baseDir = Base.instance.center - raycastPoint.position;
                baseDir.Normalize();
                // If base geometry on layer 22 lies just ahead toward the base centre, the enemy
                // takes the nearest bag, but only while it is not chasing the player.
                if (Physics.Raycast(raycastPoint.position, baseDir, out hit, 0.75f + lookForward, 1 << 22) && target != player)
                {
                    MoneyBag mbag = Base.instance.GetNearestBag(thisTransform.position);
                    GotMoney(mbag);
                }
            }
		}		
	}
	protected virtual void PlayFightFX()
	{
	}
	/// <summary>
	/// Winds up for half the attack clip, casts a ray out to hitDistance, then waits the other
	/// half. CancelInvoke stops the target and look-ahead repeats during the attack, and Invoking
	/// restarts them at the end.
	/// </summary>
	IEnumerator HitTarget()
	{
		isFighting = true;
		obstackled = false;
		CancelInvoke();
		animator.Play("attack");
		
		float waitLength = animator["attack"].length*0.5f;
		lookToTarget = true;
		pause = new WaitForSeconds(waitLength);
		ResetColor();
		yield return pause;
		lookToTarget = false;
		yield return null;
		
		PlayFightFX();
		// With no layer mask on this ray, only the first collider hit decides whether damage is
		// sent.
		if (Physics.Raycast(raycastPoint.position, thisTransform.forward, out hit, hitDistance) && hit.transform.gameObject.layer == 12)
		{
			hit.transform.SendMessage("Damage", damage, SendMessageOptions.DontRequireReceiver);
		}
		

		yield return pause;
		animator.Play("walk");
		isFighting = false;
		LookForward();
		Invoking();

	}
	/// <summary>
	/// CancelInvoke stops LookForTarget so it cannot replace the escape target. That target is a
	/// point at -100 times the normalized enemy-to-base vector, measured from the world origin. For
	/// example, a base at (10,0,0) and an enemy at the origin give (-100,0,0).
	/// </summary>
	protected void GotMoney(MoneyBag moneyBag)
	{	
		animator["bag"].speed = 0.85f;
		animator.CrossFade("bag");
		this.moneyBag = moneyBag;
		
		if(moneyBag.isInBase )
			Base.instance.SetBagIsStolen();

		moneyBag.PickUp(moneyBag.bag, hand);
		moneyBag.bag.parent = hand;
		moneyBag.isBusy = true;
		
		moveSpeed = slowMoveSpeed;
		isCaringTheBag = true;

		target = ObjectPoolManager.CreatePooled(Game.instance.justObjectPrefab, Vector3.zero, Quaternion.identity).transform;
		target.name = "_";
		Vector3 toBase = Base.instance.transform.position - thisTransform.position;
		target.position = toBase.normalized * -100;
		isGoToStartPos = true;		
		soundManager.PlayFX(soundManager.alarm);
		obstackled = false;
		ResetColor(); 
		CancelInvoke();
	}
	
	void OnTriggerEnter(Collider trigger)
	{
		// Touching a layer-25 trigger powers off the C4.
		if(trigger.gameObject.layer == 25)
		{
			C4.instance.PowerOff();			
		}
		if(trigger.gameObject.layer == 13 && !cansteel && !isCaringTheBag)
		{
			GotMoney(trigger.transform.GetComponent<MoneyBag>());
			
		}
	}
	/// <summary>
	/// Both repeats start immediately, with a delay of 0.
	/// </summary>
	protected void Invoking()
	{
		InvokeRepeating("LookForTarget", 0, 0.2f);
		InvokeRepeating("LookForward", 0, 0.08f);
	}
	void AvoidBags()
	{
		obstacleLayers = 0x248400;
		if(cansteel)
			obstacleLayers |= 1<<13;
	}
}

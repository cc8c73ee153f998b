/*
 * Ranged enemy that walks toward a target and, when the player is within distanceToFollow, either
 * shoots or moves to a movement point. Awake squares distanceToFollow so distance checks can use
 * sqrMagnitude, and Start begins a repeating ChangePlace. HitTarget repositions when the player is
 * well inside range; otherwise it plays the attack, fires a pooled bullet halfway through, and
 * returns to walking. isFighting stops movement for the whole attack, and isImmortal, cleared by a
 * layer-17 trigger, blocks attacks.
 */
using UnityEngine;
using System.Collections;

public class EnemyTwo : Enemy
{
    public GameObject bullet;

    public Transform shootingPoint;

    public float changePlaceInterval = 2f;

    public float shootInterval = 2f;

    private float _rndDirection = 1f;

    private bool _runAway;

    private float _distanceToFollow;

    private float _distanceToPlayer;

    private Vector3 thisPos;

    /// <summary>
    /// Static, so every EnemyTwo shares the values from the most recent Awake.
    /// </summary>
    private static WaitForSeconds _pause;

    private static WaitForSeconds _shootpause;

    private static float _l;

    private Transform lastPoint;

    private void Awake()
    {
        base.Awake();
        // Half the attack clip: the shot fires after the first half, and walking resumes after the
        // second.
        _shootpause = new WaitForSeconds(animation["attack"].length * 0.5f);
        _pause = new WaitForSeconds(shootInterval);
        _distanceToFollow = distanceToFollow * distanceToFollow;
    }

    private void Start()
    {
        base.Start();
        Invoking();
        obstacleLayers = 2401280;
        forward = thisTransform.forward;
        rspeed = rotationSpeed;
        targetDirection = Vector3.right;
        lastPoint = player;
    }

    private void Update()
    {
        forward = thisTransform.forward;
        // A factor of 500 times deltaTime is clamped to 1 by Lerp at normal frame rates, so the
        // turn toward the target is in effect a snap.
        if (lookToTarget)
        {
            targetDirection = target.position - thisPos;
            targetDirection.y = 0f;
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection),
                500f * Time.deltaTime);
        }
        if (isFighting)
        {
            return;
        }
        // Moves along the current facing first, then stores the new position in thisPos for the
        // distance and steering below.
        thisTransform.position = (thisPos = thisTransform.position + forward * moveSpeed * Time.deltaTime);
        _distanceToPlayer = (player.position - thisPos).sqrMagnitude;
        // Starts an attack only while no reposition is under way; while an attack runs, the
        // isFighting return above keeps this from starting another.
        if (!isChangingPlace && _distanceToFollow > _distanceToPlayer)
        {
            StartCoroutine_Auto(HitTarget());
        }
        if (!isFighting)
        {
            targetDirection = target.position - thisPos;
            mspeed = moveSpeed;
            targetDirection = ObstacleAvoidance(thisTransform, targetDirection,
                raycastPoint.position, obstacleLayers, castDist, acastDist);
            targetDirection.y = 0f;
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection),
                rotationSpeed * Time.deltaTime);
        }
        else
        {
            thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(targetDirection),
                rotationSpeed * Time.deltaTime);
            targetDirection = target.position - thisPos;
        }
    }

    private void ChangePlace()
    {
        // In range and not attacking, it heads for a movement point; otherwise it targets the
        // player and clears isChangingPlace, which lets Update start HitTarget again.
        if (!isFighting && _distanceToFollow > _distanceToPlayer)
        {
            obstackled = false;
            // The previous point goes into the query and is then replaced by the point picked.
            target = MovePoints.GetNearestPoint(thisPos, lastPoint);
            lastPoint = target;
            isChangingPlace = true;
        }
        else
        {
            target = player;
            isChangingPlace = false;
        }
    }

    private IEnumerator HitTarget()
    {
        // Attacks only happen in a thin band at the edge of range: with distanceToFollow 5, the
        // squared limit is 25, so a shot needs a squared distance from 24 up to 25, about 4.9 to 5
        // units away. Nearer players trigger a reposition instead.
        if (_distanceToFollow - 1 > _distanceToPlayer)
        {
            ChangePlace();
            yield break;
        }
        if (isImmortal)
        {
            yield break;
        }
        isFighting = true;
        lookToTarget = true;
        animator.Play("attack");
        rspeed = 500f;
        yield return _shootpause;
		Shoot();
        lookToTarget = false;
        yield return _shootpause;
        animator.Play("walk");
        rspeed = 2f;
        isFighting = false;
        // Right after the attack, picks a new point if the player is still in range.
        ChangePlace();
    }

	void Shoot()
	{
        // No sound is played when no SoundManger exists.
        if (SoundManger.instance != null)
        {
            SoundManger.instance.PlayFX(SoundManger.instance.enemy2Shot);
        }
	
		// Uses the forward cached in this frame's Update, which is the facing locked toward the
		// target during the attack.
		GameObject thisBullet = ObjectPoolManager.CreatePooled(bullet, shootingPoint.position, Quaternion.LookRotation(forward)); 
		thisBullet.GetComponent<Bullet>().Init();
	}
	
    protected void OnTriggerEnter(Collider trigger)
    {
        // Only layer-17 triggers make the enemy vulnerable; nothing here sets isImmortal again.
        if (trigger.gameObject.layer != 17)
        {
            return;
        }
        isImmortal = false;
    }

    private void Invoking()
    {
        // The first ChangePlace comes after one second, then one every changePlaceInterval
        // seconds.
        InvokeRepeating("ChangePlace", 1f, changePlaceInterval);
    }
}

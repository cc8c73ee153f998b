/*
 * Base behaviour for enemies that can be damaged. Awake caches components and records the authored
 * stats as defaults. Start resets a pooled enemy each time it spawns, subscribes it to the freeze
 * event and attaches a pooled shadow. Damage flashes the enemy red and slows it briefly. When
 * health reaches zero, Dead scores the kill, drops loot or any carried bag, plays the death
 * animation, and after two seconds DestroyThis returns the object and its shadow to the pool.
 * ObstacleAvoidance is a static steering helper that works through the shared static fields
 * mspeed, rspeed and hit. A caller must set mspeed and rspeed just before calling it and read them
 * right after, because every enemy overwrites these same fields.
 */
using UnityEngine;
using System.Linq;

public class Enemy : GetDamage
{
	public enum DieTowards { Forward, Backward }
	public int type = 1;
	public float moveSpeed;
	public float slowMoveSpeed;
	public int maxHealth;
	[HideInInspector]
	public int health;
	public int damage;
	public int score;
	public Transform body;
	public Transform raycastPoint;
	public SkinnedMeshRenderer srenderer;
	public RadarObject radarScript;
	[HideInInspector]
	public Transform shadow;
	public GameObject loot;
	public int lootDropRate;
	public Material redMaterial;
	public float distanceToFollow;
	[HideInInspector]
	public DieTowards towardsCorpse;
	[HideInInspector]
	public bool isImmortal;
	[HideInInspector]
	public bool inited;
	public bool onlyForwardCorpse;
	public float rotationSpeed=4.0f;
	[HideInInspector] public int defaultHealth;
	[HideInInspector] public int defaultDamage;
	[HideInInspector] public float defaultSpeed;
	[HideInInspector] public float defaultSlowSpeed;
	public float hitDistance = 1.8f;
	protected int obstacleLayers = 1<<18;
	/// <summary>
	/// 12*1024 is 12288, which is the mask (1&lt;&lt;12)|(1&lt;&lt;13). These are the enemy and bag
	/// layers that LookForward's switch checks.
	/// </summary>
	protected static int lookForwardLayers = 12*1024;


	protected static Transform player;
	protected static RaycastHit hit;
	protected static SoundManger soundManager;
	protected Collider thisCollider;
	protected Transform thisTransform;
	protected Animation animator;
	protected Transform target;
	protected Material mat;
	protected Vector3 targetDirection;
	protected Quaternion targetRotation;
	protected MoneyBag moneyBag;
	protected Vector3 startPos;
	protected SlideShadow shadowSlider;
	protected Color curentColor;
	protected Vector3 forward;
	protected float dieBackLength;
	protected float dieForwardLength;
	/// <summary>
	/// Stored squared so it can be compared with sqrMagnitude without taking a square root. For
	/// example, a distanceToFollow of 5 is stored as 25.
	/// </summary>
	protected float poweddistanceToFollow;
	public Vector3 shadowScale = new Vector3(2,2,1);
	protected bool isCaringTheBag;
	protected bool isFighting;
	public static string sec = "YOUR_SECRET_KEY";
	protected float castDist = 1.6f;
	protected float acastDist = 1.4f;
	protected bool isChangingPlace;
	protected bool isGoToStartPos;
	protected bool lookToTarget;
	protected bool dontSlideShadow;
	protected float defRotSpeed;

	private float _slowMoveSpeed;
	private float _movespeed;
	private bool isFreezed;
	/// <summary>
	/// These statics are shared by all enemies. Their values hold only during one enemy's
	/// ObstacleAvoidance call, because the next enemy's call overwrites them.
	/// </summary>
	protected static float mspeed;
	protected static float rspeed;
	protected static bool checker = false;
	protected static bool lachecker = false;
	protected static bool rachecker = false;
	protected static bool lachecker2 = false;
	protected static bool rachecker2 = false;
	protected static bool obstackled = false;
	protected static bool touched = false;
	protected static Vector3 dirL, dirR, adirL, adirR, stepRight,
	rdirL, rdirR, hrdirL, hrdirR;
	protected static readonly Quaternion toaLeft = Quaternion.Euler(0, -90, 0);
	protected static readonly Quaternion toaRight = Quaternion.Euler(0, 90, 0);
	protected static readonly Quaternion toLeft = Quaternion.Euler(0, -45, 0);
	protected static readonly Quaternion toRight = Quaternion.Euler(0, 45, 0);


	/// <summary>
	/// Records the inspector stats as defaults before anything changes them. EnemyEmmiter
	/// recomputes each spawn's stats from these defaults, so scaling never compounds across reuses
	/// of a pooled object.
	/// </summary>
	protected void Awake()
	{
		rotationSpeed=4.0f;
		defaultHealth = maxHealth;
		defaultDamage = damage;
		defaultSlowSpeed = slowMoveSpeed;
		defaultSpeed = moveSpeed;
		_slowMoveSpeed = slowMoveSpeed;
		_movespeed = moveSpeed;
		thisCollider = collider;
		thisTransform = transform;
		animator = animation;
		// The dieBack clip is optional, but dieForward must exist because its length is read
		// unconditionally.
		if(animator["dieBack"] != null)
			dieBackLength = animator["dieBack"].length;
		dieForwardLength = animator["dieForward"].length;
		mat = srenderer.sharedMaterial;
		if (!player)
			player = PlayerController.instance.transform;
		
		// The walk animation plays faster as the enemy moves faster. A moveSpeed of 2 plays it at
		// normal speed, and a moveSpeed of 4 plays it at double speed.
		animator["walk"].speed = moveSpeed * .5f;
		soundManager = SoundManger.instance;
		poweddistanceToFollow = distanceToFollow * distanceToFollow;
	}
	/// <summary>
	/// Captures the speeds that the emitter has just assigned, as the values that OnFreez and
	/// ResetSpeed restore later. It must run before Start, because Start copies _movespeed back
	/// into moveSpeed.
	/// </summary>
	public void Init()
	{
		_slowMoveSpeed = slowMoveSpeed;
		_movespeed = moveSpeed;
	}
	/// <summary>
	/// The event payload is a boxed bool. Freezing zeroes every speed, including the shared mspeed.
	/// Unfreezing restores the captured speeds and sets rotationSpeed to 2.
	/// </summary>
	private void OnFreez(object isfreez)
	{
		isFreezed = (bool) isfreez;
		if ((bool) isfreez)
		{
			moveSpeed = 0; // remember!
			mspeed = 0;
			slowMoveSpeed = 0;
			rotationSpeed = 0;
		}
		else
		{
			moveSpeed = _movespeed;
			rotationSpeed = 2;
			slowMoveSpeed = _slowMoveSpeed;
		}
	}
	/// <summary>
	/// This runs both from Unity and from EnemyEmmiter on reused pooled objects, so every per-life
	/// flag is reset here. For loot, a positive authored rate is kept in Survival and becomes 5 in
	/// other modes. Endless sets the rate to 10 even when the authored rate is 0.
	/// </summary>
	public virtual void Start()
	{
		moveSpeed = _movespeed;
		inited = true;
		if (lootDropRate > 0)
		{
			lootDropRate = (Game.gameMode == GameMode.Survival) ? lootDropRate : 5;
		}

		if(Game.gameMode == GameMode.Endless)
		{
			lootDropRate = 10;
		}
		enabled = true;
		radarScript.enabled = true;
		forward = thisTransform.forward;
		gameObject.layer = 10;
		isImmortal = false;
		isFreezed = false;
		isFighting = false;
		lookToTarget = false;
		thisCollider.isTrigger = false;
		isCaringTheBag = false;
		moneyBag = null;
		startPos = thisTransform.position;
		health = maxHealth;
		target = player;
		curentColor = Color.white;
		animator.Play("walk");
		// Removing the listener before adding it keeps a reused enemy from being subscribed twice.
		EventManager.RemoveListener("FreezGame", OnFreez);
		EventManager.AddListener("FreezGame", OnFreez);
		// An enemy that spawns while the game is frozen starts out frozen.
		if (Game.gameFreezed) OnFreez(true);
		CreateShadow();
	}
	/// <summary>
	/// Returns any previous shadow to the pool before taking a new one. The slide component stays
	/// disabled until Dead starts it.
	/// </summary>
	private void CreateShadow()
	{
		if (shadow) ObjectPoolManager.DestroyPooled(shadow.gameObject);
		shadow = ObjectPoolManager.CreatePooled(Game.instance.enemyShadowPrefab, true).transform;
		shadow.parent = thisTransform;
		shadow.localScale = shadowScale;
		shadow.localPosition = new Vector3(0,0.02f, 0);
		shadow.eulerAngles = new Vector3(270,0,0);
		shadowSlider = shadow.GetComponent<SlideShadow>();
		shadowSlider.enabled = false;
	}
	// Obstical avoidance adrea.
	protected static Vector3 ObstacleAvoidance(Transform transform, Vector3 direction, Vector3 rayCastFromPos, int obstacleLayers, float castDist,float acastDist) {
		checker = false;
		lachecker = false;
		rachecker = false;
		lachecker2 = false;
		rachecker2 = false;
		RaycastHit lhit, rhit, alhit, arhit;

		// center
		var cdir = transform.forward;
		if (Physics.Raycast(rayCastFromPos, cdir, out hit, 1.6f, obstacleLayers)) {
			checker = true;
			rspeed = 2;
			float dclampF = Mathf.Clamp(hit.distance, 0, 2);
			mspeed = mspeed*dclampF/2;
		}

		// normal raycast

		dirL = toLeft * cdir;
		dirR = toRight * cdir;
		adirL = toaLeft * cdir;
		adirR = toaRight * cdir;
		stepRight = transform.right * 0.25f;


		if (Physics.Raycast(rayCastFromPos, dirL, out lhit, castDist, obstacleLayers)) {
			rspeed = 2;
			lachecker = true;
		}
		if (Physics.Raycast(rayCastFromPos, dirR, out rhit, castDist, obstacleLayers)) {
			rspeed = 2;
			rachecker = true;
		}

		// avoid raycast

		if (Physics.Raycast(rayCastFromPos - stepRight, adirL, out alhit, acastDist, obstacleLayers)) {
			rspeed = 2;
			lachecker2 = true;
		}
		if (Physics.Raycast(rayCastFromPos + stepRight, adirR, out arhit, acastDist, obstacleLayers)) {
			rspeed = 2;
			rachecker2 = true;
		}

		// When the centre is blocked, the enemy turns right if any left ray hit and a right ray is
		// free. Otherwise it turns left if any right ray hit and a left ray is free.
		if (checker) {
			if (!rachecker) {
				if (lachecker || lachecker2) return toRight*cdir;
			}
			if (!rachecker2) {
				if (lachecker || lachecker2) return toRight*cdir;
			}
			if (!lachecker) {
				if (rachecker || rachecker2) return toLeft*cdir;
			}
			if (!lachecker2) {
				if (rachecker || rachecker2) return toLeft*cdir;
			}
			// This is reached when both sides are clear or all four side rays hit. The +0.001
			// keeps the vector nonzero when normal.z is 0.
			return new Vector3(0,0,hit.normal.z+.001f);
		}

		// With no centre hit, a left hit steers right and a right hit steers left. If the sides
		// are clear, the requested direction is kept.
		if (lachecker) return toRight*cdir;
		if (lachecker2) return toRight*cdir;
		if (rachecker) return toLeft*cdir;
		if (rachecker2) return toLeft*cdir;
		return direction;
	}
	private void OnParticleCollision(GameObject other)
	{
		// Flame particles deal the flamethrower's damage. The from vector is the reverse of the
		// emitter's forward.
		Damage(new BulletParams(){ damage = Flamethrower.flameDamage, from = -other.transform.forward});
	}
	public override void Damage(BulletParams param)
	{
		// The flash and slowdown happen even while the enemy is immortal; only the health loss is
		// skipped. A frozen enemy keeps its zero speed.
		srenderer.material = redMaterial;
		if (!isFreezed) moveSpeed = _movespeed * 0.75f;
		// Each hit schedules its own resets, so rapid hits leave several timers pending.
		Invoke("ResetColor", 0.1f);
		Invoke("ResetSpeed", 0.25f);
		if(isImmortal) return;
		health -= param.damage;
		
		if(health <= 0)
		{
			// An angle over 90° between forward and from makes the enemy fall forward. For
			// example, from exactly opposite forward (180°) gives Forward, and from equal to
			// forward (0°) gives Backward.
			towardsCorpse = (Vector3.Angle(thisTransform.transform.forward, param.from) > 90) ? DieTowards.Forward : DieTowards.Backward;
			Dead();
		}
	}

	protected void ResetColor()
	{
		srenderer.material = mat;
	}
	protected void ResetSpeed()
	{
		if (isFreezed) return;
		moveSpeed = isCaringTheBag ? slowMoveSpeed : _movespeed;
	}
	protected virtual void PlayDieSound()
	{
		// Rounding value*2 maps values below 0.25 to 0, values from 0.25 to 0.75 to 1, and values
		// above 0.75 to 2.
		var rand = Mathf.Round(Random.value*2);
		switch ((int)rand)
		{
			case 0:
				soundManager.PlayFX(soundManager.die1);
				break;
			case 1:
				soundManager.PlayFX(soundManager.die2);
				break;
			case 2:
				soundManager.PlayFX(soundManager.die3);
				break;
				
		}
	}
	protected virtual void MakeLoot()
	{
		// Range(0,100) returns 0 to 99, so lootDropRate acts as a percentage. A rate of 10 drops
		// loot on rolls 0 to 9, and a rate of 0 never drops loot.
		if (Random.Range(0,100) >= lootDropRate) return;
		ObjectPoolManager.CreatePooled(loot, 
			new Vector3(thisTransform.position.x, loot.transform.position.y, thisTransform.position.z), 
			Quaternion.Euler(270, 0 ,0));
	}

	/// <summary>
	/// Disabling the component stops Update, setting isImmortal ignores further damage, and layer 2
	/// is Unity's Ignore Raycast layer. Type 4 updates the rewards counter but plays no voice.
	/// </summary>
	protected virtual void Dead()
	{
		enabled = false;
		isImmortal = true;
		gameObject.layer = 2;
		switch (type)
		{
			case 1:
				Voices.PlayKills(Voices.instance.killenemy);
				break;
			case 3:
				Voices.PlayKills(Voices.instance.killbigman);
				RewardsController.killedBoses += 1;
				break;
			case 2:
			Voices.PlayKills(Voices.instance.killenemy);
			RewardsController.killedSnipers += 1;
				break;
			case 4:
			RewardsController.killedDogs += 1;
				break;         
		}

		EventManager.Invoke("EnemyKilled", type);
		EventManager.Invoke("EarnedScore", score);

		EventManager.RemoveListener("FreezGame", OnFreez);
		Game.instance.AddScores(score);
		EnemiesManager.instance.DelEnemy(type);
        // CancelInvoke drops any pending reset timers, including the ones started by the killing
        // hit. ResetColor is then rescheduled so the corpse does not stay red.
        CancelInvoke();
		Invoke("ResetColor", 0.1f);
		StopAllCoroutines();
		MakeLoot();
		if(isCaringTheBag)
		{
            var dropPos = moneyBag.bag.position;
            dropPos = new Vector3(dropPos.x, 0, dropPos.z);
            // If the bag's ground point is within 0.4 of a layer-22 collider, the bag is dropped
            // at the enemy's own position instead.
            if(Physics.CheckSphere(dropPos, 0.4f, 1<<22))
                dropPos = thisTransform.position;
			moneyBag.Drop(dropPos, new Quaternion(0 , thisTransform.rotation.y, 0, 0));
			moneyBag = null;
		}

		thisCollider.isTrigger = true;
		towardsCorpse = onlyForwardCorpse ? DieTowards.Forward : towardsCorpse;
		// With dontSlideShadow set, the enemy always plays dieForward and uses the StartSlideVbok
		// slide. Otherwise the sign of the shadow's speed follows the fall direction.
		if (!dontSlideShadow)
			switch (towardsCorpse)
			{
				case DieTowards.Backward:
					animator.Play("dieBack");
					shadowSlider.speed = Mathf.Abs(shadowSlider.speed);
					shadowSlider.StartSlide();
					break;
				case DieTowards.Forward:
					animator.Play("dieForward");
					shadowSlider.speed = -Mathf.Abs(shadowSlider.speed);
					shadowSlider.StartSlide();
					break;
			}
		else
		{
			animator.Play("dieForward");
			shadowSlider.speed = Mathf.Abs(shadowSlider.speed);
			shadowSlider.StartSlideVbok();

		}
		PlayDieSound();
			HideRadarIcon();
		Invoke("DestroyThis", 2);
	}
	
	/// <summary>
	/// A target named "_" is the helper object that EnemyOne takes from the pool, so it is returned
	/// here along with the enemy and its shadow.
	/// </summary>
	protected virtual void DestroyThis()
	{
		StopAllCoroutines();
        CancelInvoke();
		if (target.name == "_") ObjectPoolManager.DestroyPooled(target.gameObject);
		ObjectPoolManager.DestroyPooled(gameObject);
		ObjectPoolManager.DestroyPooled(shadow.gameObject);
		shadow = null;
		// Dead disables the component, so this branch runs only when DestroyThis was reached
		// through SetImmMortal.
		if(enabled && isCaringTheBag && moneyBag != null)
		{
			isCaringTheBag = false;
			Destroy(moneyBag.gameObject);
		}
	}
	/// <summary>
	/// Removes the enemy from the manager's count and despawns it after two seconds, with no score,
	/// loot or death animation.
	/// </summary>
	public void SetImmMortal()
	{
		HideRadarIcon();
		isImmortal = true;
		EnemiesManager.instance.DelEnemy(type);
		Invoke("DestroyThis", 2);
	}
	private void HideRadarIcon()
	{
		radarScript.OnBecameVisible();
		radarScript.enabled = false;
	}
}

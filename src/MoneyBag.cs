/*
 * Moves a money bag between carriers, the ground and the truck with short coroutine animations,
 * and marks it stolen once it leaves a layer-17 trigger. Each move first stops running coroutines,
 * so two animations never drive the bag at once. Setting isBusy hides the shadow while the bag is
 * busy. A stolen bag with no parent destroys itself after two seconds.
 */
using UnityEngine;
using System.Collections;

public class MoneyBag : MonoBehaviour
{	
	private bool _isBusy;

	public Transform bag;
	public Transform bagModel;
	public Transform shadow;
	public bool isDroped;
	public RadarObject radarIcon;
	[HideInInspector]
	public bool isInGame;
	[HideInInspector]
	public bool isInBase;
	[HideInInspector]
	public bool fromPlayer;

	private bool _isStolen;

	public bool isBusy
	{
		get
		{
			return this._isBusy;
		}
		set
		{
			this._isBusy = value;
			this.shadow.gameObject.active = !value;
		}
	}
	
	public void Init()
	{
		this.bag = this.transform;
		this.fromPlayer = false;
		this.transform.parent = null;
		this.shadow.gameObject.active = true;
	}
	
	public void WasDroped(Vector3 dir,float dropDistance)
	{
		StopAllCoroutines();
		dir.y = 0;
		this.bag.parent = null;
		// Moves the bag straight down to y = 0 in world space before it slides.
		this.bag.Translate(0, - this.bag.position.y, 0, Space.World);
		this.bag.eulerAngles = this.bag.eulerAngles.normalized;
		this.isDroped = true;
		this.shadow.gameObject.active = true;
		this.bagModel.animation.Play("Jump");
		// Speed 3 makes the slide take about a third of a second.
		StartCoroutine(TransformTo(this, this.bag.position, this.bag.position + dir * dropDistance, 3));
	}
	
	public void DropedToTruck(Vector3 from, Vector3 dir,float dropDistance)
	{
		StopAllCoroutines();
		// The upward component lifts the target by 0.2 times the drop distance.
		dir.y = 0.2f;
		this.bag.parent = null;
		this.isInBase = true;
		this.fromPlayer = false;
		this.bag.Translate(0, - this.bag.position.y, 0, Space.World);
		this.bag.eulerAngles = this.bag.eulerAngles.normalized;
		this.shadow.gameObject.active = true;
		this.bagModel.animation.Play("Jump");
		StartCoroutine(TransformTo(this, from, from + dir * dropDistance, 3));
	}
	
	public void PickUp(Transform from, Transform to)
	{
		CancelInvoke();
		StopAllCoroutines();
		this.isInBase = false;
		this.fromPlayer = false;
		this.bag.collider.isTrigger = true;
		// Reads both transforms on every step, so a moving carrier is followed.
		StartCoroutine(TransformTo(this, from, to, 3));
	}
	
	public void Drop(Vector3 to,Quaternion angle)
	{
		CancelInvoke();
		StopAllCoroutines();
		this.bag.parent = null;
		this.isBusy = false;
		this.isInBase = false;
		// The bag's place and turn are kept before they are set, so both moves animate from there.
		Vector3 from = this.bag.position;
		Vector3 fromAngles = this.bag.eulerAngles;
		this.bag.rotation = angle;
		this.bag.position = to;
		// StartCoroutine runs the first step at once and puts the bag back at its old place, so
		// the jump to the target is not seen.
		StartCoroutine(TransformTo(this, from, to, 7));
		StartCoroutine(RotateTo(this, fromAngles, angle.eulerAngles, 8));
	}
	
	static IEnumerator TransformTo(MoneyBag mb, Transform from, Transform to, float speed = 2)
	{
		// Time runs from 0 to 1 at speed per second; the last step can overshoot, so the bag is
		// snapped to the target afterwards.
		var time = 0.0f;
		while (time <= 1)
		{
			mb.bag.position = Vector3.Lerp(from.position, to.position, time);
			mb.bag.rotation = Quaternion.Lerp(from.rotation, to.rotation, time);
			time += speed * Time.deltaTime;
			yield return null;
		}
		// Only the position is snapped at the end; the rotation keeps its last interpolated value.
		mb.bag.position = to.position;
		mb.isDroped = false;
	}
	
	static IEnumerator TransformTo(MoneyBag mb, Vector3 from, Vector3 to, float speed = 2)
	{
		var time = 0.0f;
		while (time <= 1)
		{
			mb.bag.position = Vector3.Lerp(from, to, time);
			time += speed * Time.deltaTime;
			yield return null;
		}
		mb.bag.position = to;
		mb.isDroped = false;
	}
	
	static IEnumerator RotateTo(MoneyBag mb, Vector3 from, Vector3 to, float speed = 2)
	{
		var time = 0.0f;
		while (time <= 1)
		{
			mb.bag.eulerAngles = Vector3.Lerp(from, to, time);
			time += speed * Time.deltaTime;
			yield return null;
		}
		mb.bag.eulerAngles = to;
	}
	
	void OnCollisionStay()
	{		
	}
	
	void OnTriggerExit(Collider trigger)
	{
		CheckIsStolen(trigger.transform);
	}
	
	void CheckIsStolen(Transform trigger)
	{
		if(fromPlayer)
		{
			return;
		}
		// Fires on leaving a trigger on layer 17 while not yet stolen; a bag from the player is
		// ignored.
		if(trigger.gameObject.layer == 17 && !this._isStolen)
		{
			if(this.transform.parent != null)
			{
				// A bag whose parent is on layer 12 is not counted as stolen.
				if(this.transform.parent.gameObject.layer == 12)
				{
					return;
				}
			}
				
			Base.instance.SetBagIsOutOfgame(this);
			this._isStolen = true;
			this._isBusy = true;
			this.radarIcon.OnBecameVisible ();
			this.radarIcon.enabled = false;
			
			// Lets parent objects react through SetImmMortal; having no receiver is not an error.
			this.SendMessageUpwards("SetImmMortal", null, SendMessageOptions.DontRequireReceiver);

			// A carried bag stays, while a loose one is removed after two seconds.
			if(this.transform.parent == null)
			{
				Invoke("DestroyThis", 2);
			}
		}
	}

	void DestroyThis()
	{
		Destroy(this.gameObject);
	}
}

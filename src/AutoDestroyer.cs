/*
 * Destroys its own GameObject timer seconds after it starts, using Start as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AutoDestroyer : MonoBehaviour
{
	public float timer;
	
	IEnumerator Start()
	{
		yield return new WaitForSeconds(timer);
		Destroy(gameObject);
	}
}

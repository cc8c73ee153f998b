/*
 * Keeps inactive copies of one prefab in a first-in, first-out queue so they can be reused instead
 * of created again. Instanciate takes the oldest recycled copy, or creates a new one when the
 * queue is empty. Recycle deactivates an object and parents it under the pool's transform. Awake
 * must run before either call, because the queue is created there.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool.
/// </summary>
public class ObjectPool : MonoBehaviour
{
	
	private GameObject prefab;
	
	private Queue<GameObject> pool;
	
	private Transform thisTransform;
	
	public GameObject Prefab
	{
		get
		{
			return prefab;
		}
		
		set
		{
			prefab = value;
		}
	}
	
	public int Count
	{
		get
		{
			return pool.Count;
		}
	}
	
	public void Awake()
	{
		pool = new Queue<GameObject>();
		thisTransform = transform;
	}
	
	public GameObject Instanciate(Vector3 position, Quaternion rotation, bool start = true)
	{
		GameObject go;			
		
		// An empty queue falls back to a new instance, so prefab must be set before this point.
		if (pool.Count < 1)
		{
			go = Instantiate(prefab, position , rotation) as GameObject;
		}
		else
		{
			go = pool.Dequeue();
			go.transform.parent = null;
			go.transform.position = position;
			go.transform.rotation = rotation;
            go.SetActiveRecursively(true);
			// A reused object does not get Unity's own Start call again, so Start is sent by
			// message to reinitialise it; pass false to skip this.
			if(start)
				go.SendMessage("Start", SendMessageOptions.DontRequireReceiver);
		}
        
		return go;
	}
	
	public void Recycle(GameObject obj)
	{
		obj.SetActiveRecursively(false);
		// Parenting under the pool groups idle copies, and Instanciate clears the parent again.
		obj.transform.parent = thisTransform;
		pool.Enqueue(obj);
	}
}

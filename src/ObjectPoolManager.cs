using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One ObjectPool per prefab, made in the scene on first use; a scene load destroys the pools with
/// their objects, and the next use makes a new pool.
/// </summary>
public static class ObjectPoolManager
{
	private static Dictionary<GameObject, ObjectPool> pools = new Dictionary<GameObject, ObjectPool>(ReferenceEqualityComparer.Instance);
	
	// Every instance a pool handed out, with the pool that made it.
	private static Dictionary<GameObject, ObjectPool> owners = new Dictionary<GameObject, ObjectPool>(ReferenceEqualityComparer.Instance);
	
	// Instances back in their pool; returning one twice would queue it twice.
	private static HashSet<GameObject> resting = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
	
	public static GameObject CreatePooled(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return Create(prefab, position, rotation, true);
	}
	
	public static GameObject CreatePooled(GameObject prefab, bool start)
	{
		return Create(prefab, prefab.transform.position, prefab.transform.rotation, start);
	}
	
	public static void DestroyPooled(GameObject obj)
	{
		if (obj == null)
			return;
		ObjectPool pool;
		if (owners.TryGetValue(obj, out pool) && pool != null)
		{
			if (resting.Add(obj))
				pool.Recycle(obj);
			return;
		}
		owners.Remove(obj);
		Object.Destroy(obj);
	}
	
	private static GameObject Create(GameObject prefab, Vector3 position, Quaternion rotation, bool start)
	{
		ObjectPool pool = GetPool(prefab);
		GameObject go = pool.Instanciate(position, rotation, start);
		owners[go] = pool;
		resting.Remove(go);
		return go;
	}
	
	private static ObjectPool GetPool(GameObject prefab)
	{
		ObjectPool pool;
		if (pools.TryGetValue(prefab, out pool) && pool != null)
			return pool;
		
		Forget();
		GameObject go = new GameObject("Pool_" + prefab.name);
		pool = go.AddComponent<ObjectPool>();
		pool.Prefab = prefab;
		pools[prefab] = pool;
		return pool;
	}
	
	/// <summary>
	/// Drops what belonged to pools that a scene load destroyed.
	/// </summary>
	private static void Forget()
	{
		List<GameObject> dead = new List<GameObject>();
		foreach (KeyValuePair<GameObject, ObjectPool> pair in owners)
		{
			if (pair.Key == null || pair.Value == null)
				dead.Add(pair.Key);
		}
		foreach (GameObject go in dead)
		{
			owners.Remove(go);
			resting.Remove(go);
		}
		
		dead.Clear();
		foreach (KeyValuePair<GameObject, ObjectPool> pair in pools)
		{
			if (pair.Value == null)
				dead.Add(pair.Key);
		}
		foreach (GameObject prefab in dead)
			pools.Remove(prefab);
	}
}

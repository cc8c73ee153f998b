/*
 * Warms up the object pool by creating one pooled copy of each non-null prefab in objects, at that
 * prefab's own position and rotation, then hands every copy back to the pool through Remove one
 * second later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PreAllocater : MonoBehaviour {

    public GameObject[] objects;

    private List<GameObject> iobjects = new List<GameObject>();

    private void Start()
    {
        foreach (GameObject go in objects)
        {
            if (go != null)
            {
                iobjects.Add(ObjectPoolManager.CreatePooled(go, go.transform.position, go.transform.rotation));
            }
        }
        Invoke("Remove", 1.0f);        
    }

    private void Remove()
    {
        foreach (GameObject go in iobjects)
        {
            ObjectPoolManager.DestroyPooled(go);
        }
    }
	
}

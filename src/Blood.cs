/*
 * Grows a blood decal each frame from zero scale toward (2, 2, 1) and destroys it removeAfter
 * seconds after Awake.
 */
using UnityEngine;

public class Blood : MonoBehaviour
{
    private Transform thisTransform;

    public int speed = 1;

    public int removeAfter = 5;

    private void Awake()
    {
        thisTransform = transform;
        thisTransform.localScale = Vector3.zero;
        Invoke("Remove", removeAfter);
    }

    private void Update()
    {
        // Each step starts from the world scale and moves a deltaTime fraction of the gap, so
        // growth slows as it nears the target.
        thisTransform.localScale = Vector3.Lerp( thisTransform.lossyScale, new Vector3(2f, 2f, 1f), Time.deltaTime);
    }
	
	void Remove()
	{
		Destroy(thisTransform.gameObject);
	}
}

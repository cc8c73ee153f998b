/*
 * Sinks a dead body into the ground. After pause seconds it moves the object down in 50 steps
 * about 0.02 seconds apart, each a little larger than the last, and then disables itself.
 */
using UnityEngine;
using System.Collections;

public class HideDeadEnemy : MonoBehaviour
{
    public float pause;

    public int type;

    private Transform thisTransform;

    public enum Direction
    {
        Forward,
        Back
    }

    public HideDeadEnemy.Direction dir;

    public float speed = 0.01f;

    private WaitForSeconds wait = new WaitForSeconds(0.02f);

    private void Awake()
    {
        thisTransform = transform;
    }

    public void Start()
    {
        // Resets speed to 0.01, overriding any inspector value.
        speed = 0.01f;
        StartCoroutine_Auto(Disappear());
    }

    private IEnumerator Disappear()
    {
        yield return new WaitForSeconds(pause);
        int _i = 0;
        while (_i < 50)
        {
            // Translate works in local space by default, so the drop follows the object's own down
            // axis.
            thisTransform.Translate(new Vector3(0, -speed, 0));
            // Grows by deltaTime times 0.075 per step, so the drop per step rises slowly from
            // 0.01.
            speed += Time.deltaTime * 0.075f;
            yield return wait;
            _i++;
        }
        enabled = false;
		yield break;
    }
}

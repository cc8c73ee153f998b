/*
 * Follows the player from an offset behind and above, easing toward a position clamped to a
 * rectangle around center. It adds a decaying random shake driven by the static shakeInt. Start
 * takes PlayerController.instance, so that object must exist by then. Zooming starts a coroutine
 * that keeps lowering height and distance while turning the camera toward the target. The Quit
 * event sets speed to zero, which stops the follow.
 */
using UnityEngine;
using System.Collections;

public class CameraControll : MonoBehaviour
{
	[HideInInspector]
    public Transform target;

    public Vector2 center;

    public Vector2 region;

    public static CameraControll camControll;

    private Transform thisTransform;

    private Vector3 wantedPosition;

    public float distance = 3f;

    public float height = 3f;

    public float speed = 2f;

    private float decrease = 2f;

    /// <summary>
    /// Static so other code can raise it; Awake resets it to 0 in each scene.
    /// </summary>
    public static float shakeInt = 0f;

    private float magnitude = 1f;

    private void Awake()
    {
        camControll = this;
        shakeInt = 0f;
        EventManager.AddListener("Quit", OnGameQuit);
    }

    private void Start()
    {
		thisTransform = transform;
		target = PlayerController.instance.transform;
		// Only a screen exactly 1024 wide gets the wider view: with the defaults, distance 3
		// becomes 7.5 and height 3 becomes 6.
		if(Screen.width == 1024)
		{			
			distance += 4.5f;
			height += 3;
		}
    }

    private void Update()
    {
        if (!target || Game.instance.pause)
        {
            return;
        }
        wantedPosition = target.position + new Vector3(0f, height, -distance);
        wantedPosition.x = Mathf.Clamp(wantedPosition.x, center.x - region.x, center.x + region.x);
        // z is clamped with distance subtracted because the wanted point sits that far behind the
        // target: with center.y 0, region.y 5 and distance 3, the range is -8 to 2.
        wantedPosition.z = Mathf.Clamp(wantedPosition.z, center.y - region.y - distance, center.y + region.y - distance);
        thisTransform.position = Vector3.Lerp(thisTransform.position, wantedPosition, Time.deltaTime * speed);
        Shake();
    }

    private void Shake()
    {
        if (shakeInt < 0)
        {
            shakeInt = 0f;
        }
        if (shakeInt != 0)
        {
            // An exponential decay: at 60 fps with decrease 2, a shake of 1.0 becomes about 0.967
            // after one frame.
            shakeInt -= 1f * decrease * shakeInt * Time.deltaTime;
        }
        if (shakeInt > 0)
        {
            // Noise on each axis lies within plus or minus shakeInt and is added after the same
            // frame's smoothing step.
            float x = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);
            float y = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);
            float z = Random.Range(-magnitude * shakeInt, magnitude * shakeInt);
            Vector3 noise = new Vector3(x, y, z);
            thisTransform.position += noise;
        }
    }

    public void Zooming()
    {
        StartCoroutine_Auto(ZoomIN());
    }

    private void OnGameQuit()
    {
        speed = 0f;
        EventManager.RemoveListener("Quit", OnGameQuit);
    }

    private IEnumerator ZoomIN()
    {
        // The loop below has no exit, so height and distance keep falling by 0.04 per frame until
        // the coroutine is stopped or the object destroyed.
        speed = 0.2f;
        while (true)
        {
            height -= 0.04f;
            distance -= 0.04f;
            Vector3 targetDir = target.position - thisTransform.position;
            Quaternion rotation = Quaternion.LookRotation(targetDir);
            thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, rotation, Time.deltaTime * 0.75f);
            yield return null;
        }
    }

    private void OnDestroy()
    {
        EventManager.RemoveListener("Quit", OnGameQuit);
    }
}

/*
 * Slides a detached object at a fixed speed in one direction for stopAfter seconds. It stays
 * disabled until one of the two start methods unparents it, sets the direction and enables Update,
 * and Deactivate disables it again.
 */
using UnityEngine;

public class SlideShadow : MonoBehaviour
{
    private Transform thisTransform;

    private Vector3 slideTowards;

    public float speed = 3f;

    public float stopAfter = 0.5f;

    private void Awake()
    {
        enabled = false;
        speed = 3f;
        thisTransform = transform;
    }

    public void StartSlide()
    {
        // Unparenting first keeps the slide independent of the former parent's motion.
        thisTransform.parent = null;
        Invoke("Deactivate", stopAfter);
        slideTowards = thisTransform.forward;
        enabled = true;
    }
    public void StartSlideVbok()
    {
        thisTransform.parent = null;
        Invoke("Deactivate", stopAfter);
        // This fixed vector has length 0.45, so this slide moves 0.45 times speed units per
        // second, slower than the forward slide, whose direction has length one.
        slideTowards = new Vector3(-0.45f,0,0);
        enabled = true;
    }

    private void Update()
    {
        thisTransform.Translate(slideTowards * Time.deltaTime * speed);
    }

    private void Deactivate()
    {
        enabled = false;
    }
}

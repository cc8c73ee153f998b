/*
 * A trigger that raises its named event when an object on layer 12 enters and then destroys
 * itself. Start removes it when the game mode differs from enableInMode, and it can follow another
 * transform each frame.
 */
using UnityEngine;

public class CheckPoint : MonoBehaviour
{
    public string eventName;

    public int layerChecker;

    private int _layerChecker;

    private float checkRadius;

    private Transform thisTransform;

    public GameMode enableInMode;

    public Transform connectTo;

    private void Start()
    {
        // Destroy takes effect later in the frame, so the rest of Start still runs.
        if(Game.gameMode != enableInMode)
            Destroy(this.gameObject);

        thisTransform = transform;
        checkRadius = (this.collider as SphereCollider).radius * 0.5f;
        _layerChecker = 1 << layerChecker;
    }

    void Update()
    {
        if(connectTo)
        {
            thisTransform.position = connectTo.position;
        }
    }

    private void OnTriggerEnter(Collider trigger)
    {
        if (trigger.gameObject.layer != 12)
        {
            return;
        }

        EventManager.Invoke(eventName);
        Destroy(this.gameObject);
    }
}

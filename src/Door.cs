/*
 * Turns a door by copying the rotation of one of two marker transforms. Awake unparents both
 * markers so the door's own rotation cannot carry them along.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public Transform closePosition;

    public Transform openPosition;

    private void Awake()
    {
		closePosition.parent = openPosition.parent = null;
    }

    public void CloseDoor()
    {
		transform.rotation = closePosition.rotation;
    }

    public void OpenDoor()
    {
		transform.rotation = openPosition.rotation;
    }
}

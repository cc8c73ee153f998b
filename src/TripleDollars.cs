/*
 * Releases each child Bonus to the scene root at start, then destroys the holder object.
 */
using UnityEngine;

public class TripleDollars : MonoBehaviour {


	void Start () {
        Bonus[] parts = this.GetComponentsInChildren<Bonus> ();

        foreach (Bonus part in parts){
            part.transform.parent = null;
        }

        GameObject.Destroy (this.gameObject);
    }
}

/*
 * Declares EWave, a holder for an array of enemy transforms, and an empty behaviour.
 */
using UnityEngine;


public class EWave {
	public Transform[] enemies;
}

public class EnemyWavesController : MonoBehaviour {

	void Awake () {
	
	}
}

/*
 * When it starts, returns its GameObject to ObjectPoolManager unless mode matches the current
 * Game.gameMode.
 */
using UnityEngine;

public class AutoModeDestroyer : MonoBehaviour
{	
	public GameMode mode;

	// Use this for initialization
	void Start ()
	{
		if(mode != Game.gameMode)
			ObjectPoolManager.DestroyPooled(gameObject);
	}
}

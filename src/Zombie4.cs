using UnityEngine;

/// <summary>
/// A Zombie whose Start also calls Invoking and sets its own obstacle mask, look-ahead and cast
/// distances.
/// </summary>
public class Zombie4 : Zombie {
	void Start()
    {
        base.Start();
        Invoking();
        obstacleLayers = 2392064;
        lookForward = 0.8f;
        castDist = 1.6f;
        acastDist = 1.4f;		
	}
}

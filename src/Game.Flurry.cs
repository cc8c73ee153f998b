/*
 * Forwards analytics events to the Android Flurry controller. On Android, an app pause ends the
 * Flurry session and a resume starts it; a pause also pauses the game when pausing is allowed.
 */
using UnityEngine;

public partial class Game : MonoBehaviour {

private static void LogFlurryEvent(string eventId)
{
	AndroidFlurryController.LogEvent(eventId);
}

private static void LogFlurryEventWithParam( string eventId, string key, string val)
{
	AndroidFlurryController.LogEventWithParam(eventId, key, val);
}

private void OnApplicationPause( bool isonpause)
{
if (Application.platform == RuntimePlatform.Android)
		{
			if(isonpause)
				AndroidFlurryController.EndSession();
			else
				AndroidFlurryController.StartSession();
		}
    if (!allowPause)
        return;
    pause = !isonpause;
    if (isonpause)
    {
        PauseGame();
    }
	}
}

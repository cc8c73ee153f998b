/*
 * Forwards Flurry analytics calls through JNI to methods on the current Android activity.
 * initAndroidPlugin caches that activity only on Android. Every other method calls it through jo,
 * so initAndroidPlugin has to run first.
 */
using UnityEngine;

public class AndroidFlurryController : MonoBehaviour
{
	private static string FlurryAPIKey = "YOUR_FLURRY_API_KEY";

	private static AndroidJavaClass jc;
	private static AndroidJavaObject jo;

	public static void initAndroidPlugin(){
		if(Application.platform == RuntimePlatform.Android)
		{
			// UnityPlayer's static currentActivity is the running activity that receives the
			// calls.
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}

	public static void StartSession(){
		Debug.Log("Start Flurry session!");
		jo.Call("FlurryStartSession", FlurryAPIKey);
	}

	public static void EndSession(){
		Debug.Log("End Flurry session!");
		jo.Call("FlurryEndSession");
	}

	public static void LogEvent(string eventId){
		jo.Call("FlurryLogEvent", eventId);
	}

	public static void LogEventWithParam(string eventId, string key, string val){
		jo.Call("FlurryLogEventWithParams", eventId, key, val);
	}
}

/*
 * Posts a fixed promotional message to Twitter or Facebook for a reward of 500 money, at most once
 * per 24 hours on each network. The "Twitter" and "Facebook" events start the flow. It runs the
 * daily check, logs the player in if needed, blocks the screen, and shows a yes/no popup. "YES"
 * posts the message, and any other answer unblocks the screen. A successful post stores the post
 * time and adds the money, while failures show a popup and unblock. Android goes through the Java
 * activity that initAndroidPlugin stores, and other platforms call the native __Internal
 * functions.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class SocialController : MonoBehaviour
{
	/// <summary>
	/// Filled only by initAndroidPlugin on Android; every Android popup and screen-mask call goes
	/// through jo.
	/// </summary>
	private static AndroidJavaClass jc;
	private static AndroidJavaObject jo;

	/// <summary>
	/// Each native function here has a matching Java method name that the Android branches call
	/// through jo.
	/// </summary>
	[DllImport("__Internal")]
	public static extern void _BlockScreen();
	
	[DllImport("__Internal")]
	public static extern void _UnlockScreen();
	
	[DllImport("__Internal")]
	public static extern void _ShowPopUp(string title, string message);
	
	[DllImport("__Internal")]
	public static extern void _ShowAskPopUp(string title, string message, string obj, string callback);
	
	[DllImport("__Internal")]
	public static extern void _Kill();

	string post = "I just grabbed $500 in Mafia Rush for iOS and Android. Wanna join the Mafia I'll make you an offer you can't refuse";

	void Start()
	{
		string sec = Enemy.sec + WeaponIcon.sec + EncryptedPlayerPrefs.GetString("sec");
		if (Application.platform == RuntimePlatform.Android)
		{
			TwitterAndroid.init("TWITTER_CONSUMER_KEY", sec);
			// Android login success goes to OnAndroidTwitterLogged, which shows the confirmation
			// through jo without blocking the screen. Android post success goes to
			// OnAndroidTwitterPosted.
			TwitterAndroidManager.loginDidSucceedEvent += OnAndroidTwitterLogged;
			TwitterAndroidManager.loginDidFailEvent += OnTwitterLoggedError;
			TwitterAndroidManager.requestSucceededEvent += OnAndroidTwitterPosted;
			TwitterAndroidManager.requestFailedEvent += OnTwitterPostedFailed;
			TwitterAndroidManager.twitterInitializedEvent += OnAndroidTwitterInit;
		}
		else
		{
			TwitterBinding.init("TWITTER_CONSUMER_KEY", sec);
			SocialNetworkingManager.twitterLogin += OnTwitterLogged;
			SocialNetworkingManager.twitterLoginFailed += OnTwitterLoggedError;
			SocialNetworkingManager.twitterPost += OnTwitterPosted;
			SocialNetworkingManager.twitterPostFailed += OnTwitterPostedFailed;
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			// On Android only the login events are wired; the post result comes back through the
			// OnFacebookPostedH callback passed in PostFacebook.
			FacebookAndroid.init("FACEBOOK_APP_ID");
			FacebookManager.loginSucceededEvent += OnFacebookLogged;
			FacebookManager.loginFailedEvent += OnFacebookLoggedError;
		}
		else
		{
			FacebookBinding.init("FACEBOOK_APP_ID");
			SocialNetworkingManager.facebookLogin += OnFacebookLogged;
			SocialNetworkingManager.facebookLoginFailed += OnFacebookLoggedError;
			SocialNetworkingManager.facebookPost += OnFacebookPosted;
			SocialNetworkingManager.facebookPostFailed += OnFacebookPostedFailed;
		}

		EventManager.AddListener("Twitter", OnTwitter);
		EventManager.AddListener("Facebook", OnFacebook);
		// This flag is set true here and never changed.
		isConnectedToInternet = true;
	}

	/// <summary>
	/// Seconds since 1970-01-01, taken from UtcNow and truncated to int.
	/// </summary>
	public static int CurentUnixTime()
	{
		System.TimeSpan t = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
		int unixTime = (int)t.TotalSeconds;
		return unixTime;
	}

	public static bool CheckPosted()
	{
		int posted = EncryptedPlayerPrefs.GetInt("fbPostedDate", 0);
		// Example: a post stored at 1000 with now at 87000 gives 86000, still under 86400, so
		// posting stays blocked. At 87400 the difference reaches 86400 and posting opens again.
		// With the default 0, the difference is the whole current time, so a first post is
		// allowed.
		return CurentUnixTime() - posted < 60 * 60 * 24;
	}

	public static bool CheckTwitted()
	{
		int posted = EncryptedPlayerPrefs.GetInt("tweetPostedDate", 0);
		// Same 86400-second window as CheckPosted, but against the "tweetPostedDate" key.
		return CurentUnixTime() - posted < 60 * 60 * 24;
	}

	private void OnAndroidTwitterInit()
	{
		Debug.Log("Twitter inited!");
	}

	/// <summary>
	/// Handles the "Twitter" event. When already logged in, it goes straight to OnTwitterLogged;
	/// otherwise the login dialog's success event continues the flow.
	/// </summary>
	private void OnTwitter()
	{
		if (!isConnectedToInternet)
		{
			ShowPopup("Error", "Network is unreachable");
			return;
		}

		if (CheckTwitted())
		{
			ShowPopup("Twitter", "You may post only once a day");
			return;
		}

		Debug.Log("OnTwitter");
		if (Application.platform == RuntimePlatform.Android)
		{
			if (!TwitterAndroid.isLoggedIn())
			{
				Debug.Log("not logged in");
				TwitterAndroid.showLoginDialog();
			}
			else
			{
				Debug.Log("logged in");
				OnTwitterLogged();
			}
		}
		else
		{
			if (!TwitterBinding.isLoggedIn())
			{
				Debug.Log("not logged in");
				TwitterBinding.showLoginDialog();
			}
			else
			{
				Debug.Log("logged in");
				OnTwitterLogged();
			}
		}
	}

	private void OnTwitterLogged()
	{
		Mask();
		Debug.Log("twitter logged succesfully");
		// The native popup is given this GameObject's name and a method name, and the answer comes
		// back as a message to OnTwitterSelectedAnswer.
		ShowAskPopup("Twitter", "You are going to post \"" + post + "\"", gameObject.name, "OnTwitterSelectedAnswer");
	}

	private void OnAndroidTwitterLogged(string username)
	{
		Debug.Log("User " + username + " successful logged in twitter!");
		jo.Call("ShowPopUpWithCallback", "Twitter", "You are going to post \"" + post + "\"", gameObject.name, "OnTwitterSelectedAnswer");
	}

	private void OnTwitterSelectedAnswer(string answer)
	{
		Debug.Log("ANSWER: " + answer);
		// Only the exact string "YES" posts; anything else, including other casing, just unblocks
		// the screen.
		if (answer == "YES")
		{
			Debug.Log("YES anser");
			PostTwitter();
		}
		else
		{
			Debug.Log("NO anser");
			UnMask();
		}
	}

	void PostTwitter()
	{
		// Day and month without zero padding, such as "7/3", appended after the handle.
		string d = System.DateTime.Now.Day.ToString() + "/" + System.DateTime.Now.Month;
		if (Application.platform == RuntimePlatform.Android)
		{
			Debug.Log("Trying to post twit");
			TwitterAndroid.postUpdate(post + " @examplegame " + d);
		}
		else
		{
			TwitterBinding.postStatusUpdate(post + " @examplegame " + d);
		}
	}

	private void OnTwitterLoggedError(string msg)
	{
		ShowPopup("Twitter", msg);
		UnMask();
	}

	private void OnTwitterPosted()
	{
		// Only the success path stores the timestamp, so failed or cancelled posts do not start
		// the 24-hour wait.
		EncryptedPlayerPrefs.SetInt("tweetPostedDate", CurentUnixTime());
		AddMoney(500);
		ShowPopup("Twitter", "Twitted succesfully. You've just earned $500");
		UnMask();
	}

	private void OnAndroidTwitterPosted(object response)
	{
		Debug.Log("posted!");
		EncryptedPlayerPrefs.SetInt("tweetPostedDate", CurentUnixTime());
		AddMoney(500);
		ShowPopup("Twitter", "Twitted succesfully. You've just earned $500");
		UnMask();
	}

	private void OnTwitterPostedFailed(string msg)
	{
		ShowPopup("Twitter posted error:", msg);
		UnMask();
	}

	/// <summary>
	/// Read by OnTwitter and OnFacebook before any other check.
	/// </summary>
	private bool isConnectedToInternet;

	private void OnFacebook()
	{
		if (!isConnectedToInternet)
		{
			ShowPopup("Error", "Network is unreachable");
			return;
		}

		if (CheckPosted())
		{
			ShowPopup("Facebook", "You may post only once a day");
			return;
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			if (!FacebookAndroid.isSessionValid())
			{
				Debug.Log("Session invalid, go to login");
				// Requests email and publish_stream permissions; success arrives through
				// loginSucceededEvent into OnFacebookLogged.
				FacebookAndroid.loginWithRequestedPermissions(new string[] {"email", "publish_stream"});
			}
			else
			{
				Debug.Log("Session valid!");
				OnFacebookLogged();
			}
		}
		else
		{
			if (!FacebookBinding.isLoggedIn())
			{
				FacebookBinding.login();
			}
			else
			{
				OnFacebookLogged();
			}
		}
	}

	private void OnFacebookLogged()
	{
		Debug.Log("OnFacebookLogged!");
		Mask();
		ShowAskPopup("Facebook", "You are going to post \"" + post + "\"", gameObject.name, "OnFacebookSelectedAnswer");
	}

	private void OnFacebookSelectedAnswer(string answer)
	{
		if (answer == "YES")
		{
			PostFacebook();
		}
		else
		{
			UnMask();
		}
	}

	private void PostFacebook()
	{
		string link = "http://www.facebook.com/examplegame";
		if (Application.platform == RuntimePlatform.Android)
		{
			// Android passes OnFacebookPostedH as the completion callback; other platforms report
			// through the facebookPost and facebookPostFailed events wired in Start.
			Facebook.instance.postMessageWithLink(post, link, "Mafia Rush", OnFacebookPostedH);
		}
		else
		{
			FacebookBinding.postMessageWithLink(post, link, "Mafia Rush");
		}
	}

	/// <summary>
	/// On Android, reports whether the post worked; an error is shown and lifts the screen mask.
	/// </summary>
	private void OnFacebookPostedH(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError("error facebook posting: " + error);
			OnFacebookPostedFailed(error);
		}
		else
		{
			Debug.Log("success facebook posting!");
			OnFacebookPosted();
		}
	}

	private void OnFacebookLoggedError(string msg)
	{
		ShowPopup("Facebook", msg);
		UnMask();
	}

	private void OnFacebookPosted()
	{
		EncryptedPlayerPrefs.SetInt("fbPostedDate", CurentUnixTime());
		AddMoney(500);
		ShowPopup("Facebook", "Status update successfuly posted on your wall, You've just earned $500");
		UnMask();
	}

	private void OnFacebookPostedFailed(string msg)
	{
		ShowPopup("Facebook", msg);
		UnMask();
	}

	/// <summary>
	/// Static, so other classes can credit money too. It plays the money-bag sound when a sound
	/// manager exists, then writes the stored "playerMoney" plus money back under the same key.
	/// </summary>
	public static void AddMoney(int money)
	{
		Debug.Log("added " + money + " money");
		if (SoundManger.instance)
			SoundManger.instance.PlayFX(SoundManger.instance.moneybag);
		int pmoney = EncryptedPlayerPrefs.GetInt("playerMoney");
		EncryptedPlayerPrefs.SetInt("playerMoney", pmoney + money);
	}

	/// <summary>
	/// Mask blocks the screen before the confirmation popup. The success, failure and decline paths
	/// each end with UnMask.
	/// </summary>
	private void Mask()
	{
		if (Application.platform == RuntimePlatform.Android)
			jo.Call("BlockScreen");
		else
			_BlockScreen();
	}

	private void UnMask()
	{
		if (Application.platform == RuntimePlatform.Android)
			jo.Call("UnlockScreen");
		else
			_UnlockScreen();
	}

	/// <summary>
	/// Stores the current Unity player activity in jo on Android and does nothing elsewhere. Only
	/// the Android branches read jo.
	/// </summary>
	public static void initAndroidPlugin()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		}
	}
	
	public static void ShowPopup(string title, string text)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			jo.Call("ShowPopUp", title, text);
		}
		else
		{
			_ShowPopUp(title, text);
		}
	}
	
	public static void ShowAskPopup(string title, string text, string obj, string callback)
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			if(jo == null)
				Debug.Log("JO is null!");
			else
				Debug.Log("JO is NOT null!");
			jo.Call("ShowPopUpWithCallback", title, text, obj, callback);
		}
		else
		{
			_ShowAskPopUp(title, text, obj, callback);
		}
	}
}

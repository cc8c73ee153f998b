// Stand-in for the Prime31 Twitter plugins (Android and iOS): a local user signs in; a post is logged.
using System;
using System.Collections;

public class TwitterAndroidManager
{
	public static event Action twitterInitializedEvent;
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<string> requestFailedEvent;

	internal static void LoginSucceeded(string userName)
	{
		if (loginDidSucceedEvent != null)
		{
			loginDidSucceedEvent(userName);
		}
	}

	internal static void RequestSucceeded(object response)
	{
		if (requestSucceededEvent != null)
		{
			requestSucceededEvent(response);
		}
	}

	internal static void RequestFailed(string error)
	{
		if (requestFailedEvent != null)
		{
			requestFailedEvent(error);
		}
	}
}

public class TwitterAndroid
{
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
		PluginLog.Write("Twitter init");
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		// Login succeeds at once without a dialog, unlike the plugin, which shows Twitter's login
		// and reports through its events afterwards.
		loggedIn = true;
		PluginLog.Write("Twitter login LocalPlayer");
		TwitterAndroidManager.LoginSucceeded("LocalPlayer");
	}

	public static void postUpdate(string update)
	{
		if (!loggedIn)
		{
			PluginLog.Write("Twitter post failed: not logged in");
			TwitterAndroidManager.RequestFailed("not logged in");
			return;
		}
		PluginLog.Write("Twitter post " + update);
		Hashtable response = new Hashtable();
		response["text"] = update;
		TwitterAndroidManager.RequestSucceeded(response);
	}
}

public class TwitterBinding
{
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret)
	{
		PluginLog.Write("Twitter (iOS) init");
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void showLoginDialog()
	{
		// Here too there is no dialog: login completes and raises twitterLogin inside this call.
		loggedIn = true;
		PluginLog.Write("Twitter (iOS) login LocalPlayer");
		SocialNetworkingManager.TwitterLogged();
	}

	public static void postStatusUpdate(string status)
	{
		PluginLog.Write("Twitter (iOS) post " + status);
		SocialNetworkingManager.TwitterPosted();
	}
}

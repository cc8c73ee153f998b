// Stand-in for the Prime31 Facebook plugins (Android and iOS): a local user signs in; a post is logged.
using System;
using System.Collections;

public class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;

	internal static void LoginSucceeded()
	{
		if (loginSucceededEvent != null)
		{
			loginSucceededEvent();
		}
	}
}

public class FacebookAndroid
{
	internal static bool sessionValid;

	public static void init(string appId)
	{
		PluginLog.Write("Facebook init");
	}

	public static bool isSessionValid()
	{
		return sessionValid;
	}

	public static void loginWithRequestedPermissions(string[] permissions)
	{
		// Login succeeds at once and raises loginSucceededEvent inside this call with no dialog,
		// whereas the Prime31 plugin shows Facebook's login and reports back later.
		sessionValid = true;
		PluginLog.Write("Facebook login LocalPlayer (" + string.Join(", ", permissions) + ")");
		FacebookManager.LoginSucceeded();
	}
}

public class Facebook
{
	static readonly Facebook theInstance = new Facebook();
	int posts;

	public static Facebook instance
	{
		get { return theInstance; }
	}

	public void postMessageWithLink(string message, string link, string linkName, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.sessionValid)
		{
			PluginLog.Write("Facebook post failed: not logged in");
			completionHandler("not logged in", null);
			return;
		}
		PluginLog.Write("Facebook post " + message + " [" + linkName + " " + link + "]");
		Hashtable result = new Hashtable();
		result["id"] = "post" + (++posts);
		completionHandler(null, result);
	}
}

public class FacebookBinding
{
	static bool loggedIn;

	public static void init(string appId)
	{
		PluginLog.Write("Facebook (iOS) init");
	}

	public static bool isLoggedIn()
	{
		return loggedIn;
	}

	public static void login()
	{
		loggedIn = true;
		PluginLog.Write("Facebook (iOS) login LocalPlayer");
		SocialNetworkingManager.FacebookLogged();
	}

	public static void postMessageWithLink(string message, string link, string linkName)
	{
		PluginLog.Write("Facebook (iOS) post " + message + " [" + linkName + " " + link + "]");
		SocialNetworkingManager.FacebookPosted();
	}
}

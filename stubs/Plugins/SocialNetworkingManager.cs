// Stand-in for the Prime31 iOS SocialNetworking manager: the events the iOS Twitter and Facebook stand-ins raise.
using System;

public class SocialNetworkingManager
{
	public static event Action twitterLogin;
	public static event Action<string> twitterLoginFailed;
	public static event Action twitterPost;
	public static event Action<string> twitterPostFailed;
	public static event Action facebookLogin;
	public static event Action<string> facebookLoginFailed;
	public static event Action facebookPost;
	public static event Action<string> facebookPostFailed;

	internal static void TwitterLogged()
	{
		if (twitterLogin != null)
		{
			twitterLogin();
		}
	}

	internal static void TwitterPosted()
	{
		if (twitterPost != null)
		{
			twitterPost();
		}
	}

	/// <summary>
	/// FacebookBinding.login raises this inside its own call, with no native login screen first.
	/// </summary>
	internal static void FacebookLogged()
	{
		if (facebookLogin != null)
		{
			facebookLogin();
		}
	}

	internal static void FacebookPosted()
	{
		if (facebookPost != null)
		{
			facebookPost();
		}
	}
}

/*
 * Keeps one persistent instance that asks the player to rate the app. Any later copy destroys
 * itself in Awake. On startup it schedules the native prompt three seconds ahead when the stored
 * playerHasCards count leaves remainder 5 after division by 6 and the player has not opted out. It
 * records the count it asked at, so the same count never prompts twice.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Rater : MonoBehaviour
{
	static Rater instance;
	int playerHasCards;
	static Dictionary<string, int> ch;

	[DllImport("__Internal")]
	public static extern void _ShowRateAsk();

	void Awake ()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		playerHasCards = EncryptedPlayerPrefs.GetInt("playerHasCards");
		bool dontRate = EncryptedPlayerPrefs.GetInt("dontRate", 0) == 0 ? false : true;
		// Example: counts 5, 11 and 17 qualify, while 6 or 12 do not.
		if (!dontRate && playerHasCards % 6 == 5)
		{
			Invoke("AskRating", 3f);
		}
	}

	void AskRating()
	{
		int askedAt = EncryptedPlayerPrefs.GetInt("rateAskedAt", 0);
		if (askedAt != playerHasCards)
		{
			_ShowRateAsk();
			EncryptedPlayerPrefs.SetInt("rateAskedAt", playerHasCards);
		}
	}

	/// <summary>
	/// Called by the native prompt with the player's choice. "never" and "yes" both set the opt-out
	/// flag, "yes" also opens the review page after one second, and "no" or any other string
	/// changes nothing.
	/// </summary>
	void OnRateGame(string selected)
	{
		switch (selected)
		{
			case "never":
				EncryptedPlayerPrefs.SetInt("dontRate", 1);
				break;
			case "yes":
				EncryptedPlayerPrefs.SetInt("dontRate", 1);
				Invoke("RateIt", 1f);
				break;
			case "no":
				break;
		}
	}

	void RateIt()
	{
		Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=APP_STORE_ID&onlyLatestVersion=false&type=Purple+Software");
	}

}

/*
 * Holds the list of suits that can be bought. Awake loads each suit's purchased flag from
 * EncryptedPlayerPrefs, where a stored 1 under the suit's id means owned. With reset ticked, every
 * suit id is first set to 0 and the stored "Suit" string is cleared, so every suit reads as not
 * purchased.
 */
using UnityEngine;

public class SuitIcon : MonoBehaviour
{
	public Suit suit;
}

[System.Serializable]
public class Suit
{
	public string id;
	public Texture2D icon;
	public int price;

	[HideInInspector]
	public bool purchased;
}

public class SuitsController : MonoBehaviour
{
	public static SuitsController instance;

	public Suit[] suits;

	public bool reset;
	
	void Awake ()
	{
		instance = this;
		foreach (Suit s in suits)
		{
			if (reset)
			{
				EncryptedPlayerPrefs.SetInt(s.id, 0);
				EncryptedPlayerPrefs.SetString("Suit", string.Empty);
			}
			s.purchased = EncryptedPlayerPrefs.GetInt(s.id, 0) == 1 ? true : false;
		}
	}

}

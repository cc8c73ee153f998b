/*
 * Stores ints and strings in PlayerPrefs as plain text, beside an MD5 hex digest of the type, key,
 * value and a fixed salt. A value is read back only while that digest still matches. Get and Set
 * go through Read and Write, which share Hash, so a value written as an int and read as a string
 * fails the check and yields the default. A null key is treated as the empty key.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs whose every value is kept with a salted hash under key + "_check"; a value that was
/// changed outside the game no longer matches its hash and reads as the default.
/// </summary>
public static class EncryptedPlayerPrefs
{
	private const string salt = "c4v3-s4lt-91e2";
	private const string checkSuffix = "_check";
	
	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}
	
	public static int GetInt(string key, int defaultValue)
	{
		string value = Read(key, "int");
		int result;
		// The default also covers a string that passes the digest check but is not an
		// invariant-culture integer.
		if (value == null || !int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return defaultValue;
		return result;
	}
	
	public static void SetInt(string key, int value)
	{
		Write(key, "int", value.ToString(CultureInfo.InvariantCulture));
	}
	
	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}
	
	public static string GetString(string key, string defaultValue)
	{
		string value = Read(key, "string");
		return value == null ? defaultValue : value;
	}
	
	public static void SetString(string key, string value)
	{
		Write(key, "string", value);
	}
	
	public static bool HasKey(string key)
	{
		// Only the value entry is checked, so this can be true while Get still returns the
		// default.
		return PlayerPrefs.HasKey(key ?? string.Empty);
	}
	
	private static string Read(string key, string type)
	{
		key = key ?? string.Empty;
		// Both entries must exist, so a value saved with plain PlayerPrefs has no check entry and
		// reads as missing.
		if (!PlayerPrefs.HasKey(key) || !PlayerPrefs.HasKey(key + checkSuffix))
			return null;
		string value = PlayerPrefs.GetString(key);
		if (PlayerPrefs.GetString(key + checkSuffix) != Hash(key, type, value))
			return null;
		return value;
	}
	
	private static void Write(string key, string type, string value)
	{
		key = key ?? string.Empty;
		PlayerPrefs.SetString(key, value);
		PlayerPrefs.SetString(key + checkSuffix, Hash(key, type, value));
	}
	
	private static string Hash(string key, string type, string value)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(type + "_" + key + "_" + value + "_" + salt);
		using (MD5 md5 = MD5.Create())
		{
			byte[] hash = md5.ComputeHash(bytes);
			StringBuilder sb = new StringBuilder(hash.Length * 2);
			foreach (byte b in hash)
				sb.Append(b.ToString("x2"));
			return sb.ToString();
		}
	}
}

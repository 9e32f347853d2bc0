// Stand-in for the CryptoPlayerPrefs plugin, written from the game's calls: values are kept in
// PlayerPrefs under a hashed key and mixed with the salt given to setSalt, so they do not read
// plainly there. The same salt reads back what it wrote.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class CryptoPlayerPrefs
{
	static int salt;

	public static void setSalt(int value) => salt = value;

	static string Key(string key) => "cpp_" + Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(key)));

	static byte[] Mix(byte[] data)
	{
		byte[] mask = BitConverter.GetBytes(salt);
		return data.Select((b, i) => (byte)(b ^ mask[i % 4])).ToArray();
	}

	public static bool HasKey(string key) => PlayerPrefs.HasKey(Key(key));

	public static void DeleteKey(string key) => PlayerPrefs.DeleteKey(Key(key));

	public static int GetInt(string key) => GetInt(key, 0);

	public static int GetInt(string key, int defaultValue) => HasKey(key) ? PlayerPrefs.GetInt(Key(key)) ^ salt : defaultValue;

	public static void SetInt(string key, int value) => PlayerPrefs.SetInt(Key(key), value ^ salt);

	public static string GetString(string key) => GetString(key, "");

	public static string GetString(string key, string defaultValue) =>
		HasKey(key) ? Encoding.UTF8.GetString(Mix(Convert.FromBase64String(PlayerPrefs.GetString(Key(key))))) : defaultValue;

	public static void SetString(string key, string value) =>
		PlayerPrefs.SetString(Key(key), Convert.ToBase64String(Mix(Encoding.UTF8.GetBytes(value))));
}

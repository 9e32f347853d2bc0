using UnityEngine;

/// <summary>
/// Thousands separators: 1234567 gives "1,234,567".
/// </summary>
[System.Serializable]
public class przecinek : MonoBehaviour
{
	public static string Dodaj(int liczba)
	{
		return Dodaj(liczba.ToString());
	}

	/// <summary>
	/// A number already written out: the digits before any decimal point are grouped.
	/// </summary>
	public static string Dodaj(string liczba)
	{
		int end = liczba.IndexOf('.');
		if (end < 0)
			end = liczba.Length;
		int start = liczba.StartsWith("-") ? 1 : 0;
		for (int i = end - 3; i > start; i -= 3)
			liczba = liczba.Insert(i, ",");
		return liczba;
	}
}

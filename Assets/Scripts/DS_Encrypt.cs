using System;
using System.Text;

/// <summary>
/// The encoding of the data= parameter of every backend request: the JSON's UTF-8 bytes in
/// URL-safe Base64 (- and _ for + and /, no padding), which the backend reverses.
/// </summary>
public class DS_Encrypt
{
	public static string scrambleJson(string json)
	{
		return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)).TrimEnd('=').Replace('+', '-').Replace('/', '_');
	}
}

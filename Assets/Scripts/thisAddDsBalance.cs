/*
 * Adds howMany coins both through DataspinManager.AddCoins and to a local CryptoPlayerPrefs
 * balance. Amounts above 100 use GAME and cash; 100 or less use DEVG and c.
 */
using UnityEngine;

[System.Serializable]
public class thisAddDsBalance : MonoBehaviour
{
	

public virtual void  Add ( int howMany  ){
if ((howMany>100))
	{
	StartCoroutine_Auto(DataspinManager.AddCoins(howMany, "GAME", "false"));
	CryptoPlayerPrefs.SetInt("cash", (CryptoPlayerPrefs.GetInt("cash")+howMany));
	}
	else
	{
	StartCoroutine_Auto(DataspinManager.AddCoins(howMany, "DEVG", "false"));
	CryptoPlayerPrefs.SetInt("c", (CryptoPlayerPrefs.GetInt("c")+howMany));
	}
}
}

/*
 * Unlocks the achievement klucz through PlayGameServices, only while the player is signed in.
 */
using UnityEngine;

[System.Serializable]
public class unlockAchievement : MonoBehaviour
{
	

public static void  Unlock ( string klucz  ){
bool a = (bool)true;
if ((PlayGameServices.isSignedIn()==a))
	{
	PlayGameServices.unlockAchievement(klucz);
	}
}
}

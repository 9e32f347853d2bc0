/*
 * Sends messages to an on-screen text list, only while test mode is on.
 */
using UnityEngine;



public class DebugToConsoleC : MonoBehaviour
{
	public static void log( string msg )
	{

		if (PlayerPrefs.GetInt("devTestMode") == 2133)
		{
			// Needs an active object of this name carrying a UITextList.
			GameObject.Find("testModeDebug_panel").GetComponent<UITextList>().Add(msg);
		}

	}
}

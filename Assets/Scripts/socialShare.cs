/*
 * Opens a mail draft with a fixed, hand-escaped subject and body, followed by link with the device
 * id and a fixed query part appended.
 */
using UnityEngine;
using System;


[System.Serializable]
public class socialShare : MonoBehaviour
{
	public string link;
	public string message;

public virtual void  OnClick (  ){
Debug.Log("Lets invite someone!");
string shareLink = link;
shareLink=(shareLink+SystemInfo.deviceUniqueIdentifier);
shareLink=(shareLink+"&c=95842510");
// The whole link, including its ampersand, is escaped as one value so it stays inside the body
// parameter.
shareLink=WWW.EscapeURL(shareLink);
Debug.Log("mailto:"+"pick@yourfriend.com"+"?subject="+"Voxel%20Rush!"+"&body="+"Just%20played%20Voxel%20Rush.%20Awesome%20game!%20Check%20it%20out!\n"+shareLink);
Application.OpenURL("mailto:"+"pick@yourfriend.com"+"?subject="+"Get%20Voxel%20Rush,%20awesome%203D%20racer!"+"&body="+"Just%20played%20Voxel%20Rush.%20Awesome%20game!%20Check%20it%20out!\n%20"+shareLink);
}
}

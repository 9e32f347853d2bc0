/*
 * Builds an invite link from link plus the device id and two fixed parts, and opens a mail draft
 * whose body is the escaped message followed by that link.
 */
using UnityEngine;
using System;

using System.Text;

[System.Serializable]
public class recruitMail : MonoBehaviour
{
	public string link;
	public string message;
	public string subject;

public virtual void  OnClick (  ){
Debug.Log("Lets invite someone!");
string inviteLink = link;
inviteLink=(inviteLink+SystemInfo.deviceUniqueIdentifier);
// %26 is an already escaped ampersand, so these parts stay inside the body parameter of the mailto
// URL.
inviteLink=(inviteLink+"%26c=95842510");
inviteLink=(inviteLink+"%26p=a");
string escapedMessage=WWW.EscapeURL(message, Encoding.UTF8);
string escapedSubject=WWW.EscapeURL(subject, Encoding.UTF8);
Debug.Log("mailto:"+"pick@yourfriend.com"+"?subject="+escapedSubject+"&body="+escapedMessage+"%0a"+inviteLink);
Application.OpenURL("mailto:"+"pick@yourfriend.com"+"?subject="+escapedSubject+"&body="+escapedMessage+"%0a"+inviteLink);
}
}

/*
 * Tells SocialListener that sharing started, then probes connectivity with two requests. Only a
 * failure of the first request sends ShareFailed; a failure of the second is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class shareStart : MonoBehaviour
{
	

public virtual IEnumerator  OnClick (  ){
bool a = (bool)true;
GameObject.Find("SocialListener").SendMessage("ShareStart");
WWW testPing = new WWW("http://www.google.com");
yield return testPing;
if ((String.IsNullOrEmpty(testPing.error)==a))
	{
	testPing=new WWW("https://www.facebook.com/");
	yield return testPing;
	if ((String.IsNullOrEmpty(testPing.error)==a))
	{
	print ("internet Connection: OK");
	}
	}
	else
	{
	GameObject.Find("SocialListener").SendMessage("ShareFailed");
	}
}
}

/*
 * Uploads the picture shown in ramka as a JPEG and reports the outcome on the panel_c status
 * panel. OnClick runs as a coroutine: it shows the panel, encodes the texture and converts it to
 * base64, posts it, then shows a result. It then waits with WaitInTimescaleZero and hides the
 * panel again. On success it hands the returned link to openFBDialog on this GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class picToDsUploader : MonoBehaviour
{
	public GameObject panel_c;
	public UILabel statusLabel;
	public UITexture ramka;


public IEnumerator  OnClick (  ){
Texture2D screenshot = ramka.mainTexture as Texture2D;
(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).enabled=true;
(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).alpha=1f;
statusLabel.text="Uploading...";
	Texture2D texture = null;
	texture = screenshot;
	// The loop below polls isDone once per frame, and GetBytes is read only after it turns true;
	// 80 is the quality passed to the encoder.
	JPGEncoder encoder = new JPGEncoder( texture, 80.0f );
while (!encoder.isDone)
	        yield return null;
	byte[] bytes = encoder.GetBytes();
	string ciong = Convert.ToBase64String(bytes);
	string url = "http://uploads.example/store_picture.php";
	WWWForm form = new WWWForm();
	form.AddField("bd", ciong);
	// Random.Range with ints excludes the upper bound, so un is 0 to 9999999, an underscore and
	// the device id, for example 4821_ followed by the id.
	form.AddField("un", ((UnityEngine.Random.Range(0, 10000000)+"_")+SystemInfo.deviceUniqueIdentifier));
	form.AddField("e", "jpg");
	form.AddField("c", "UPLOAD_CLIENT_KEY");
	WWW w = new WWW(url, form);
yield return w;
// Only a transport error reaches the outer else; a reply whose result is not OK also ends as a
// failure, inside this branch.
if (String.IsNullOrEmpty(w.error))
	{
	print (w.text);
	json reply = json.fromString(w.text);
	string linkToImg = null;
	if ((reply.getString("result")=="OK"))
	{
	linkToImg=reply.getString("link");
	statusLabel.text="Uploaded!";
	yield return StartCoroutine_Auto(WaitInTimescaleZero(1f));
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).enabled=false;
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).alpha=0f;
	// SendMessage needs an openFBDialog receiver on this GameObject, or Unity logs an error.
	gameObject.SendMessage("openFBDialog", linkToImg);
	}
	else
	{
	statusLabel.text="fail!";
	yield return StartCoroutine_Auto(WaitInTimescaleZero(2f));
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).enabled=false;
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).alpha=0f;
	}
	}
	else
	{
	print (w.error);
	statusLabel.text="fail!";
	yield return StartCoroutine_Auto(WaitInTimescaleZero(2f));
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).enabled=false;
	(panel_c.GetComponent(typeof(UIPanel)) as UIPanel).alpha=0f;
	}
}


/// <summary>
/// Compares against the system clock rather than Time, so the wait still ends while timeScale is 0;
/// each check yields one frame.
/// </summary>
public IEnumerator  WaitInTimescaleZero ( float time  ){
System.DateTime timeToShowNextElement = System.DateTime.Now.AddSeconds((double)time);
while (timeToShowNextElement>System.DateTime.Now)
	        yield return null;
}
}

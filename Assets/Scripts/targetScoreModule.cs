/*
 * Picks rival targets for a run. getRandomIds fetches Google+ ids and enables the module.
 * getNewTarget then derives a target score from the player's average score and the next milestone
 * multiplier, and starts getPictureAndName for the matching id. That coroutine loads the given
 * name and picture into the widget and calls setNewTarget, which hands the score to mainSteering.
 * milestoneInterator indexes milestones and randomIds in step, so each successful call moves to
 * the next, larger multiplier.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class targetScoreModule : MonoBehaviour
{
	public GameObject targetWidget;
	public UITexture targetUITexture;
	public UILabel targetNameLabel;
	public UILabel targetScoreLabel;
	public Texture2D defaultProfilePic;
	public mainSteering mainSteering;
	public bool isEnabled;
	public int targetScore;
	public UnityScript.Lang.Array randomIds;
	public double skill;
	public float[] milestones;
	public int milestoneInterator;

public virtual void  log ( string msg  ){
Debug.Log("TargetModule: "+msg);
}

public virtual void  getNewTarget (  ){
bool j = (bool)true;
// Nothing happens offline, or while isEnabled is false until getRandomIds has loaded ids.
if (((Application.internetReachability!=NetworkReachability.NotReachable)&&(isEnabled==j)))
	{
	try 
	{
	// Integer division over plays + 1 avoids dividing by zero; for example, 60000 over 9 plays
	// gives 6000.
	skill= PlayerPrefs.GetInt("total_score") / (PlayerPrefs.GetInt("total_plays") + 1);
	// Raising low values to 5000 puts the smallest possible first target at 1125 (0.25 × 5000 ×
	// 0.9).
	if ((skill<5000))
	{
	skill=(double)(5000);
	}
	// Stops after ten targets, one per entry that Start puts in milestones.
	if ((milestoneInterator<10))
	{
	// The multiplier is scaled by a random factor from 0.9 to 1.1. With skill 6000 at index 3
	// (multiplier 1), the target lies between 5400 and 6600.
	targetScore=(int)(((milestones[milestoneInterator] * skill)*(UnityEngine.Random.Range(0.9f, 1.1f))));
	// Any exception, including an index past the ids, is swallowed and no target is set.
	StartCoroutine_Auto(getPictureAndName((string)RuntimeServices.Coerce(randomIds[milestoneInterator], typeof(string))));
	// Advanced only after the coroutine starts, so a thrown exception leaves the same index for
	// the next call.
	milestoneInterator++;
	}
	}
	catch (Exception)
	{
	}
	}
}

public virtual void  setNewTarget (  ){
mainSteering.setNewTarget(targetScore);
targetScoreLabel.text=targetScore.ToString();
}

public virtual void  reportDefeated (  ){
targetScoreLabel.text="Defeated!";
}

public virtual void  Start (  ){
randomIds = new UnityScript.Lang.Array(  );
milestones = new float[10];
// Ten multipliers in ascending order, one per successive target.
milestones = new float[]{0.25f, 0.5f, 0.75f, 1f, 1.5f, 2f, 2.5f, 5f, 10f, 25f};
isEnabled = false;
}

/// <summary>
/// Resets progress and disables the module before requesting. On a transport error or a nonzero
/// error_code, it exits with isEnabled still false and no target requested.
/// </summary>
public virtual IEnumerator  getRandomIds (  ){
log("getting random ids");
randomIds = new UnityScript.Lang.Array(  );
milestoneInterator = 0;
isEnabled = false;
string url = "http://vr2.dataspin.io/entrypoint.php?data=";
string js = "{";
js=(js+DataspinManager.CreateJson("action","get_random_gplus_ids",1));
js=(js+DataspinManager.CreateJson("id_no","10",0));
js=(js+"}");
// The request JSON is passed through DS_Encrypt.scrambleJson and appended as the data query value.
url=(url+DS_Encrypt.scrambleJson(js));
WWW w = new WWW(url);
yield return w;
if ((!(String.IsNullOrEmpty(w.error))))
	{
yield break;
	}
json parsed = json.fromString(w.text);
if ((parsed.getNumber("error_code")==0))
{
isEnabled = true;
json jsonArray = parsed.getArray("ids");
int i = 0;
// Setting length first lets the loop assign by index.
randomIds.length = jsonArray.length();
while ((i<jsonArray.length()))
	{
	randomIds[i]=jsonArray.getObject(i).getString("gplus_id");
	i++;
	}
// The first target is requested as soon as ids arrive; later targets come from later getNewTarget
// calls.
getNewTarget();
}
else
{
yield break;
}
}

public virtual IEnumerator  getPictureAndName ( string id  ){
string url = "https://www.googleapis.com/plus/v1/people/"+id+"?key=YOUR_GOOGLE_API_KEY";
WWW www = new WWW(url);
yield return www;
// On a failed profile request the default picture is shown, and the name label keeps its previous
// text.
if ((www.error!=null))
	{
	log("there was an error while getting picture json! msg: "+www.error);
	targetUITexture.mainTexture=defaultProfilePic;
	}
	else
	{
	try 
	{
	json dict = json.fromString(www.text);
	json imageObject = dict.getObject("image");
	url=imageObject.getString("url");
	json nameObject = dict.getObject("name");
	targetNameLabel.text=nameObject.getString("givenName");
	}
	catch (Exception)
	{
	// A profile lacking image or name lands here. url is cleared so no picture request follows.
	UnityEngine.Object.Destroy(targetUITexture.mainTexture);
	targetUITexture.mainTexture=defaultProfilePic;
	url=null;
	}
	if ((url!=null))
	{
	WWW www2 = new WWW(url);
	yield return www2;
	if ((www2.error!=null))
	{
	UnityEngine.Object.Destroy(targetUITexture.mainTexture);
	targetUITexture.mainTexture=defaultProfilePic;
	}
	else
	{
	try 
	{
	// Destroying the previous texture before each assignment releases the earlier downloaded
	// picture.
	UnityEngine.Object.Destroy(targetUITexture.mainTexture);
	targetUITexture.mainTexture=www2.texture;
	}
	catch (Exception)
	{
	Debug.Log("couldn't assign pic");
	}
	}
	}
	}
// Reached whether or not the profile loads, so the score is applied and the widget shown even with
// the default picture.
setNewTarget();
NGUITools.SetActive(targetWidget, true);
}
}

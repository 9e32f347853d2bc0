/*
 * Shows the rating panel when the timeForReview flag is 1 and no joystick is connected, and clears
 * the flag whether or not the panel was shown.
 */
using UnityEngine;

[System.Serializable]
public class pleaseRate : MonoBehaviour
{
	public GameObject panel;
	public escapeHW escapeHW;

public virtual void  Start (  ){
if (((PlayerPrefs.GetInt("timeForReview"))==1))
	{
	if (((Input.GetJoystickNames().Length)==0))
	{
	escapeHW.SetActive(144);
	NGUITools.SetActive(panel, true);
	(panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled=true;
	TweenAlpha.Begin(panel, 1f, 1f);
	}
	PlayerPrefs.SetInt("timeForReview", 0);
	}
}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// The tutorial of the first run. The car's allowance is the step reached: 1 steer left through
/// the left gate, 2 go fast through the good gate, 5 catch the points cube, 6 done. The gates
/// start these as the car passes them; each says what to do and then opens its step.
/// </summary>
[System.Serializable]
public class firstRun : MonoBehaviour
{
	public mainSteering mainSteering;
	public UILabel info;
	public GameObject pointsTutorial;

	IEnumerator Say(string text, int step)
	{
		info.text = text;
		yield return new WaitForSeconds(2f);
		mainSteering.allowance = step;
	}

	public virtual IEnumerator TutorialSecondFailed()
	{
		return Say("not that way! tilt the phone to the left", 1);
	}

	public virtual IEnumerator TutorialThird()
	{
		return Say("great! now tilt the phone forward to speed up", 2);
	}

	public virtual IEnumerator TutorialThirdFailed()
	{
		return Say("too slow! tilt the phone forward", 2);
	}

	public virtual IEnumerator TutorialFourth()
	{
		yield return StartCoroutine(Say("well done! now catch the red cube for points", 5));
		Instantiate(pointsTutorial, mainSteering.transform.position + new Vector3(0, 0, 300), Quaternion.identity);
	}

	public virtual IEnumerator TutorialPointsFailed()
	{
		yield return StartCoroutine(Say("missed it! here comes another one", 5));
		Instantiate(pointsTutorial, mainSteering.transform.position + new Vector3(0, 0, 300), Quaternion.identity);
	}

	public virtual IEnumerator TutorialSixth()
	{
		info.text = "that's it! now go as far as you can";
		PlayerPrefs.SetInt("tutorialDone", 1);
		yield return new WaitForSeconds(2f);
		mainSteering.isTutorial = false;
		info.text = string.Empty;
	}
}

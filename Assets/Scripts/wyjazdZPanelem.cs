/*
 * On click, slides a panel along one local axis, ignoring time scale; target -500 fades it out
 * over half the time and then disables it, while other targets enable it and fade it in.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class wyjazdZPanelem : MonoBehaviour
{

	public float czas;
	public string axis;
	public float to;
	public GameObject co;
	
	public IEnumerator OnClick()
	{
		CancelInvoke("OnClick");
		iTween.MoveTo(co, iTween.Hash(axis, to,"time",czas,"ignoretimescale",true,"easetype","easeInOutCubic","islocal",true));
		if (to == -500)
		{
			TweenAlpha.Begin(co, czas/2, 0);
			yield return new WaitForSeconds(czas/2);
			((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = false;
		}
		else
		{
			((UIPanel)co.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(co, czas/2, 1);
		}
	}
}

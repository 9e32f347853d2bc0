/*
 * Each click moves the panel, ignoring time scale, to local position wektor*wartosc_2 when stan is
 * 0, or back to wektor*wartosc_1 otherwise, and flips stan.
 */
using UnityEngine;

[System.Serializable]
public class wysunPanel : MonoBehaviour
{

	public int stan;
	public Vector3 wektor;
	public float wartosc_1;
	public float wartosc_2;
	public GameObject co;
	public float czas;
	
	public void OnClick()
	{
		if (stan == 0)
		{
			iTween.MoveTo(co, iTween.Hash("position",wektor * wartosc_2,"time",czas,"islocal",true,"ignoretimescale",true,"easetype","easeInOutCubic"));
			stan = 1;
		}
		else
		{
			stan = 0;
			iTween.MoveTo(co, iTween.Hash("position",wektor * wartosc_1,"time",czas,"islocal",true,"ignoretimescale",true,"easetype","easeInOutCubic"));
		}
	}
}

/*
 * Hides the assigned widget at startup when the device reports no network reachability.
 */
using UnityEngine;

[System.Serializable]
public class widgetSwitcher : MonoBehaviour
{

	public GameObject widget;

	public void Start()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			NGUITools.SetActive(widget, false);
		}
	}
}

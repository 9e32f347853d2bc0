using UnityEngine;

/// <summary>
/// A label that other scripts write short messages to.
/// </summary>
[System.Serializable]
public class infoTextChanger : MonoBehaviour
{
	public static void changeTextTo(string text)
	{
		foreach (infoTextChanger i in FindObjectsOfType(typeof(infoTextChanger)))
			(i.GetComponent(typeof(UILabel)) as UILabel).text = text;
	}
}

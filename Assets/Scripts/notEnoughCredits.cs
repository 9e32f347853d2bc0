using UnityEngine;

/// <summary>
/// The panel that tells the player the credits are not enough, with a way to the coin packs.
/// </summary>
[System.Serializable]
public class notEnoughCredits : MonoBehaviour
{
	public static void Show()
	{
		foreach (notEnoughCredits n in FindObjectsOfType(typeof(notEnoughCredits)))
		{
			(n.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
			TweenAlpha.Begin(n.gameObject, 0.3f, 1f);
		}
	}
}

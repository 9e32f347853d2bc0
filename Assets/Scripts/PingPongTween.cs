using System.Collections;
using UnityEngine;

[System.Serializable]
public class PingPongTween : MonoBehaviour
{
	/// <summary>
	/// Fades the panel to alphaIn, holds it there, then fades it to alphaOut.
	/// </summary>
	public static IEnumerator AlphaTween(GameObject panel, float fade, float hold, float alphaIn, float alphaOut)
	{
		(panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = true;
		TweenAlpha.Begin(panel, fade, alphaIn);
		yield return new WaitForSeconds(fade + hold);
		TweenAlpha.Begin(panel, fade, alphaOut);
	}

	/// <summary>
	/// Grows the object to big, then brings it back to normal.
	/// </summary>
	public static IEnumerator SizeTween(GameObject target, float grow, float shrink, Vector3 big, Vector3 normal)
	{
		TweenScale.Begin(target, grow, big);
		yield return new WaitForSeconds(grow);
		TweenScale.Begin(target, shrink, normal);
	}
}

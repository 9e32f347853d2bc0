using System.Collections;
using UnityEngine;

/// <summary>
/// The briefing panel of the game-over screen.
/// </summary>
[System.Serializable]
public class briefingWyjazd : MonoBehaviour
{
	public GameObject panel;

/// <summary>
/// Fades the panel out, then disables it.
/// </summary>
public virtual IEnumerator  Hide (  ){
TweenAlpha.Begin(panel, 0.5f, 0f);
yield return new WaitForSeconds(0.5f);
(panel.GetComponent(typeof(UIPanel)) as UIPanel).enabled = false;
}
}

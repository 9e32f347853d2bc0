using UnityEngine;

/// <summary>
/// The game-over panel. ForceDisable(true) takes it away at once, so nothing on it can be tapped
/// while the next run starts; ForceDisable(false) lets it show again.
/// </summary>
[System.Serializable]
public class gameoverPanel : MonoBehaviour
{
	public virtual void ForceDisable(bool off)
	{
		(GetComponent(typeof(UIPanel)) as UIPanel).enabled = !off;
	}
}

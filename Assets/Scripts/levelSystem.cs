using System.Collections;
using UnityEngine;

/// <summary>
/// Experience comes from the distance driven; the level follows it and is kept in player_level.
/// </summary>
[System.Serializable]
public class levelSystem : MonoBehaviour
{
	public int expPerLevel = 10000;

	public virtual IEnumerator AddExp(int exp)
	{
		PlayerPrefs.SetInt("experience", PlayerPrefs.GetInt("experience") + exp);
		PlayerPrefs.SetInt("player_level", SetLevel(PlayerPrefs.GetInt("experience")));
		yield break;
	}

	/// <summary>
	/// The level for that much experience: one for every expPerLevel, so 25000 gives 2.
	/// </summary>
	public virtual int SetLevel(int distance)
	{
		return distance / expPerLevel;
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Energy for seeded games: each one started today uses a share of it (runsMultiToday), and it is
/// full again the next day.
/// </summary>
[System.Serializable]
public class energyManager : MonoBehaviour
{
	public int runsPerDay = 10;

	string Today()
	{
		return "runsMultiToday" + System.DateTime.Now.DayOfYear + "_" + System.DateTime.Now.Year;
	}

	/// <summary>
	/// What is left, from 0 to 1: 3 runs of 10 leave 0.7.
	/// </summary>
	public virtual float Percentage()
	{
		return Mathf.Clamp01(1f - PlayerPrefs.GetInt(Today()) * 1f / runsPerDay);
	}

	/// <summary>
	/// Refills the energy one run at a time, so the bar can be seen filling.
	/// </summary>
	public virtual IEnumerator Reset()
	{
		while (PlayerPrefs.GetInt(Today()) > 0)
		{
			PlayerPrefs.SetInt(Today(), PlayerPrefs.GetInt(Today()) - 1);
			yield return new WaitForSeconds(0.05f);
		}
	}
}

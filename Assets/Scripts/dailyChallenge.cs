using UnityEngine;

/// <summary>
/// One challenge a day, on one of the daily counters that mainSteering.Write keeps (the counter
/// key followed by the day and year); the first run that brings it to its target pays the reward.
/// </summary>
[System.Serializable]
public class dailyChallenge : MonoBehaviour
{
	public string[] counters = { "runsToday", "10kmRun", "bonusesGained", "slowmoGained" };
	public int[] targets = { 10, 1, 20, 5 };
	public int reward = 20000;
	public UILabel label;

	public virtual void Sprawdz()
	{
		string data = System.DateTime.Now.DayOfYear + "_" + System.DateTime.Now.Year;
		int today = System.DateTime.Now.DayOfYear % counters.Length;
		int progress = PlayerPrefs.GetInt(counters[today] + data);
		label.text = counters[today] + ": " + Mathf.Min(progress, targets[today]) + "/" + targets[today];
		if (progress >= targets[today] && PlayerPrefs.GetInt("dailyChallengeDone" + data) == 0)
		{
			PlayerPrefs.SetInt("dailyChallengeDone" + data, 1);
			CryptoPlayerPrefs.SetInt("cash", CryptoPlayerPrefs.GetInt("cash") + reward);
			StartCoroutine(DataspinManager.AddCoins(reward, "GAME", "false"));
			StartCoroutine(notif.ShowNotif("daily challenge done!\n+V$ " + przecinek.Dodaj(reward), 3));
		}
	}
}

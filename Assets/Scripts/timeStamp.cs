using UnityEngine;

[System.Serializable]
public class timeStamp : MonoBehaviour
{
	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static int TimestampNow()
	{
		return (int)DataspinManager.GetUnixTime();
	}

	/// <summary>
	/// How long until a war that starts at that timestamp: 2 days and 3 hours away reads
	/// "war starts in 2d 3h 0min".
	/// </summary>
	public static string timeToWarStart(int start)
	{
		int left = Mathf.Max(0, start - TimestampNow());
		return "war starts in " + (left / 86400) + "d " + (left % 86400 / 3600) + "h " + (left % 3600 / 60) + "min";
	}
}

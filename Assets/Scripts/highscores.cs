using System.Linq;
using UnityEngine;

/// <summary>
/// The table of best scores kept on the phone: ten "name:score" lines in PlayerPrefs highscores.
/// </summary>
[System.Serializable]
public class highscores : MonoBehaviour
{
	public UILabel list;

/// <summary>
/// Puts the best score under the name just typed into the table and shows the table.
/// </summary>
public virtual void  OnSubmit (  ){
string[] rows = PlayerPrefs.GetString("highscores").Split('\n').Where(r => r.Length > 0)
	.Concat(new[] { PlayerPrefs.GetString("yourname") + ":" + PlayerPrefs.GetInt("highscore") })
	.OrderByDescending(r => int.Parse(r.Substring(r.LastIndexOf(':') + 1))).Take(10).ToArray();
PlayerPrefs.SetString("highscores", string.Join("\n", rows));
list.text = string.Join("\n", rows.Select((r, i) => (i + 1) + ". " + r).ToArray());
}
}

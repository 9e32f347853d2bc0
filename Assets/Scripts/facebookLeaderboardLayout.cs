/*
 * Fills a panel with up to five leaderboard rows built from a JSON string with a "data" array.
 * CreateLeaderboardGUI first calls Clean to remove existing rows, waits, then clones the cell
 * template once per entry and fills each clone's child objects by their names. Once rows are built
 * it stops the loading circle and sets isLoaded, and from then on later calls return at once. Hide
 * only fades the panel out.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class facebookLeaderboardLayout : MonoBehaviour
{
  public json records;
  public GameObject cell;
  public GameObject panel;
  public loadingCircle loading;
  public bool isLoaded;
  public facebookLeaderboardLayout()
  {
  }
  public virtual IEnumerator CreateLeaderboardGUI( string info )
  {
    // isLoaded is never reset in this class, so a built leaderboard is never rebuilt.
    if (isLoaded)
    {
      yield break;
    }
    Clean();
    // Destroy takes effect at the end of the frame, so by now the rows removed by Clean are gone.
    yield return new WaitForSeconds(0.2f);
    if (info != null)
    {
      Component[] children = panel.GetComponentsInChildren(typeof(Transform));
      // The result includes the panel's own Transform, so more than one means the panel has at
      // least one active child. Otherwise nothing is built and the loading circle is not stopped.
      if (children.Length > 1)
      {
        NGUITools.SetActive(panel, true);
        json parsed = json.fromString(info);
        records = parsed.getArray("data");
        int count = 5;
        Debug.Log("facebook leaderboard: " + info);
        // The row count is the smaller of 5 and the number of records, so 3 records give 3 rows.
        if (count > records.length())
        {
          count = records.length();
        }
        Debug.Log("facebook mordy do zrenenderowania: " + count);
        for (int i = 0; i < count; i++)
        {
          GameObject row = UnityEngine.Object.Instantiate(cell, Vector3.zero, Quaternion.identity) as GameObject;
          row.transform.parent = panel.transform;
          // Rows go down 60 units each from y 120: row 0 at 120, row 4 at -120.
          row.transform.localPosition = new Vector3(480, 120 - i * 60, -10);
          row.transform.localScale = new Vector3(1, 1, 1);
          json entry = records.getObject(i);
          Debug.Log("facebook leaderboard obiekt nr." + i + ": " + entry.stringify());
          int score = (int)entry.getNumber("score");
          Debug.Log("facebook score: " + score.ToString());
          json user = entry.getObject("user");
          string userName = user.getString("name");
          Debug.Log("facebook name: " + userName.ToString());
          string userId = user.getString("id");
          // Includes the row's own Transform as well as nested children, which are matched by
          // object name only.
          Component[] parts = row.GetComponentsInChildren(typeof(Transform));
          for (int j = 0; j < parts.Length; j++)
          {
            GameObject part = (parts[j] as Transform).gameObject;
            if (part.name == "pos")
            {
              (part.GetComponent(typeof(UILabel)) as UILabel).text = (i + 1).ToString() + ".";
            }
            else if (part.name == "name")
            {
              // A name containing a space is shortened to the text before the first space.
              int space = userName.IndexOf(" ");
              (part.GetComponent(typeof(UILabel)) as UILabel).text = space >= 0 ? userName.Substring(0, space) : userName;
            }
            else if (part.name == "pic")
            {
              // The picture object is only renamed to the user's id here; no image is set on it.
              part.name = userId;
            }
            else if (part.name == "score")
            {
              (part.GetComponent(typeof(UILabel)) as UILabel).text = przecinek.Dodaj(score);
            }
          }
          Debug.Log("facebook leaderboard obiekt nr." + i + " stworzony pomyslnie");
        }
        Debug.Log("facebook leaderboard end");
        loading.Stop();
        isLoaded = true;
      }
    }
  }
  public virtual void Hide()
  {
    TweenAlpha.Begin(panel, 0.5f, 0);
  }
  /// <summary>
  /// Removes both the template object and its clones anywhere under the panel, matched by exact
  /// name.
  /// </summary>
  public virtual void Clean()
  {
    Component[] sl = panel.GetComponentsInChildren(typeof(Transform));
    for (int sm = 0; sm < sl.Length; ++sm)
    {
      Transform ui = sl[sm] as Transform;
      if (ui.gameObject.name == "fbcell")
      {
        UnityEngine.Object.Destroy(ui.gameObject);
      }
      else
      {
        if (ui.gameObject.name == "fbcell(Clone)")
        {
          UnityEngine.Object.Destroy(ui.gameObject);
        }
      }
    }
  }
  public virtual void Main()
  {
  }
}

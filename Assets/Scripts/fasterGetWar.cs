/*
 * Asks a server once for the challenge list and sets the platform-war screen to one of three
 * states. A platform challenge that is live shows the war view with a slider. One that has not
 * started shows a countdown and a notification checkbox. Otherwise a truce message is shown. load
 * stores warStartDate for an upcoming war, and subscribeForWarNotification and getnij rely on it.
 * Those two keep one scheduled Android notification, whose id is held in the "pwNotificationId"
 * preference, in step with the checkbox.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class fasterGetWar : MonoBehaviour
{
  public json challengesArray;
  public UILabel statusLabel;
  public GameObject loadingObject;
  public GameObject noWarObject;
  public GameObject thereIsWarObject;
  public UISlider slider;
  public loadingCircle loadingCircle;
  public bool thereIs;
  public bool downloaded;
  public UILabel noPWStatusLabel;
  public bool foundButDidNotStarted;
  public GameObject notificationCheckbox;
  public UISprite pwCheckbox;
  public int warStartDate;
  public virtual IEnumerator load()
  {
    // Records, for this run of load only, whether an upcoming war was seen, so the truce text
    // below does not replace the countdown.
    var foundButDidNotStarted = false;
    // downloaded is set only after a successful parse, so after a network or server error a later
    // call sends the request again.
    if (!downloaded)
    {
      int i = default(int);
        thereIs = false;
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            statusLabel.text = "server unavailable";
            loadingCircle.Stop();
        }
        else
        {
            string url = "http://vr2.dataspin.io/entrypoint.php?data=";
            // The second host is used only when the stored "vr3" preference equals this exact
            // value.
            if (PlayerPrefs.GetInt("vr3") == 465726)
            {
                url = "http://vr3.dataspin.io/entrypoint.php?data=";
            }
            // The request is a JSON object with the action and the stored uid, scrambled by
            // DS_Encrypt and appended as the data query value.
            string js = "{";
            js += DataspinManager.CreateJson("action", "challenges", 1);
            js += DataspinManager.CreateJson("uid", PlayerPrefs.GetInt("uid").ToString(), 0);
            js += "}";
            url += DS_Encrypt.scrambleJson(js);
            var w = new WWW(url);
            // Yielding the WWW suspends the coroutine until the download finishes or fails.
            yield return w;
            if (!string.IsNullOrEmpty(w.error))
            {
                iTween.Stop(gameObject);
                loadingCircle.Stop();
                statusLabel.text = "server unavailable";
                loadingCircle.Stop();
                yield break;
            }
            else
            {
                statusLabel.text = "loading...";
                loadingCircle.Stop();
                json parsed = json.fromString(w.text);
                challengesArray = parsed.getArray("challenges");
                // The loop checks every challenge and never breaks early, so if there are several
                // platform challenges, later ones overwrite the screen set by earlier ones.
                while (i < challengesArray.length())
                {
                    json challenge = challengesArray.getObject(i);
                    if (challenge.getString("platform_challenge") == "1")
                    {
                        Debug.Log("found platform war!");
                        // A war is live when start_time <= now < end_time, with both compared
                        // against timeStamp.TimestampNow.
                        if ((UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("start_time")) <= timeStamp.TimestampNow()) && (UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("end_time")) > timeStamp.TimestampNow()))
                        {
                            Debug.Log("found platform war! its live");
                            thereIs = true;
                            NGUITools.SetActive(thereIsWarObject, true);
                            // Skill is the average score per player on each side, a side with no
                            // players counting as one. The slider shows the iOS share, so an iOS
                            // average of 300 and an Android average of 100 give 0.75; with no
                            // skill on either side it is split evenly.
                            float iosSkill = (UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("score_total_ios"))) * 1f / Mathf.Max(1, UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("players_no_ios")));
                            float androidSkill = (UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("score_total_android"))) * 1f / Mathf.Max(1, UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("players_no_android")));
                            slider.sliderValue = iosSkill + androidSkill > 0 ? iosSkill * 1f / (iosSkill * 1f + androidSkill * 1f) : 0.5f;
                            NGUITools.SetActive(loadingObject, false);
                            NGUITools.SetActive(noWarObject, false);
                        }
                        else {
                            // end_time <= now means the war is over; otherwise start_time is still
                            // in the future.
                            if (!(UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("end_time")) > timeStamp.TimestampNow()))
                            {
                                Debug.Log("Platform war ended...");
                                noPWStatusLabel.text = "temporary armstice";
                            }
                            else
                            {
                                // The start time is kept for scheduling the notification and for
                                // getnij's staleness check, which runs right away to set the
                                // checkbox.
                                warStartDate = UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("start_time"));
                                NGUITools.SetActive(thereIsWarObject, false);
                                NGUITools.SetActive(loadingObject, false);
                                NGUITools.SetActive(noWarObject, true);
                                NGUITools.SetActive(notificationCheckbox, true);
                                noPWStatusLabel.text = timeStamp.timeToWarStart(UnityScript.Lang.UnityBuiltins.parseInt(challenge.getString("start_time")));
                                getnij();
                                Debug.Log("found platform war but not yet open");
                                foundButDidNotStarted = true;
                            }
                        }
                    }
                    i++;
                }
                // When no war is live the no-war view is shown. The truce text is set only if no
                // upcoming war was found, so a countdown already written stays.
                if (!thereIs)
                {
                    NGUITools.SetActive(thereIsWarObject, false);
                    NGUITools.SetActive(loadingObject, false);
                    NGUITools.SetActive(noWarObject, true);
                    if (!foundButDidNotStarted)
                    {
                        noPWStatusLabel.text = "temporary armstice";
                    }
                }
                // Reached only on the success path, so the list is not fetched again after this.
                downloaded = true;
            }
        }
    }
  }
  
  /// <summary>
  /// Acts as a toggle: it schedules a notification when none is stored and cancels the stored one
  /// otherwise.
  /// </summary>
  public virtual void subscribeForWarNotification()
  {
    if (!PlayerPrefs.HasKey("pwNotificationId"))
    {
      // The delay is start minus now plus a random 0–3599. With a start of 10,000 and now at
      // 7,000, the notification fires 3,000 to 6,599 later.
      long currentDateEpoch = warStartDate - timeStamp.TimestampNow() + UnityEngine.Random.Range(0, 3600);
      int notificationId = EtceteraAndroid.scheduleNotification(currentDateEpoch, "It's on!", "Platform Wars started. Join now!", "Platform Wars started. Join now!", "platform_war");
      // The returned id is stored so this same notification can be cancelled by the next toggle or
      // by getnij.
      PlayerPrefs.SetInt("pwNotificationId", notificationId);
      Debug.Log("subscribe!");
    }
    else
    {
      EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("pwNotificationId"));
      PlayerPrefs.DeleteKey("pwNotificationId");
      Debug.Log("usuwam klucz");
    }
    // Brings the checkbox in line with whether a notification is now stored.
    getnij();
  }
  
  public virtual void getnij()
  {
    // A notification is stale once now passes warStartDate + 4000. With a start of 1,000, now
    // 5,000 keeps it and 5,001 cancels it and removes the key.
    if (!(warStartDate + 4000 >= timeStamp.TimestampNow()))
    {
      Debug.Log("obsolete notification, removing (Timestamp: " + (warStartDate + 4000).ToString() + " vs " + timeStamp.TimestampNow().ToString() + ")");
      EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("pwNotificationId"));
      PlayerPrefs.DeleteKey("pwNotificationId");
    }
    // The checkbox is shown or hidden purely by whether the id key exists.
    if (!PlayerPrefs.HasKey("pwNotificationId"))
    {
      pwCheckbox.alpha = 0;
      Debug.Log("no notification found, setting state to false");
    }
    else
    {
      pwCheckbox.alpha = 1;
      Debug.Log("notification found!");
    }
  }
  public virtual void Main()
  {
  }
}

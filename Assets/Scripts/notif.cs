/*
 * Shows a message on the shared notification panel for a set time: the static coroutine finds the
 * panel and label by object name, fades the panel in, waits czas seconds, fades out and disables
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript;
using Boo.Lang;

/*
To show notifications that remain only for certain amount of time
*/
[Serializable]
public class notif : MonoBehaviour
{
    public static System.Collections.IEnumerator ShowNotif(string tekst, float czas)
    {
        GameObject label = GameObject.Find("notif_label");
        GameObject panel = GameObject.Find("notification");
        ((UIPanel)panel.GetComponent(typeof(UIPanel))).enabled = true;
        ((UILabel)label.GetComponent(typeof(UILabel))).text = tekst;
        TweenAlpha.Begin(panel, 0.5f, 1f);
        yield return new WaitForSeconds(czas);
        yield return TweenAlpha.Begin(panel, 0.5f, 0f);
        // Waits out the 0.5-second fade before disabling, so with czas 3 the panel goes off
        // roughly 3.5 seconds after the call.
        yield return new WaitForSeconds(0.5f);
        ((UIPanel)panel.GetComponent(typeof(UIPanel))).enabled = false;
    }

    void Main() { }
}

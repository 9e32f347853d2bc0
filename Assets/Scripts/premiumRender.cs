/*
 * After a half-second delay, shows "premium player" in the first label and clears the second when
 * the stored "allbought" value is 1; any other value leaves both labels as they are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang;

/*
Rendering of ending text
*/
[Serializable]
public class premiumRender : MonoBehaviour
{
    public GameObject label1;
    public GameObject label2;

    public virtual void Start()
    {
        StartCoroutine(Render());
    }

    public virtual System.Collections.IEnumerator Render()
    {
        int stan = default(int);
        // The value is read before the wait, so a change made during it is ignored.
        stan = CryptoPlayerPrefs.GetInt("allbought");
        yield return new WaitForSeconds(0.5f);
        if (stan == 1)
        {
            ((UILabel)label1.GetComponent(typeof(UILabel))).text = "premium player";
            ((UILabel)label2.GetComponent(typeof(UILabel))).text = string.Empty;
        }
    }

    void Main() { }
}

/*
 * Drives one module's store button: a click buys the module with credits or toggles it between
 * enabled and disabled, and Render redraws the labels from the stored state. State sits in
 * CryptoPlayerPrefs under playerpref and credits under "c". A purchase needs both the local
 * balance and a server-reported coin total to cover cost, and OnClick charges whatever cost Render
 * last fetched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using Boo.Lang.Runtime.DynamicDispatching;
using UnityScript;
using UnityScript.Lang;
using Debug = UnityEngine.Debug;

/*
Handler for purchasing modules
*/
[Serializable]
public class modulePurchase : MonoBehaviour
{
    public int cost;
    public string playerpref;
    public UILabel costLabel;
    public string JSONMSG;
    public GameObject purchasing;
    public string sku;
	public int skuId;
    public DataspinPrices DataspinPrices;
    public int defaultCost;
    public UILabel promoLabel;

    public virtual IEnumerator OnClick() // on click on this
    {
        if (CryptoPlayerPrefs.GetInt(playerpref) == 0) // if module uninstalled
        {
            ((UIPanel)purchasing.GetComponent(typeof(UIPanel))).enabled = true;
            TweenAlpha.Begin(purchasing, 0.2f, 1f);
            // Local credits are checked first, and the server is asked only when they cover cost,
            // so a short local balance never sends a request.
            if (CryptoPlayerPrefs.GetInt("c") >= cost)
            {
                string url2 = "http://vr2.dataspin.io/entrypoint.php?data=";
                string js = "{";
                js = js + DataspinManager.CreateJson("action", "getcoinsamount", 1);
                js = js + DataspinManager.AddUidInfo(0);
                js = js + "}";
                url2 = url2 + DS_Encrypt.scrambleJson(js);
                WWW w = new WWW(url2);
                yield return w;
                // On a network error the overlay fades out and the coroutine stops before any
                // credits or module state change.
                if (!string.IsNullOrEmpty(w.error))
                {

                    print("Error: " + w.error);
                    TweenAlpha.Begin(purchasing, 0.2f, 0f);
                    StartCoroutine(notif.ShowNotif("There was an error while connecting with our server.\n Please check your internet connection.", 3));
                    yield break;
                }
                print(w.text);

                int coins_a = default(int);
                string coins_converted = json.fromString(w.text).getString("total_coins");
                // The server's total_coins is parsed as a float with invariant culture, so a dot
                // decimal separator reads correctly on any device locale, and is then converted to
                // an int.
                coins_a = UnityBuiltins.parseInt(float.Parse(json.fromString(w.text).getString("total_coins"), System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
                if (coins_a >= cost)
                {
                    // The deduction uses the local "c" balance, not the server total: with "c" at
                    // 800 and cost 500 it becomes 300, and only after that is the state set to 1.
                    CryptoPlayerPrefs.SetInt("c", CryptoPlayerPrefs.GetInt("c") - cost);
                    yield return new WaitForSeconds(0.05f);
                    CryptoPlayerPrefs.SetInt(playerpref, 1);
                    yield return new WaitForSeconds(0.05f);
                    StartCoroutine(Render());
                    TweenAlpha.Begin(purchasing, 0.2f, 0f);
                    StartCoroutine(notif.ShowNotif("Module bought.\n Now you can enable or disable this module", 4));
                    StartCoroutine(DataspinManager.PurchaseItem(sku, 1));
                    labels.Render();
                }
                else
                {
                    TweenAlpha.Begin(purchasing, 0.2f, 0f);
                    notEnoughCredits.Show();
                    infoTextChanger.changeTextTo("sorry, not enough credits!");
                }
            }
            else
            {
                TweenAlpha.Begin(purchasing, 0.2f, 0f);
                notEnoughCredits.Show();
            }
        }
        else if (CryptoPlayerPrefs.GetInt(playerpref) == -1) // if module disabled
        {

            CryptoPlayerPrefs.SetInt(playerpref, 1);
            yield return new WaitForSeconds(0.05f);
            StartCoroutine(Render());
        }
        else if (CryptoPlayerPrefs.GetInt(playerpref) == 1) // if module enabled
        {
            CryptoPlayerPrefs.SetInt(playerpref, -1);
            yield return new WaitForSeconds(0.05f);
            StartCoroutine(Render());
        }
    }

    public virtual IEnumerator Render()
    {
        int rprice = default(int);
        bool a = true;
        int stan = default(int);
        // The state is captured before the half-second wait, so a change made during the wait is
        // not shown until the next Render.
        stan = CryptoPlayerPrefs.GetInt(playerpref);
        yield return new WaitForSeconds(0.5f);
        if (this.DataspinPrices.connectionEstablished == a)
        {
            // Element 1 of the sku entry becomes cost and element 0 of the skuId entry becomes
            // rprice; the promo label below shows only while the two differ.
            cost = RuntimeServices.UnboxInt32(this.DataspinPrices.GetItemParams(sku)[1]);
			rprice = RuntimeServices.UnboxInt32(this.DataspinPrices.GetItemParams(skuId)[0]);
            if (cost == 0) cost = defaultCost;

            // An uninstalled state is overwritten with GetIfPurchased for the same key, and stan
            // takes that value too so the label below matches it.
            if (stan == 0)
            {
                CryptoPlayerPrefs.SetInt(playerpref, this.DataspinPrices.GetIfPurchased(playerpref));
                stan = this.DataspinPrices.GetIfPurchased(playerpref);
            }

        }
        else promoLabel.alpha = 0f;
        yield return new WaitForSeconds(0.5f);
		if (this.DataspinPrices.connectionEstablished == a && cost != rprice)
        {
            Debug.Log("There is promo on " + sku);
            promoLabel.alpha = 1f;
        }
        else
        {
            Debug.Log("There is no promo on " + sku);
            promoLabel.alpha = 0f;
        }

        // The enabled and disabled branches hide the promo label again after the check above, so
        // it stays visible only beside a price; a state other than 0, 1 or -1 leaves the label
        // text unchanged.
        if (stan == 1)
        {
            costLabel.text = "enabled";
            costLabel.color = new Color(1f, 0.615f, 0f, 1f);
            promoLabel.alpha = 0f;

        }
        else if (stan == -1)
        {
            costLabel.text = "disabled";
            costLabel.color = Color.white;
            promoLabel.alpha = 0f;
        }
        else if (stan == 0) costLabel.text = RuntimeServices.op_Addition(cost, " credits");
    }

    public virtual void Start()
    {
        StartCoroutine(Render());
        purchasing = GameObject.Find("purchasing");
    }
    void Main() { }
}

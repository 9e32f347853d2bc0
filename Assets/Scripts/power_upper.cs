/*
 * Buys a batch of a power-up when clicked: koszt is taken from store_handler's credits or cash
 * according to costType, count is added to the counter stored under playerpref, and store_handler
 * redraws its power-ups and cash.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class power_upper : MonoBehaviour
{
    public int koszt;
    public string playerpref;
    public string costType;
    public store_handler store_handler;
    public int count;
    public string sku;
    public AudioClip sound;

    public virtual void OnClick()
    {

        // Only "credits" and "cash" are handled; any other costType makes a click do nothing.
        if (costType == "credits")
        {
            if (this.store_handler.credits >= koszt)
            {
                // The stored balance is computed from store_handler.credits rather than re-read
                // from prefs, and the in-memory value is then lowered too; with 1000 credits,
                // koszt 250 and count 3, "c" becomes 750 and the counter grows by 3.
                CryptoPlayerPrefs.SetInt("c", this.store_handler.credits - koszt);
                CryptoPlayerPrefs.SetInt(playerpref, CryptoPlayerPrefs.GetInt(playerpref) + count);
                this.store_handler.credits = this.store_handler.credits - koszt;
                StartCoroutine(this.store_handler.RenderPowerUps());
                this.store_handler.RenderCash();
                StartCoroutine(DataspinManager.PurchaseItem(sku, 1));
                NGUITools.PlaySound(sound, 1f);
            }
            else
            {
                notEnoughCredits.Show();
                infoTextChanger.changeTextTo("sorry, not enough credits!");
            }
        }
        else if (costType == "cash")
        {
            // A cash shortfall only shows a notification, unlike the credits branch.
            if (this.store_handler.cash >= koszt)
            {
                CryptoPlayerPrefs.SetInt("cash", this.store_handler.cash - koszt);
                CryptoPlayerPrefs.SetInt(playerpref, CryptoPlayerPrefs.GetInt(playerpref) + count);
                this.store_handler.cash = this.store_handler.cash - koszt;
                StartCoroutine(this.store_handler.RenderPowerUps());
                this.store_handler.RenderCash();
                StartCoroutine(DataspinManager.PurchaseItem(sku, 1));
                NGUITools.PlaySound(sound, 1f);
            }
            else StartCoroutine(notif.ShowNotif("Not enough money", 3));
        }
    }

    void Main() { }
}

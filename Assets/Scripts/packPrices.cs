/*
 * Fills in the store's price, reward and special-offer labels for four item packs and four
 * currency packs from DataspinPrices. Start calls Render once. When a connection is established,
 * each pack's GetPackParams array supplies a price at element 2, a value at element 1 and the
 * reward text from element 0, and the offer label shows whenever elements 1 and 0 differ. Without
 * a connection only the offer labels are hidden, and price and reward labels keep whatever text
 * they already have.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;
using Boo.Lang.Runtime.DynamicDispatching;
using UnityScript;
using UnityScript.Lang;

/*
This handler renders pack prices on the IGS using the Dataspin's web API
*/
[Serializable]
public class packPrices : MonoBehaviour
{
    /// <summary>
    /// Source of connection state and per-sku pack parameters; it must be assigned, since Render
    /// dereferences it first.
    /// </summary>
    public DataspinPrices DataspinPrices;
    public UILabel smallPackPrice;
    public UILabel smallPackReward;
    /// <summary>
    /// Price read from element 2 and kept on the component after Render; the other Usd fields
    /// follow the same pattern.
    /// </summary>
    public float smallPackUsd;
    /// <summary>
    /// Value read from element 1; the currency packs format this field into their reward label,
    /// whereas item packs build theirs from element 0.
    /// </summary>
    public int smallPackRew;
    /// <summary>
    /// Key passed to GetPackParams; each of the eight sku fields selects one pack.
    /// </summary>
    public string smallSku;
    /// <summary>
    /// Alpha is set to 1 for a special offer and 0 otherwise, so the label is shown or hidden
    /// rather than rewritten.
    /// </summary>
    public UILabel smallSpecialOfferLabel;

    public UILabel mediumPackPrice;
    public UILabel mediumPackReward;
    public float mediumPackUsd;
    public int mediumPackRew;
    public string mediumSku;
    public UILabel mediumSpecialOfferLabel;

    public UILabel bigPackPrice;
    public UILabel bigPackReward;
    public float bigPackUsd;
    public int bigPackRew;
    public string bigSku;
    public UILabel bigSpecialOfferLabel;

    public UILabel hugePackPrice;
    public UILabel hugePackReward;
    public float hugePackUsd;
    public int hugePackRew;
    public string hugeSku;
    public UILabel hugeSpecialOfferLabel;

     public UILabel smallCurrencyPrice;
    public UILabel smallCurrencyReward;
    public float smallCurrencyUsd;
    public int smallCurrencyRew;
    public string smallCSku;
    public UILabel smallCSpecialOfferLabel;

    public UILabel mediumCurrencyPrice;
    public UILabel mediumCurrencyReward;
    public float mediumCurrencyUsd;
    public int mediumCurrencyRew;
    public string mediumCSku;
    public UILabel mediumCSpecialOfferLabel;

    public UILabel bigCurrencyPrice;
    public UILabel bigCurrencyReward;
    public float bigCurrencyUsd;
    public int bigCurrencyRew;
    public string bigCSku;
    public UILabel bigCSpecialOfferLabel;

    public UILabel hugeCurrencyPrice;
    public UILabel hugeCurrencyReward;
    public float hugeCurrencyUsd;
    public int hugeCurrencyRew;
    public string hugeCSku;
    public UILabel hugeCSpecialOfferLabel;

    public virtual void Start()
    {
        // Prices are rendered once, so a connection established later is not reflected until
        // Render is called again.
        Render(); // render prices
    }

    public virtual void Render()
    {
        bool a = true;
        // connectionEstablished is read once here, so all eight packs take the same branch.
        if (this.DataspinPrices.connectionEstablished == a)
        {
            // GetPackParams returns untyped elements, unboxed here to the field's type; the same
            // sku is looked up again for each element.
            smallPackUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(smallSku)[2]);
            smallPackRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(smallSku)[1]);
            // Example: if GetPackParams(smallSku) holds 100 at element 0, 120 at element 1 and
            // 0.99 at element 2, the price label reads "$ " followed by 0.99 and the reward label
            // reads "100 credits".
            smallPackPrice.text = RuntimeServices.op_Addition("$ ", smallPackUsd);
            smallPackReward.text = RuntimeServices.op_Addition(this.DataspinPrices.GetPackParams(smallSku)[0], " credits");

            // Continuing the example, 120 differs from 100, so the offer label is shown; equal
            // elements hide it.
            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(smallSku)[1], this.DataspinPrices.GetPackParams(smallSku)[0])) smallSpecialOfferLabel.alpha = 1f;
            else smallSpecialOfferLabel.alpha = 0f;

            mediumPackUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(mediumSku)[2]);
            mediumPackRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(mediumSku)[1]);
            mediumPackPrice.text = RuntimeServices.op_Addition("$ ", mediumPackUsd);
            mediumPackReward.text = RuntimeServices.op_Addition(this.DataspinPrices.GetPackParams(mediumSku)[0], " credits");

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(mediumSku)[1], this.DataspinPrices.GetPackParams(mediumSku)[0])) mediumSpecialOfferLabel.alpha = 1f;
            else mediumSpecialOfferLabel.alpha = 0f;

            bigPackUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(bigSku)[2]);
            bigPackRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(bigSku)[1]);
            bigPackPrice.text = RuntimeServices.op_Addition("$ ", bigPackUsd);
            bigPackReward.text = RuntimeServices.op_Addition(this.DataspinPrices.GetPackParams(bigSku)[0], " credits");

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(bigSku)[1], this.DataspinPrices.GetPackParams(bigSku)[0])) bigSpecialOfferLabel.alpha = 1f;
            else bigSpecialOfferLabel.alpha = 0f;

            hugePackUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(hugeSku)[2]);
            hugePackRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(hugeSku)[1]);
            hugePackPrice.text = RuntimeServices.op_Addition("$ ", hugePackUsd);
            hugePackReward.text = RuntimeServices.op_Addition(this.DataspinPrices.GetPackParams(hugeSku)[0], " credits");

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(hugeSku)[1], this.DataspinPrices.GetPackParams(hugeSku)[0])) hugeSpecialOfferLabel.alpha = 1f;
            else hugeSpecialOfferLabel.alpha = 0f;

            // Currency packs use the same three elements but build the reward label from element 1
            // with a "V$ " prefix instead of a " credits" suffix.
            smallCurrencyUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(smallCSku)[2]);
            smallCurrencyRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(smallCSku)[1]);
            smallCurrencyPrice.text = RuntimeServices.op_Addition("$ ", smallCurrencyUsd);
            // The Rew value is passed through przecinek.Dodaj before being appended to the prefix.
            smallCurrencyReward.text = RuntimeServices.op_Addition("V$ ", przecinek.Dodaj(smallCurrencyRew));

            // The offer test is the same as for item packs: the label is shown when elements 1 and
            // 0 differ.
            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(smallCSku)[1], this.DataspinPrices.GetPackParams(smallCSku)[0])) smallCSpecialOfferLabel.alpha = 1f;
            else smallCSpecialOfferLabel.alpha = 0f;

           mediumCurrencyUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(mediumCSku)[2]);
            mediumCurrencyRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(mediumCSku)[1]);
            mediumCurrencyPrice.text = RuntimeServices.op_Addition("$ ", mediumCurrencyUsd);
            mediumCurrencyReward.text = RuntimeServices.op_Addition("V$ ", przecinek.Dodaj(mediumCurrencyRew));

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(mediumCSku)[1], this.DataspinPrices.GetPackParams(mediumCSku)[0])) mediumCSpecialOfferLabel.alpha = 1f;
            else mediumCSpecialOfferLabel.alpha = 0f;

            bigCurrencyUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(bigCSku)[2]);
            bigCurrencyRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(bigCSku)[1]);
            bigCurrencyPrice.text = RuntimeServices.op_Addition("$ ", bigCurrencyUsd);
            bigCurrencyReward.text = RuntimeServices.op_Addition("V$ ", przecinek.Dodaj(bigCurrencyRew));

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(bigCSku)[1], this.DataspinPrices.GetPackParams(bigCSku)[0])) bigCSpecialOfferLabel.alpha = 1f;
            else bigCSpecialOfferLabel.alpha = 0f;

            hugeCurrencyUsd = RuntimeServices.UnboxSingle(this.DataspinPrices.GetPackParams(hugeCSku)[2]);
            hugeCurrencyRew = RuntimeServices.UnboxInt32(this.DataspinPrices.GetPackParams(hugeCSku)[1]);
            hugeCurrencyPrice.text = RuntimeServices.op_Addition("$ ", hugeCurrencyUsd);
            hugeCurrencyReward.text = RuntimeServices.op_Addition("V$ ", przecinek.Dodaj(hugeCurrencyRew));

            if (!RuntimeServices.EqualityOperator(this.DataspinPrices.GetPackParams(hugeCSku)[1], this.DataspinPrices.GetPackParams(hugeCSku)[0])) hugeCSpecialOfferLabel.alpha = 1f;
            else hugeCSpecialOfferLabel.alpha = 0f;

        }
        else
        {
            // Only the eight offer labels are reset here; price and reward labels and the stored
            // Usd and Rew fields keep their previous values.
            smallSpecialOfferLabel.alpha = 0f;
            mediumSpecialOfferLabel.alpha = 0f;
            bigSpecialOfferLabel.alpha = 0f;
            hugeSpecialOfferLabel.alpha = 0f;

            smallCSpecialOfferLabel.alpha = 0f;
            mediumCSpecialOfferLabel.alpha = 0f;
            bigCSpecialOfferLabel.alpha = 0f;
            hugeCSpecialOfferLabel.alpha = 0f;
            // when no internet connection is present
        }
    }

    void Main() { }
}

/*
 * Once at Start, and only when DataspinPrices reports a connection, takes element 1 of the shield
 * item's parameters as its price, shows it in priceLabel and passes it to shieldPurchase as the
 * charged cost.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;

/*
Rendering shield price in the IGS
*/
[Serializable]
public class shieldRenderer : MonoBehaviour
{
    public DataspinPrices DataspinPrices;
    public shieldPurchase shieldPurchase;
    public UILabel priceLabel;
    public int price;
    public string sku;

    public virtual void Start()
    {
        Render(); // render
    }

    public virtual void Render()
    {
        bool a = true;
        if (this.DataspinPrices.connectionEstablished == a)
        {
            price = RuntimeServices.UnboxInt32(this.DataspinPrices.GetItemParams(sku)[1]);
            priceLabel.text = RuntimeServices.op_Addition(price, " credits");
            shieldPurchase.cost = price;
        }
    }

    void Main() { }
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Prices, coin packs and purchases, read from the backend when a session starts (DataspinManager
/// sends GetPrices); until then connectionEstablished is false and the shop keeps its own prices.
/// </summary>
[System.Serializable]
public class DataspinPrices : MonoBehaviour
{
	public bool connectionEstablished;
	public json items;
	public json purchases;
	public json packs;

	public virtual IEnumerator GetPrices()
	{
		string js = "{";
		js += DataspinManager.CreateJson("action", "getappitems", 1);
		js += DataspinManager.AddUidInfo();
		js += DataspinManager.CreateJson("with_purchases", "1", 0);
		js += "}";
		WWW w = new WWW(DataspinManager.baseDataspinUrl + DS_Encrypt.scrambleJson(js));
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("prices: " + w.error);
			yield break;
		}
		json parsed = json.fromString(w.text);
		items = parsed.getArray("items");
		purchases = parsed.getArray("purchases");
		js = "{";
		js += DataspinManager.CreateJson("action", "getcoinpacks", 1);
		js += DataspinManager.AddUidInfo(0);
		js += "}";
		w = new WWW(DataspinManager.baseDataspinUrl + DS_Encrypt.scrambleJson(js));
		yield return w;
		if (!string.IsNullOrEmpty(w.error))
		{
			Debug.Log("coin packs: " + w.error);
			yield break;
		}
		packs = json.fromString(w.text).getArray("coinpacks");
		connectionEstablished = items != null && packs != null;
	}

	json Find(json list, string field, string value)
	{
		for (int i = 0; i < list.length(); i++)
		{
			if (list.getObject(i).getString(field) == value)
				return list.getObject(i);
		}
		return null;
	}

	/// <summary>
	/// [0] the item's regular price, [1] the price charged now; when they differ there is a promotion.
	/// </summary>
	public virtual int[] GetItemParams(string sku)
	{
		json item = Find(items, "internal_id", sku);
		return new int[] { (int)item.getNumber("base_price"), (int)item.getNumber("price") };
	}

	public virtual int[] GetItemParams(int id)
	{
		return GetItemParams(Find(items, "id", id.ToString()).getString("internal_id"));
	}

	/// <summary>
	/// [0] the pack's reward now and [1] its regular reward (a difference is a special offer), [2]
	/// its price in USD.
	/// </summary>
	public virtual object[] GetPackParams(string sku)
	{
		json pack = Find(packs, "internal_id", sku);
		return new object[] { (int)pack.getNumber("reward"), (int)pack.getNumber("base_reward"), (float)pack.getNumber("usd") };
	}

	/// <summary>
	/// 1 when the backend holds a purchase of that module (its pref name is the item's internal
	/// id), else 0.
	/// </summary>
	public virtual int GetIfPurchased(string pref)
	{
		return Find(purchases, "internal_id", pref) != null ? 1 : 0;
	}
}

/*
 * Renews energy for a fixed price when clicked: with at least 100000 cash it deducts that amount,
 * records the purchase and resets the energy manager; otherwise it shows the not-enough label.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class energyRenew : MonoBehaviour
{
	public GameObject panel;

	public energyManager energy;

	public UILabel notEnoughLabel;

	public AudioClip sound;

	public virtual void Main()
	{
	}

	public virtual IEnumerator OnClick()
	{
		if (CryptoPlayerPrefs.GetInt("cash") >= 100000)
		{
			CryptoPlayerPrefs.SetInt("cash", CryptoPlayerPrefs.GetInt("cash") - 100000);
			StartCoroutine_Auto(DataspinManager.PurchaseItem("energy_renew", 1));
			StartCoroutine_Auto(energy.Reset());
			// The panel fade and sound wait 0.3 s, while the energy reset starts at once.
			yield return new WaitForSeconds(0.3f);
			TweenAlpha.Begin(panel, 1f, 0f);
			NGUITools.PlaySound(sound, 1f);
		}
		else
		{
			Debug.Log("not enough");
			notEnoughLabel.alpha = 1f;
		}
	}
}

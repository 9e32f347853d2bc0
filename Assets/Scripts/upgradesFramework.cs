/*
 * Shows one upgrade's price, progress and effect text: after a short delay Render may replace the
 * inspector costs with server prices from DataspinPrices, reads the owned level from
 * CryptoPlayerPrefs under upgradePrefName, and fills the cost label, slider and info label.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class upgradesFramework : MonoBehaviour
{

	public int[] costs;
	public int[] levelsRequired;
	public string upgradePrefName;
	public UILabel cost_label;
	public UISlider progress;
	public UILabel info;
	public string textInfo;
	public string unitType;
	public int prefLevel;
	public string sku;
	public GameObject purchasing;
	public string data;
	public int upgradeIndex;
	public DataspinPrices DataspinPrices;
	public UILabel promoLabel;
	
	public IEnumerator Start()
	{
		data = System.DateTime.Now.DayOfYear + "_" + System.DateTime.Now.Year;
		yield return new WaitForSeconds(0.2f);
		StartCoroutine(Render());
	}

	public IEnumerator Render()
	{
		bool ui = true;
		// The loop stops once the connection flag is not true; item i is looked up as sku plus
		// i+1, and its element 1 becomes the cost. A failed lookup is logged and keeps the
		// inspector cost.
		for ( int i=0 ; this.DataspinPrices.connectionEstablished == ui && i<costs.Length ; i++ ){
			try{
				costs[i] = this.DataspinPrices.GetItemParams(sku+ (i+1).ToString())[1];
			}catch(System.Exception e){
				Debug.Log(sku+ (i+1).ToString() + " - UpgradesPricesCheck - couldnt assign price from server! msg: " + e.Message + ": " + e.StackTrace);
			}		
		}
		
		try{
			if (this.DataspinPrices.connectionEstablished == ui){
				// The promo label shows when the first item's elements 1 and 0 differ; any
				// exception leaves its alpha as it was.
				if ( this.DataspinPrices.GetItemParams(sku + 1.ToString())[1] != this.DataspinPrices.GetItemParams(sku + 1.ToString())[0] )
					promoLabel.alpha = 1;
				else
					promoLabel.alpha = 0;
			}
		}catch(System.Exception){}
		prefLevel = CryptoPlayerPrefs.GetInt(upgradePrefName);
		yield return new WaitForSeconds(0.7f);
		float zmienna = prefLevel;
		// Level 15 is the maximum; below it, costs must have more than prefLevel entries.
		if (prefLevel == 15)
		{
			cost_label.text = "Maxed out";
		}
		else
		{
			cost_label.text = "V$ " + przecinek.Dodaj(costs[prefLevel]);
		}
		// The slider fills level/15, e.g. level 6 gives 0.4.
		progress.sliderValue = zmienna * 1f / 15;
		info.text = textInfo;
		labels.Render();
		if (unitType == "px10")
		{
			info.text = info.text + ("increased by " + (prefLevel * 10) + "%");
		}
		else if (unitType == "p")
		{
			info.text = info.text + ("increased by " + prefLevel + "%");
		}
		else if (unitType == "pointsx100")
		{
			info.text = info.text + ("increased by " + (prefLevel * 100));
		}
		else if (unitType == "pointsx500")
		{
			info.text = info.text + ("increased by " + (prefLevel * 500));
		}
		else if (unitType == "freq")
		{
			info.text = info.text + ("frequency increased by " + prefLevel + "%");
		}
		else if (unitType == "time01")
		{
			// Each level adds 0.05 seconds, e.g. level 3 shows 0.15 sec.
			info.text = info.text + ("increased by " + (prefLevel * 1f / 20f).ToString("f2") + " sec");
		}
		else if (unitType == "nearmiss")
		{
			info.text = info.text + ("near miss chance increased");
		}
		else if (unitType == "sec")
		{
			float seconds = prefLevel * 0.4f;
			info.text = info.text + ("lasts " + seconds.ToString("f1") + " seconds longer");
		}
	}
}

/*
 * Drives a five-tab shop screen: Refresh(n) highlights tab n's label, enables and fades in that
 * tab's panel and its side panel, and records n in state, while FadePanel fades out and disables
 * the tab state named before. Tabs are 1 upgrades, 2 power-ups, 3 modules, 4 store and 5 codes.
 * Cash, credits and power-up counts are read from CryptoPlayerPrefs into NGUI labels, and
 * RenderPowerUps and RenderCash can be called again after the stored values change.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class store_handler : MonoBehaviour
{

	public GameObject stripes;
	/// <summary>
	/// Currently shown tab, 1 to 5; 0 means no tab is shown, so the next Refresh fades nothing out.
	/// </summary>
	public int state;
	public float pos_1;
	public float pos_2;
	public float pos_3;
	public float pos_4;
	public GameObject upgrades_label;
	public GameObject power_ups_label;
	public GameObject store_label;
	public GameObject modules_label;
	public GameObject codes_label;
	public GameObject store;
	public GameObject modules;
	public GameObject upgrades;
	public GameObject power_ups;
	public GameObject codes;
	public GameObject storeAdditions;
	public GameObject modulesAdditions;
	public GameObject powerUpsAdditions;
	public nguiSoundZagraj nguiSoundZagraj;
	public int cash;
	public int credits;
	public GameObject cashLabel;
	public GameObject creditsLabel;
	public int exp_count;
	public int score_count;
	public GameObject exp_count_label;
	public GameObject score_count_label;

	/// <summary>
	/// The counts appear 0.3 seconds after the cash and credits, because RenderPowerUps waits
	/// before writing its labels.
	/// </summary>
	public void executePowerupPack()
	{
		StartCoroutine(RenderPowerUps());
		RenderCash();
	}

	public void Start()
	{
		cash = CryptoPlayerPrefs.GetInt("cash");
		credits = CryptoPlayerPrefs.GetInt("c");
		exp_count = CryptoPlayerPrefs.GetInt("experience_doubler");
		score_count = CryptoPlayerPrefs.GetInt("score_doubler");
		StartCoroutine(RenderPowerUps());
	}
	
	/// <summary>
	/// Reads the stored counts before the delay, so the labels show the values as of the call.
	/// </summary>
	public IEnumerator RenderPowerUps()
	{
		exp_count = CryptoPlayerPrefs.GetInt("experience_doubler");
		score_count = CryptoPlayerPrefs.GetInt("score_doubler");
		yield return new WaitForSeconds(0.3f);
		((UILabel)exp_count_label.GetComponent(typeof(UILabel))).text = exp_count.ToString();
		((UILabel)score_count_label.GetComponent(typeof(UILabel))).text = score_count.ToString();
	}

	/// <summary>
	/// Reads stored values directly rather than the cash and credits fields, so it reflects changes
	/// made after Start.
	/// </summary>
	public void RenderCash()
	{
		((UILabel)cashLabel.GetComponent(typeof(UILabel))).text = "V$ " + przecinek.Dodaj(CryptoPlayerPrefs.GetInt("cash"));
		((UILabel)creditsLabel.GetComponent(typeof(UILabel))).text = CryptoPlayerPrefs.GetInt("c") + " credits";
	}

	public void UpdateCr()
	{
		((UILabel)creditsLabel.GetComponent(typeof(UILabel))).text = CryptoPlayerPrefs.GetInt("c") + " credits";
	}

	/// <summary>
	/// Setting state to 0 first makes Refresh(1) always start FadePanel, which then matches no
	/// branch, and always redo the upgrades tab even if it was already shown.
	/// </summary>
	public void NoElo()
	{
		state = 0;
		Refresh(1);
	}

	public void GottaShoppin()
	{
		Refresh(4);
	}

	public void Refresh(int param)
	{
		// FadePanel must start before the branches below overwrite state: StartCoroutine runs it
		// up to its first yield at once, so it reads the previous tab. Passing the current tab
		// skips the fade but still replays the sound and tweens.
		if(param != state)
		{
			StartCoroutine(FadePanel());
		}
		if (param == 1)
		{
			nguiSoundZagraj.Zagraj();
			// The chosen label goes to full alpha and the other four to 0.5, a pattern each branch
			// repeats.
			TweenAlpha.Begin(upgrades_label, 0.2f, 1f);
			TweenAlpha.Begin(power_ups_label, 0.2f, 0.5f);
			TweenAlpha.Begin(codes_label, 0.2f, 0.5f);
			TweenAlpha.Begin(store_label, 0.2f, 0.5f);
			TweenAlpha.Begin(modules_label, 0.2f, 0.5f );
			((UIPanel)upgrades.GetComponent( typeof(UIPanel) )).enabled = true;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).enabled = false;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).alpha = 0;
			TweenAlpha.Begin(modulesAdditions, 0.2f, 0);
			TweenAlpha.Begin(upgrades, 0.2f, 1-0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 0);
			state = 1;
		}
		else if (param == 2)
		{
			nguiSoundZagraj.Zagraj();
			TweenAlpha.Begin(upgrades_label, 0.2f, 0.5f);
			TweenAlpha.Begin(power_ups_label, 0.2f, 1f);
			TweenAlpha.Begin(store_label, 0.2f, 0.5f);
			TweenAlpha.Begin(codes_label, 0.2f, 0.5f);
			TweenAlpha.Begin(modules_label, 0.2f, 0.5f );
			((UIPanel)power_ups.GetComponent( typeof(UIPanel) )).enabled = true;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).enabled = false;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).alpha = 0;
			TweenAlpha.Begin(power_ups, 0.2f, 1-0);
			((UIPanel)powerUpsAdditions.GetComponent(typeof(UIPanel))).enabled = true;
			TweenAlpha.Begin(modulesAdditions, 0.2f, 0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 1- 0);
			state = 2;
		}
		else if (param == 3)
		{
			nguiSoundZagraj.Zagraj();
			TweenAlpha.Begin(upgrades_label, 0.2f, 0.5f);
			TweenAlpha.Begin(power_ups_label, 0.2f, 0.5f);
			TweenAlpha.Begin(store_label, 0.2f, 0.5f);
			TweenAlpha.Begin(modules_label, 0.2f, 1f );
			TweenAlpha.Begin(codes_label, 0.2f, 0.5f);
			((UIPanel)modules.GetComponent( typeof(UIPanel) )).enabled = true;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).enabled = false;
			// The modules side panel is enabled only while the stored allbought value is 0.
			if(CryptoPlayerPrefs.GetInt("allbought") == 0){
				((UIPanel)modulesAdditions.GetComponent(typeof(UIPanel))).enabled = true;
				TweenAlpha.Begin(modulesAdditions, 0.2f, 1);
			}
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).alpha = 0;
			TweenAlpha.Begin(modulesAdditions, 0.2f, 1-0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 0f );
			TweenAlpha.Begin(modules, 0.2f, 1-0);
			state = 3;
		}
		else if (param == 4)
		{
			nguiSoundZagraj.Zagraj();
			TweenAlpha.Begin(upgrades_label, 0.2f, 0.5f);
			TweenAlpha.Begin(power_ups_label, 0.2f, 0.5f);
			TweenAlpha.Begin(store_label, 0.2f, 1f);
			TweenAlpha.Begin(modules_label, 0.2f, 0.5f );
			TweenAlpha.Begin(codes_label, 0.2f, 0.5f);
			((UIPanel)store.GetComponent( typeof(UIPanel) )).enabled = true;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).enabled = true;
			// The store side panel fades in over 0.5 seconds, slower than the 0.2-second tweens
			// elsewhere.
			TweenAlpha.Begin(storeAdditions, 0.5f, 1);
			TweenAlpha.Begin(modulesAdditions, 0.2f, 0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 0);
			TweenAlpha.Begin(store, 0.2f, 1-0);
			state = 4;
		}
		else if (param == 5)
		{
			nguiSoundZagraj.Zagraj();
			TweenAlpha.Begin(upgrades_label, 0.2f, 0.5f);
			TweenAlpha.Begin(power_ups_label, 0.2f, 0.5f);
			TweenAlpha.Begin(store_label, 0.2f, 0.5f);
			TweenAlpha.Begin(modules_label, 0.2f, 0.5f );
			TweenAlpha.Begin(codes_label, 0.2f, 1f);
			((UIPanel)codes.GetComponent( typeof(UIPanel) )).enabled = true;
			// Unlike the other tabs, this one only fades the store side panel and leaves its
			// enabled flag as it was.
			TweenAlpha.Begin(storeAdditions, 0.2f, 0);
			TweenAlpha.Begin(modulesAdditions, 0.2f, 0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 0);
			TweenAlpha.Begin(codes, 0.2f, 1-0);
			state = 5;
		}
	}
	
	/// <summary>
	/// Hides the tab named by state when called: tweens its panels to alpha 0 over 0.2 seconds,
	/// waits that long so the fade can finish, then disables them. State 0 or any value outside 1
	/// to 5 does nothing.
	/// </summary>
	public IEnumerator FadePanel()
	{
		if (state == 1)
		{
			TweenAlpha.Begin(upgrades, 0.2f, 0);
			yield return new WaitForSeconds(0.2f);
			((UIPanel)upgrades.GetComponent( typeof(UIPanel) )).enabled = false;
		}
		else if (state == 2)
		{
			TweenAlpha.Begin(power_ups, 0.2f, 0);
			TweenAlpha.Begin(powerUpsAdditions, 0.2f, 0);
			yield return new WaitForSeconds(0.2f);
			((UIPanel)power_ups.GetComponent( typeof(UIPanel) )).enabled = false;
		}
		else if (state == 3)
		{
			TweenAlpha.Begin(modules, 0.2f, 0);
			TweenAlpha.Begin(modulesAdditions, 0.2f, 0);
			yield return new WaitForSeconds(0.2f);
			((UIPanel)modules.GetComponent( typeof(UIPanel) )).enabled = false;
			((UIPanel)modulesAdditions.GetComponent( typeof(UIPanel) )).enabled = false;
		}
		else if (state == 4)
		{
			TweenAlpha.Begin(store, 0.2f, 0);
			TweenAlpha.Begin(storeAdditions, 0.2f, 0);
			yield return new WaitForSeconds(0.2f);
			((UIPanel)store.GetComponent( typeof(UIPanel) )).enabled = false;
			((UIPanel)storeAdditions.GetComponent(typeof(UIPanel))).enabled = false;
		}
		else if (state == 5)
		{
			TweenAlpha.Begin(codes, 0.2f, 0);
			yield return new WaitForSeconds(0.2f);
			((UIPanel)codes.GetComponent( typeof(UIPanel) )).enabled = false;
			((UIPanel)codes.GetComponent( typeof(UIPanel) )).enabled = false;
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Counts the upgrades that the player's cash can buy now and shows the count on the menu's
/// new-upgrade badges.
/// </summary>
[System.Serializable]
public class calculateUpgrades : MonoBehaviour
{
	public upgradesFramework[] upgrades;
	public mainSteering mainSteering;

	public virtual IEnumerator GetAndSet()
	{
		// The upgrades render their server prices within the first second.
		yield return new WaitForSeconds(1f);
		int cash = CryptoPlayerPrefs.GetInt("cash");
		int affordable = 0;
		foreach (upgradesFramework upgrade in upgrades)
		{
			int level = CryptoPlayerPrefs.GetInt(upgrade.upgradePrefName);
			if (level < 15 && upgrade.costs[level] <= cash)
				affordable++;
		}
		mainSteering.upgrcount.text = affordable.ToString();
		mainSteering.upgrcount2.text = affordable.ToString();
		mainSteering.newupgrade.alpha = affordable > 0 ? 1 : 0;
		mainSteering.newupgrade2.alpha = affordable > 0 ? 1 : 0;
	}
}

/*
 * Drives the shop through the Play harness and checks each spend against three places: the
 * encrypted local prefs, the on-screen labels and the fake backend's balance. Every test starts
 * with Play.Start, which sets the opening credits, cash and saved prefs. Later Play.Start calls
 * with sameBackend keep the backend's data while the local state starts again. Play.Run advances
 * game time, so fades and backend replies are only asserted after it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 16 to 22: the shop and the player's cash and credits.</summary>
public class ShopTests
{
	[Fact]
	public void ShopOpensOnItsStoreTabAndTabsFadeTheOldOneOut()
	{
		// Cash of 1234567 is shown with thousands separators, giving "V$ 1,234,567".
		Play.Start(credits: 7, cash: 1234567);
		Play.OpenShop();
		store_handler store = Play.Get<store_handler>();
		Assert.Equal(4, store.state);
		Assert.True(Play.Panel("store").enabled);
		Assert.Equal("V$ 1,234,567", Play.Label("labels.cashLabel").text);
		// Setting the button's state before the tap picks which tab it opens. After 0.3 seconds
		// the new panel is fully faded in and the store panel is disabled.
		Play.Get<state_button>().state = 2;
		Play.Tap("state_button");
		Assert.Equal(2, store.state);
		Play.Run(0.3f);
		Assert.True(Play.Panel("power_ups").enabled);
		Assert.Equal(1f, Play.Panel("power_ups").alpha);
		Assert.False(Play.Panel("store").enabled);
	}

	[Fact]
	public void PowerUpsBoughtInTheShopWithCreditsOrCashAndRefusedWithout()
	{
		Play.Start(cash: 10);
		// Five goes to credits, not cash, because amounts of a hundred or less are credits, as the
		// last test in this file checks.
		Play.Object("thisAddDsBalance").SendMessage("Add", 5);
		Play.OpenShop();
		// With 5 credits, two taps leave 1, so each power-up costs 2 credits. The third tap is
		// refused because 1 is less than 2, and the count stays at 1.
		Play.Tap("power_upper");
		Play.Tap("power_upper");
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal(2, CryptoPlayerPrefs.GetInt("score_doubler"));
		Play.Run(0.5f);
		Assert.Equal("2", Play.Label("score_count_label").text);
		Assert.Equal("1 credits", Play.Label("store_handler.creditsLabel").text);
		Assert.Equal(2, Play.Sent("purchaseitem").Count);
		Assert.Equal(1, Play.backend.Balance(Play.Uid).credits);
		Play.Tap("power_upper");
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal("sorry, not enough credits!", Play.Label("infoTextChanger").text);
		Play.Run(0.5f);
		Assert.Equal(1f, Play.Panel("notEnoughCredits").alpha);
		power_upper powerUp = Play.Get<power_upper>();
		// Switching the cost to 10 cash lets the next tap spend all 10 cash. The tap after that,
		// with 0 cash, is refused with its own message.
		powerUp.costType = "cash";
		powerUp.koszt = 10;
		Play.Tap("power_upper");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("cash"));
		Play.Tap("power_upper");
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("score_doubler"));
		Assert.Equal("Not enough money", Play.Label("notif_label").text);
	}

	[Fact]
	public void ModuleIsBoughtWithCreditsCheckedOnTheBackendThenSwitched()
	{
		Play.Start(credits: 50);
		Play.OpenShop();
		// With 50 credits, the 30-credit module leaves 20, both locally and on the backend.
		Assert.Equal("30 credits", Play.Label("costLabel").text);
		Assert.Equal(1f, Play.Label("modulePurchase.promoLabel").alpha);
		Play.Tap("modulePurchase");
		Play.Run(1.2f);
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("shield_module"));
		Assert.Equal(20, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal("enabled", Play.Label("costLabel").text);
		Assert.Equal(20, Play.backend.Balance(Play.Uid).credits);
		// Later taps only toggle the owned module between enabled and disabled, and the stored
		// shield_module flag stays 1.
		Play.Tap("modulePurchase");
		Play.Run(1.1f);
		Assert.Equal("disabled", Play.Label("costLabel").text);
		Play.Tap("modulePurchase");
		Play.Run(1.1f);
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("shield_module"));
	}

	[Fact]
	public void ModuleIsNotBoughtWhenTheBackendHoldsTooFewCredits()
	{
		Play.Start(credits: 50);
		// The backend holds 10 while local prefs hold 50. The purchase follows the backend: it is
		// refused, local credits stay at 50, and no purchaseitem message is sent.
		Play.backend.SetBalance(SystemInfo.deviceUniqueIdentifier, 10, 0);
		Play.Tap("modulePurchase");
		Play.Run(1f);
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("shield_module"));
		Assert.Equal(50, CryptoPlayerPrefs.GetInt("c"));
		Assert.Equal("sorry, not enough credits!", Play.Label("infoTextChanger").text);
		Assert.Empty(Play.Sent("purchaseitem"));
	}

	[Fact]
	public void ModuleIsNotBoughtWhileTheBackendIsDown()
	{
		Play.Start(credits: 50);
		Play.backend.Stop();
		Play.Tap("modulePurchase");
		Play.Run(1f);
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("shield_module"));
		Assert.StartsWith("There was an error while connecting", Play.Label("notif_label").text);
	}

	[Fact]
	public void ModuleBoughtOnAnotherPhoneIsEnabledFromTheBackend()
	{
		Play.Start(credits: 50);
		Play.Tap("modulePurchase");
		Play.Run(1.5f);
		// A fresh local start on the same backend stands in for another phone. Opening the shop
		// restores the module from the backend's record.
		Play.Start(sameBackend: true);
		Play.OpenShop();
		Assert.Equal(1, CryptoPlayerPrefs.GetInt("shield_module"));
		Assert.Equal("enabled", Play.Label("costLabel").text);
	}

	[Fact]
	public void UpgradeShowsTheBackendPriceOfItsNextLevel()
	{
		// At level 2 the slider shows 2 of 15 levels and the label shows the backend price for
		// level 3. The local costs array still holds its own first price of 4000.
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("immune_level", 2));
		Play.OpenShop();
		upgradesFramework upgrade = Play.Get<upgradesFramework>();
		Assert.Equal(4000, upgrade.costs[0]);
		Assert.Equal(1f, Play.Label("upgradesFramework.promoLabel").alpha);
		Assert.Equal("V$ 30,000", upgrade.cost_label.text);
		Assert.Equal(2f / 15, upgrade.progress.sliderValue, 3);
		Assert.Equal("invulnerability lasts 0.8 seconds longer", upgrade.info.text);
	}

	[Fact]
	public void UpgradeKeepsItsOwnPricesOfflineAndIsMaxedOutAtFifteen()
	{
		// The first start saves level 15 while the backend is up. The restart runs with the
		// backend stopped, so prices come only from the upgrade's own array.
		Play.Start(saved: () => CryptoPlayerPrefs.SetInt("immune_level", 15));
		Play.backend.Stop();
		Play.Start(sameBackend: true, saved: () => CryptoPlayerPrefs.SetInt("immune_level", 15));
		Play.OpenShop();
		upgradesFramework upgrade = Play.Get<upgradesFramework>();
		Assert.Equal(4000, upgrade.costs[0]);
		Assert.Equal("Maxed out", upgrade.cost_label.text);
		Assert.Equal(1f, upgrade.progress.sliderValue);
	}

	[Fact]
	public void PricesAndPacksComeFromTheBackend()
	{
		Play.Start();
		Play.OpenShop();
		packPrices packs = Play.Get<packPrices>();
		Assert.Equal("$ 0.99", packs.smallPackPrice.text);
		Assert.Equal("25 credits", packs.smallPackReward.text);
		Assert.Equal(1f, packs.smallSpecialOfferLabel.alpha);
		Assert.Equal(0f, packs.mediumSpecialOfferLabel.alpha);
		Assert.Equal("V$ 600,000", packs.bigCurrencyReward.text);
		Assert.Equal(1f, packs.bigCSpecialOfferLabel.alpha);
		Assert.Equal("3 credits", Play.Get<shieldRenderer>().priceLabel.text);
		Assert.Equal(3, Play.Get<shieldPurchase>().cost);
	}

	[Fact]
	public void EnergyShowsWhatIsLeftAndIsRenewedForCash()
	{
		// The runs-today key combines the day of year and the year, so it only counts today's
		// runs. Six runs leave 40%, which makes each run worth 10% of the energy.
		string today = "runsMultiToday" + System.DateTime.Now.DayOfYear + "_" + System.DateTime.Now.Year;
		Play.Start(cash: 100000, saved: () => PlayerPrefs.SetInt(today, 6));
		Play.Get<energySlider>().Get();
		Assert.Equal("40%", Play.Label("thumb").text);
		Assert.Equal(0.72f, Play.Label("energyHeader").color.g, 3);
		// Renewing costs the whole 100000 cash. The second tap, with 0 cash, only shows the
		// not-enough label.
		Play.Tap("energyRenew");
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("cash"));
		Play.Run(0.5f);
		Assert.Equal(1f, Play.Get<energyManager>().Percentage());
		Assert.Equal("energy_renew", (string)Play.Sent("purchaseitem").Single()["iid"]);
		Assert.Equal(0, Play.backend.Balance(Play.Uid).cash);
		Play.Tap("energyRenew");
		Assert.Equal(1f, Play.Label("notEnoughLabel").alpha);
	}

	[Fact]
	public void SeededGamesUseEnergyUpADayAtATime()
	{
		Play.Start();
		energyManager energy = Play.Get<energyManager>();
		// One seeded multiplayer start uses one run's 10%, leaving 90%.
		Play.Car.SendMessage("MultiStart", 1);
		Play.Run(1.5f);
		Assert.Equal(0.9f, energy.Percentage(), 3);
		Play.Get<energySlider>().Get();
		Assert.Equal("90%", Play.Label("thumb").text);
	}

	[Fact]
	public void BalanceAddedGoesToCashOverAHundredElseToCredits()
	{
		Play.Start();
		thisAddDsBalance balance = Play.Get<thisAddDsBalance>();
		balance.Add(500);
		balance.Add(5);
		Play.Run(0.2f);
		Assert.Equal(500, CryptoPlayerPrefs.GetInt("cash"));
		Assert.Equal(5, CryptoPlayerPrefs.GetInt("c"));
		// The backend tuple is ordered as credits, then cash.
		Assert.Equal((5, 500), Play.backend.Balance(Play.Uid));
	}
}

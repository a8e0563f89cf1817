/*
 * Drives the store screens by named clicks for a new player and checks what each purchase grants
 * to Monk and to GlobalInformation. Buy marks a product code paid through Store.MarkPaid before
 * clicking its buy button, and a click without that must grant nothing. Several tests restart into
 * VTREE afterwards to check that the purchase was saved.
 */
using System;
using System.Linq;
using Platform;
using UnityEngine;
using Xunit;

// The store: packs, bonuses and coin bundles for real money, bought through the phone's store (paid only when a test says so).
public class StoreTests : GameTest {
	static Character Monk { get { return Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Monk); } }
	/// <summary>
	/// Finds the first screen line starting with "name: " and returns the rest of it, or null if
	/// none matches; for the line "Coins: 4100" and name "Coins", it skips 5 + 2 characters and
	/// returns "4100".
	/// </summary>
	static string Text(string name) { return Program.Screen().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault(); }
	static int OwnedSkins(Mount m) { return m.skins.Count(s => s.isPurchased); }

	// A new player (Monk, 1100 coins) in the main menu.
	public StoreTests() {
		NewPlayer();
	}

	/// <summary>
	/// The code is marked paid before the click, so the purchase that the click starts is treated
	/// as paid.
	/// </summary>
	void Buy(string code) {
		Store.MarkPaid(code);
		Program.Click(code + "BuyButton");
	}

	[Fact]
	public void StoreShowsItsPricesAndGivesNothingUnpaid() {
		Program.Click("PacksTab");
		Assert.Equal("$1.99", Text("StarterPackPrice"));
		Program.Click("StarterPackBuyButton");
		Program.Click("KartPackBuyButton");
		Program.Click("BonusesTab");
		Assert.Equal("$1.49", Text("SuperTunePrice"));
		Program.Click("SuperTuneBuyButton");
		Program.Click("BuyCoinsButton");
		Assert.Equal("$6.99", Text("SilverBundleLargePrice"));
		Program.Click("SilverBundleLargeBuyButton");
		// No product was marked paid, so the coins, the pack, the mounts, the skins and the bonus
		// date all keep a new player's values.
		Assert.Equal(1100, Info.SilverCoins);
		Assert.False(Monk.GetPack("Starter pack").isPurchased);
		Assert.Single(Monk.mounts, m => m.isPurchased);
		Assert.Equal(1, OwnedSkins(Monk.GetMount("StandardMount")));
		Assert.Equal(new DateTime(), Info.luckyCharmBonusEndDate);
	}

	[Fact]
	public void PaidPacksUnlockWhatTheyName() {
		Program.Click("PacksTab");
		Buy("StarterPack");
		Assert.True(Monk.GetPack("Starter pack").isPurchased);
		Assert.Equal(3, OwnedSkins(Monk.GetMount("StandardMount")));
		// 1600 is the new player's 1100 coins plus 500 from the starter pack.
		Assert.Equal(1600, Info.SilverCoins);
		Buy("KartPack");
		Assert.True(Monk.mounts.All(m => m.isPurchased));
		Buy("ColourSkinPack");
		// The per-mount owned skins over all of Monk's mounts total 8, and the restart below must
		// keep that count.
		Assert.Equal(3 + 1 + 1 + 3, Monk.mounts.Sum(OwnedSkins));
		// Tig's second mount stays unbought, so packs bought as Monk apply to Monk alone.
		Assert.False(Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Tig).mounts[1].isPurchased);
		Restart("VTREE");
		Assert.True(Monk.GetPack("Kart pack").isPurchased);
		Assert.Equal(8, Monk.mounts.Sum(OwnedSkins));
	}

	[Fact]
	public void PaidBonusesSetTheirEndDates() {
		Program.Click("BonusesTab");
		Buy("DoubleReward");
		Assert.Equal(DateTime.Today.AddDays(7), Info.doublePerformanceBonusEndDate);
		Assert.Equal(new DateTime(), Info.luckyCharmBonusEndDate);
		// The date is reset to its default so the next purchase's effect on it can be told apart.
		Info.doublePerformanceBonusEndDate = new DateTime();
		Buy("LuckyCharm");
		Assert.Equal(DateTime.Today.AddDays(7), Info.luckyCharmBonusEndDate);
		Assert.Equal(new DateTime(), Info.doublePerformanceBonusEndDate);
		Info.luckyCharmBonusEndDate = new DateTime();
		// SuperTune is checked only after the restart, where it must have set both end dates to a
		// week from today.
		Buy("SuperTune");
		Restart("VTREE");
		Assert.Equal(DateTime.Today.AddDays(7), Info.luckyCharmBonusEndDate);
		Assert.Equal(DateTime.Today.AddDays(7), Info.doublePerformanceBonusEndDate);
	}

	[Fact]
	public void PaidCoinBundleAddsItsCoins() {
		Program.Click("BuyCoinsButton");
		Buy("SilverBundleMedium");
		// 4100 is the new player's 1100 coins plus the 3000 of the medium bundle.
		Assert.Equal(4100, Info.SilverCoins);
		Assert.Equal("4100", Text("Coins"));
		// A second click, without marking the code paid again, must leave the coins unchanged.
		Program.Click("SilverBundleMediumBuyButton");
		Assert.Equal(4100, Info.SilverCoins);
		Restart("VTREE");
		Assert.Equal(4100, Info.SilverCoins);
	}
}

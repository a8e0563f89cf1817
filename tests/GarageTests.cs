/*
 * Drives the garage through Program.Click as a player would and reads prices and labels back from
 * the "Name: text" lines of Program.Screen. Buy clicks an item and then ConfirmBuyButton. Each
 * test starts from NewPlayer, which leaves Monk picked and 1100 coins. The tests check coins in
 * Info and the ranks and purchase flags on the CustomizationManager's characters. After FirstRace
 * they also check what the spawned player kart carries.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The garage: honks, weapons and upgrades bought with coins, and what the player races with.
public class GarageTests : GameTest {
	Character Monk { get { return Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Monk); } }

	void Buy(string button) {
		Program.Click(button);
		Program.Click("ConfirmBuyButton");
	}

	/// <summary>
	/// Keeps, in screen order, the text after "name: " on each matching line, so "HonkPrice: 500
	/// coins" gives "500 coins"; a name with no line gives an empty array.
	/// </summary>
	string[] Texts(string name) { return Program.Screen().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).ToArray(); }

	// From the main menu into the first race of the first cup.
	void FirstRace() {
		Program.Click("PlayButton");
		Program.Click("Cup1Button");
		Program.Click("Cup1Race1Button");
		// Two frames already reach the Park scene in the campaign test, so five leave the race
		// scene built before the test reads the player.
		Program.Frames(5);
	}

	[Fact]
	public void BoughtHonkIsEquippedAndSoundsInTheRace() {
		NewPlayer();
		Program.Click("HonksTab");
		Buy("BuyHonkButton 1");
		Program.Click("EquipYesButton");
		// 1100 - 300 for the first honk leaves 800; the same price shows in
		// CoinsSpentOnItemsAreSaved.
		Assert.Equal(800, Info.SilverCoins);
		Assert.Equal(new[] { "Equip", "Equipped" }, Texts("EquipHonkButtonLabel"));
		// Empty price texts are dropped before comparing, so the only price still shown must be
		// the other honk's 500.
		Assert.Equal(new[] { "500 coins" }, Texts("HonkPrice").Where(t => t != "").ToArray());

		FirstRace();
		Program.Frames(120);
		Assert.True(Program.Click("HonkButton"));
		AudioClip horn = Monk.GetHonk("TruckHonk").soundClip;
		Assert.Contains(GameLogic.Instance.ThePlayer.GetComponents<AudioSource>(), a => a.clip == horn);
	}

	[Fact]
	public void EquippedWeaponAndUpgradesAreThePlayersInTheNextRace() {
		NewPlayer();
		Info.SilverCoins = 2000;
		Program.Click("WeaponsTab");
		Buy("BuyWeaponButton 1");
		Program.Click("EquipYesButton");
		Assert.Equal(new[] { "Equip", "Equipped" }, Texts("EquipWeaponButtonLabel").Take(2).ToArray());
		Program.Click("UpgradesTab");
		for (int i = 0; i < 4; i++) Buy("UpgradeButton 15");
		// Three ranks are paid at 150, 300 and 600, and the fourth Buy takes nothing. So 2000 -
		// 400 for the weapon - 1050 leaves 550.
		Assert.Equal(2000 - 400 - 150 - 300 - 600, Info.SilverCoins);
		Assert.Equal(new[] { "Upgrade 150", "All upgraded", "All upgraded", "All upgraded", "All upgraded", "Upgrade 150" }, Texts("UpgradePrice").Skip(13).Take(6).ToArray());

		FirstRace();
		PowerUp[] weapons = GameLogic.Instance.ThePlayer.PowerUpList.ToArray();
		// Titles are sorted before comparing, so the order of PowerUpList does not matter.
		Assert.Equal(new[] { "Hourglass", "Mine", "Mystery", "Nitro", "TwinMissiles" }, weapons.Select(p => p.Title).OrderBy(t => t).ToArray());
		// The bought upgrades must leave Nitro's duration at 3 × 1.35 = 4.05, compared to three
		// decimal places.
		Assert.Equal(3 * 1.35f, weapons.First(p => p.Title == "Nitro").Duration, 3);
	}

	[Fact]
	public void UpgradesShownAndBoughtAreTheSelectedCharacters() {
		NewPlayer();
		Info.SilverCoins = 5000;
		Buy("TigButton");
		Program.Click("UpgradesTab");
		Buy("UpgradeButton 1");
		Assert.Equal(1, Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Tig).GetWeaponUpgrade(PowerUpType.Rocket).currentRank);
		Assert.Equal(0, Monk.GetWeaponUpgrade(PowerUpType.Rocket).currentRank);
		// Tig's next Rocket rank costs 300 after the first, while Monk, still at rank 0, shows the
		// first price of 150.
		Assert.Equal("Upgrade 300", Texts("UpgradePrice")[0]);
		Program.Click("MonkButton");
		Assert.Equal("Upgrade 150", Texts("UpgradePrice")[0]);
	}

	[Fact]
	public void CoinsSpentOnItemsAreSaved() {
		NewPlayer();
		Program.Click("HonksTab");
		Buy("BuyHonkButton 1");
		Program.Click("EquipNoButton");
		Program.Click("UpgradesTab");
		Buy("UpgradeButton 1");
		Load("MainMenu");
		// Reloading MainMenu reads the saved count: 1100 - 300 for the honk - 150 for the upgrade
		// = 650.
		Assert.Equal(1100 - 300 - 150, Info.SilverCoins);
	}

	[Fact]
	public void UpgradeFullForOneCharacterCanBeBoughtForTheNext() {
		NewPlayer();
		Info.SilverCoins = 5000;
		Buy("TigButton");
		Program.Click("UpgradesTab");
		for (int i = 0; i < 3; i++) Buy("UpgradeButton 7");
		Program.Click("MonkButton");
		// Tig's three buys of button 7 do not carry over, so Monk's TacticalMine starts at rank 0
		// and one buy gives rank 1.
		Buy("UpgradeButton 7");
		Assert.Equal(1, Monk.GetWeaponUpgrade(PowerUpType.TacticalMine).currentRank);
	}

	[Fact]
	public void WithoutTheCoinsNothingIsBought() {
		NewPlayer();
		// 250 is below the honk's 300, so its confirm popup never opens. The first Rocket rank
		// costs 150 and leaves 100, short of the next rank's 300.
		Info.SilverCoins = 250;
		Program.Click("HonksTab");
		Program.Click("BuyHonkButton 1");
		Assert.Contains("NotEnoughCoins: Not enough coins!", ScreenText);
		Assert.DoesNotContain("ConfirmBuyButton", ScreenText);
		Program.Click("CloseCoinsErrorButton");
		Program.Click("UpgradesTab");
		Buy("UpgradeButton 1");
		Buy("UpgradeButton 1");
		Assert.Contains("NotEnoughCoins", ScreenText);
		Assert.Equal(100, Info.SilverCoins);
		Assert.Equal(1, Monk.GetWeaponUpgrade(PowerUpType.Rocket).currentRank);
		Assert.False(Monk.GetHonk("TruckHonk").isPurchased);
	}
}

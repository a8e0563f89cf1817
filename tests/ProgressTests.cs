/*
 * Checks what the player keeps between scenes and runs: campaign progress and map stars, one-time
 * hints, purchases and options, saved records, translated texts and music. SetPlacements writes
 * node results straight into Info.campainMap and saves them, so a test can jump to any point of
 * the campaign. The map screen is then reloaded or entered by clicks to read the outcome. Restart
 * starts a fresh engine on the same save folder, so what survives it was loaded from disk.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The campaign map, saves, texts and music.
public class ProgressTests : GameTest {
	AudioSource MenuMusic { get { return Singleton<BackgroundMusic>.instance.menuMusic; } }

	bool Shown(string name) { return GameObject.Find(name) != null; }
	bool Interactable(string name) { return GameObject.Find(name).GetComponent<Button>().interactable; }
	Sprite Sprite(string name) { return GameObject.Find(name).GetComponent<Image>().sprite; }

	void Buy(string button) {
		Program.Click(button);
		Program.Click("ConfirmBuyButton");
	}

	string[] Texts(string name) { return Program.Screen().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).ToArray(); }

	bool[] StarsOf(string node) {
		Transform stars = GameObject.Find(node).transform.Find("StarSystem");
		// True for each of Star1 to Star3 under the node's StarSystem whose image shows MapUI's
		// lit star; placement 2 lights two, placement 1 one.
		return new[] { "Star1", "Star2", "Star3" }.Select(s => stars.Find(s).GetComponent<Image>().sprite == MapUI.instance.turnedOnStar).ToArray();
	}

	/// <summary>
	/// Marks the first placements.Length nodes of the area done with those placements and saves;
	/// nodes after them are left as they were.
	/// </summary>
	void SetPlacements(int area, params int[] placements) {
		for (int n = 0; n < placements.Length; n++) {
			Info.campainMap.areas[area].nodes[n].isDone = true;
			Info.campainMap.areas[area].nodes[n].placement = placements[n];
		}
		Info.SaveMyValues();
	}

	[Fact]
	public void CampaignOpensRaceByRaceAndCupByCup() {
		NewPlayer();
		Program.Click("PlayButton");
		Assert.False(Interactable("Cup2Button"));
		Program.Click("Cup1Button");
		Assert.False(Shown("Cup1Race2Button"));
		Program.Click("Cup1Race1Button");
		// The first race sets the arcade mode, a 100-coin reward and area 0, node 0 before the
		// scene changes.
		Assert.Equal(new object[] { GameMode.ArcadeRace, 100, 0, 0 }, new object[] { Info.SelectedGameMode, Info.bonusReward, Info.campainAreaId, Info.campainNodeId });
		Program.Frames(2);
		Assert.Equal("Park", Application.loadedLevelName);
		Assert.False(MenuMusic.gameObject.activeSelf);

		// Three nodes done with placement 3 each open race 4 of the first cup.
		SetPlacements(0, 3, 3, 3);
		Load("MapSelection");
		Assert.False(Shown("CupCompletion"));
		Program.Click("Cup1Button");
		Program.Click("Cup1Race4Button");
		Assert.Equal(GameMode.TimeAttack, Info.SelectedGameMode);
		// Steps one frame at a time until the race ends and shows NextButton, giving up after 1500
		// frames so a race that never ends fails below instead of hanging.
		for (int i = 0; i < 1500 && !Shown("NextButton"); i++) Program.Frames(1);
		Assert.Equal(MusicController.instance.win, MusicController.instance.musicSource.clip);
		Program.Click("NextButton");
		Assert.Equal("MapSelection", Application.loadedLevelName);
		Assert.Contains("NextCupText: Cup 2 is now unlocked!", ScreenText);
		Assert.True(Interactable("Cup2Button"));
		Program.Click("Cup1Button");
		Assert.True(Shown("Cup1Star1"));
		Program.Click("BackButton");
		Program.Click("BackButton");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.True(MenuMusic.isPlaying);
		Program.Click("PlayButton");
		Assert.False(Shown("CupCompletion"));
	}

	[Fact]
	public void MapShowsTheStarsOfStoredProgress() {
		NewPlayer();
		SetPlacements(0, 3, 3, 3, 2);
		// With two of the second cup's nodes done, race 3 opens, race 4 stays hidden and the cup
		// shows no star yet.
		SetPlacements(1, 1, 0);
		Program.Click("PlayButton");
		Program.Click("Cup1Button");
		Assert.Equal(MapUI.instance.goldStar, Sprite("Cup1Star3"));
		Assert.Equal(new[] { true, true, false }, StarsOf("Cup1Race4Button"));
		Program.Click("BackButton");
		Program.Click("Cup2Button");
		Assert.True(Shown("Cup2Race3Button"));
		Assert.False(Shown("Cup2Race4Button"));
		Assert.False(Shown("Cup2Star1"));
		Assert.Equal(new[] { true, false, false }, StarsOf("Cup2Race1Button"));

		SetPlacements(1, 1, 1, 1, 2);
		SetPlacements(0, 2, 2, 1, 1);
		Load("MapSelection");
		Program.Click("Cup2Button");
		Assert.Equal(MapUI.instance.bronzeStar, Sprite("Cup2Star2"));
		Program.Click("BackButton");
		Program.Click("Cup1Button");
		Assert.Equal(MapUI.instance.silverStar, Sprite("Cup1Star1"));
	}

	[Fact]
	public void MapAndGarageHintsShowOnce() {
		NewPlayer();
		TutorialManager.instance.SetStage(2);
		Program.Click("PlayButton");
		// At stage 2 the first map visit shows hints 1 and 2, the next load hint 3, and later
		// visits none.
		Assert.Equal(new[] { true, true, false }, new[] { "MapTutorial1Text", "MapTutorial2Text", "MapTutorial3Text" }.Select(Shown).ToArray());
		Load("MapSelection");
		Assert.Equal(new[] { false, false, true }, new[] { "MapTutorial1Text", "MapTutorial2Text", "MapTutorial3Text" }.Select(Shown).ToArray());
		Program.Click("BackButton");
		Assert.Contains("GarageTutorialText: Welcome to the garage!", ScreenText);
		Program.Click("PlayButton");
		Assert.DoesNotContain("MapTutorial", ScreenText);
		Program.Click("BackButton");
		Assert.DoesNotContain("GarageTutorialText", ScreenText);
	}

	[Fact]
	public void PlayerProgressLastsToTheNextRun() {
		NewPlayer();
		Program.Click("HonksTab");
		Buy("BuyHonkButton 1");
		Program.Click("EquipYesButton");
		Program.Click("WeaponsTab");
		Buy("BuyWeaponButton 2");
		Program.Click("EquipYesButton");
		Program.Click("UpgradesTab");
		Buy("UpgradeButton 1");
		Program.Click("OptionsButton");
		Program.Click("ToggleMusic");

		Restart("VTREE");
		// Honk 300, weapon 2 at 300 and one Rocket rank at 150 leave 1100 - 750 = 350 after the
		// restart.
		Assert.Equal(1100 - 300 - 300 - 150, Info.SilverCoins);
		Program.Click("Title");
		Program.Click("ContinueButton");
		Assert.DoesNotContain("TutorialText", ScreenText);
		Program.Click("OptionsButton");
		Assert.False(GameObject.Find("ToggleMusic").GetComponent<Toggle>().isOn);
		Assert.False(MenuMusic.isPlaying);
		Program.Click("HonksTab");
		Assert.Equal(new[] { "Equip", "Equipped" }, Texts("EquipHonkButtonLabel"));
		Program.Click("WeaponsTab");
		Assert.Equal(new[] { "Equip", "Equipped" }, Texts("EquipWeaponButtonLabel").Take(2).ToArray());
		Program.Click("UpgradesTab");
		Assert.Equal("Upgrade 300", Texts("UpgradePrice")[0]);
	}

	[Fact]
	public void AchievementsBestTimesBonusesAndLoginsAreKept() {
		Load("VTREE");
		Info.SaveMyValues();
		Info.SetTimerFor(17.5f);
		Info.luckyCharmBonusEndDate = new DateTime(2030, 1, 2);
		Info.doublePerformanceBonusEndDate = new DateTime(2030, 3, 4);
		Info.consecutiveDays = 3;
		Info.SelectedSkin[1] = "GoldSkin";
		Info.SaveMyValues();
		AchievmentManager.instance.AddAchievment(AchievmentType.Win, GameMode.TimeAttack);
		AchievmentManager.instance.Save();

		Restart("VTREE");
		// The best time is stored under the loaded scene's name.
		Assert.Equal(17.5f, Info.bestTimes.Single(t => t.key == "VTREE").value);
		Assert.Equal(new DateTime(2030, 1, 2), Info.luckyCharmBonusEndDate);
		Assert.Equal(new DateTime(2030, 3, 4), Info.doublePerformanceBonusEndDate);
		Assert.Equal(3, Info.consecutiveDays);
		Assert.Equal("GoldSkin", Info.SelectedSkin[1]);
		Assert.Equal(1, AchievmentManager.instance.progress.Single(p => p.key == "Win_TimeAttack").value);
	}

	[Fact]
	public void TextsComeFromTheLanguageFile() {
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so the log can be searched for missing translation keys once
		// the run ends.
		Console.SetOut(log);
		try {
			NewPlayer();
			foreach (string tab in new[] { "Weapons", "Upgrades", "Packs", "Bonuses", "Karts", "Honks" }) Program.Click(tab + "Tab");
			Program.Click("BuyCoinsButton");
			Program.Click("TigButton");
			Buy("BuyHonkButton 1");
			Assert.Contains("EquipQuestion: Equip it now?", ScreenText);
			TranslateText[] fixedTexts = UnityEngine.Object.FindObjectsOfType<TranslateText>();
			// More than 15 fixed texts must be on screen, so the comparison below covers a real
			// set of them.
			Assert.True(fixedTexts.Length > 15);
			Assert.All(fixedTexts, t => Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue(t.key), t.GetComponent<Text>().text));
			TutorialManager.instance.SetStage(2);
			// A ZoneComplete value of 100 makes the map open with the all-cups-won title.
			PlayerPrefs.SetInt("ZoneComplete", 100);
			Program.Click("PlayButton");
			Assert.Contains("CupCompletionTitle: You won every cup!", ScreenText);
			Load("MapSelection");
			Program.Click("BackButton");
			Program.Click("PlayButton");
			Program.Click("Cup1Button");
			Program.Click("Cup1Race1Button");
			Program.Frames(150);
			Program.Click("PauseButton");
			Assert.Contains("PausedText: Paused", ScreenText);
		} finally {
			// Output goes back to the console before the final assertion, even when a step above
			// throws.
			Console.SetOut(console);
		}
		Assert.DoesNotContain("no text for key", log.ToString());
	}

	[Fact]
	public void MusicAndSoundsFollowTheOptions() {
		NewPlayer();
		MenuSFXController sfx = Singleton<MenuSFXController>.instance;
		Assert.True(MenuMusic.isPlaying);
		Program.Click("HonksTab");
		Buy("BuyHonkButton 1");
		Assert.True(sfx.source.isPlaying && sfx.source.clip == sfx.purchase);
		Program.Click("OptionsButton");
		Program.Click("ToggleSound");
		Program.Click("ToggleMusic");
		Assert.False(MenuMusic.isPlaying);
		sfx.source.Stop();
		// With sound off, the purchase sound stays silent on the next Buy click; the source was
		// stopped first so an earlier sound cannot count.
		Program.Click("BuyHonkButton 1");
		Assert.False(sfx.source.isPlaying);
		Program.Click("ToggleMusic");
		Assert.True(MenuMusic.isPlaying);

		Program.Click("PlayButton");
		Program.Click("Cup1Button");
		Program.Click("Cup1Race1Button");
		Program.Frames(30);
		AudioSource music = MusicController.instance.musicSource;
		Assert.False(MenuMusic.gameObject.activeSelf);
		Assert.True(music.isPlaying && music.clip == MusicController.instance.intro);
		// The intro plays first, and 120 frames later the Park track is playing.
		Program.Frames(120);
		Assert.True(music.isPlaying && music.clip == MusicController.instance.audioList.Find(a => a.key == "Park").value);
		Program.Click("PauseButton");
		Program.Click("MusicToggle");
		Assert.False(music.isPlaying);
		Program.Click("ExitButton");
		// Music switched off in the pause menu stays off on the menu: the music object is active
		// again but silent.
		Assert.True(MenuMusic.gameObject.activeSelf && !MenuMusic.isPlaying);
		Program.Click("BackButton");
		Program.Click("TutorialButton");
		Assert.False(MenuMusic.gameObject.activeSelf);
	}
}

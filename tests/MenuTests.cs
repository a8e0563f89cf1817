/*
 * Plays the menu screens end to end: the title and daily bonus, the first-run tutorial, options,
 * beast and kart purchases, Facebook and the on-screen console. Tests drive the game with
 * Program.Click and Program.Frames. They then read state from Info, the CustomizationManager's
 * characters, live scene objects and the "Name: text" lines of Program.Screen. StartAgain and
 * Restart rebuild the engine over the same save folder, so a check after them proves what was
 * saved rather than what stayed in memory.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu side: daily bonus, first-run tutorial, options, characters, karts, Facebook and the on-screen console.
public class MenuTests : GameTest {
	static Character Char(eCharacters id) { return Singleton<CustomizationManager>.instance.GetCharacter(id); }
	static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
	/// <summary>
	/// Looks only at EngineHost.SceneObjects, which leaves out prefab assets and destroyed objects,
	/// and needs the object active in its hierarchy.
	/// </summary>
	static bool Shown(string name) { return EngineHost.SceneObjects.Any(g => g.name == name && g.activeInHierarchy); }
	/// <summary>
	/// Gives the first matching line's text, or null when no line has that name, which is how
	/// ConsoleToggle's hidden text is tested.
	/// </summary>
	static string Text(string name) { return Program.Screen().Where(l => l.StartsWith(name + ": ")).Select(l => l.Substring(name.Length + 2)).FirstOrDefault(); }

	// The title, the daily bonus, the main menu.
	void Start() {
		Load("VTREE");
		Program.Click("Title");
		Program.Click("ContinueButton");
	}

	// Quits and starts the game again on the same phone, up to the main menu.
	void StartAgain() {
		EngineHost.Reset();
		Scenes.RegisterAll();
		Start();
	}

	// A new player picks a beast in the tutorial and skips the test drive.
	void NewPlayer(string beast) {
		Start();
		Program.Click("Pick" + beast + "Button");
		Program.Frames(70);
		Program.Click("SkipTutorialButton");
	}

	// The last login saved daysAgo days ago, after consecutive days in a row.
	void LastLogin(int daysAgo, int consecutive) {
		DateTime day = DateTime.Now.AddDays(-daysAgo);
		Info.lastDayLoggedin = day.Day;
		Info.lastMonthLoggedin = day.Month;
		Info.consecutiveDays = consecutive;
		// Saving puts the values where the next scene load or restart reads them.
		Info.SaveMyValues();
	}

	static int Highlighted() {
		// Index of the first daily slot whose highlight layer is on, 0 for the first day, -1 when
		// none is lit.
		return Array.FindIndex(Find<BonusManager>().dailyUi, ui => ui.highlightLayer.enabled);
	}

	[Fact]
	public void DailyBonusGivesTheDaysRewardForDaysInARow() {
		Load("VTREE");
		Program.Click("Title");
		Assert.Equal(0, Highlighted());
		// The first day's 100 coins on top of a new player's 1000.
		Assert.Equal(1100, Info.SilverCoins);
		LastLogin(1, 1);
		Restart("VTREE");
		Program.Click("Title");
		// A last login yesterday after one day in a row lights slot 2 and raises consecutiveDays
		// to 2.
		Assert.Equal(2, Highlighted());
		// This day's reward is a kart skin, so exactly one non-standard skin of Monk's standard
		// mount is purchased and the coins stay at 1100.
		Assert.Single(Char(eCharacters.Monk).GetMount("StandardMount").skins, s => s.isPurchased && s.name != "StandardSkin");
		Program.Click("ContinueButton");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(2, Info.consecutiveDays);
		Assert.Equal(DateTime.Now.Day, Info.lastDayLoggedin);
		// A second start on the same day shows the day again and gives nothing more.
		Restart("VTREE");
		Program.Click("Title");
		Assert.Equal(2, Highlighted());
		Assert.Equal(1100, Info.SilverCoins);
		Assert.Equal(2, Info.consecutiveDays);
	}

	[Fact]
	public void DailyBonusStartsAgainAfterTheFifthDayOrAMissedDay() {
		Load("VTREE");
		Program.Click("Title");
		LastLogin(1, 3);
		// Loading the bonus scene directly gives the reward with no click on the title.
		Load(MenuScenes.DailyBonusScene);
		// Yesterday after 3 days in a row lights slot 4, which pays 500.
		Assert.Equal(4, Highlighted());
		Assert.Equal(1100 + 500, Info.SilverCoins);
		LastLogin(1, 4);
		Load(MenuScenes.DailyBonusScene);
		// After 4 days in a row the highlight starts again at slot 0.
		Assert.Equal(0, Highlighted());
		LastLogin(2, 2);
		Load(MenuScenes.DailyBonusScene);
		// Two days ago is a missed day, so the count starts over at slot 0.
		Assert.Equal(0, Highlighted());
		// Each of the two slot-0 days adds 100.
		Assert.Equal(1100 + 500 + 100 + 100, Info.SilverCoins);
	}

	[Fact]
	public void FirstRunTutorialPicksABeastAndDrivesInThePark() {
		Start();
		Assert.Equal("Welcome to Beasty Kart! Pick a beast to race with.", Text("TutorialText"));
		Program.Click("PickTigButton");
		Assert.Equal("Tig it is! Great choice.", Text("TutorialText"));
		// The test-drive button only appears after these frames.
		Program.Frames(70);
		Assert.True(Shown("TestDriveButton"));
		Program.Click("TestDriveButton");
		Assert.Equal("Off to the park we go!", Text("TutorialText"));
		Program.Frames(40);
		Assert.Equal("Park", Application.loadedLevelName);
		Assert.Equal("Park", PlayerPrefs.GetString("LoadingLevel"));
		Assert.True(StateTracker.g.flag_isTutorial);
		Assert.Equal(GameMode.ArcadeRace, Info.SelectedGameMode);
	}

	[Fact]
	public void SkippedTutorialStaysDoneAndTheTutorialButtonReplaysIt() {
		NewPlayer("Tig");
		Assert.False(Shown("TutorialScreen"));
		StartAgain();
		Assert.False(Shown("TutorialScreen"));
		Program.Click("TutorialButton");
		Assert.Equal("Park", Application.loadedLevelName);
		Assert.True(StateTracker.g.flag_isTutorial);
		// Replaying the tutorial from the menu leaves stage 2 undone again.
		Assert.False(Find<TutorialManager>().isTutorialDone(2));
	}

	[Fact]
	public void RatingIsAskedOnceInThreeStarts() {
		// The counter is zeroed first so each start's digit counts from nothing.
		Platform.Device.RatePromptsShown = 0;
		string asked = "";
		for (int start = 1; start <= 7; start++) {
			int before = Platform.Device.RatePromptsShown;
			StartAgain();
			Load("MainMenu");
			asked += Platform.Device.RatePromptsShown - before;
		}
		// One digit per start, the prompts that start added: starts 4 and 7 show one prompt, the
		// others none, and any start showing two would put a 2 in the string.
		Assert.Equal("0001001", asked);
	}

	[Fact]
	public void OptionsTogglesAreSavedAndTakeEffect() {
		NewPlayer("Monk");
		AudioSource menuMusic = Singleton<BackgroundMusic>.instance.menuMusic;
		Assert.True(menuMusic.isPlaying);
		Program.Click("OptionsButton");
		foreach (string toggle in new[] { "ToggleSound", "ToggleMusic", "ToggleVFX" }) Program.Click(toggle);
		Assert.False(menuMusic.isPlaying);
		// Sound, music and VFX are each switched off once; the whole saved Options value must
		// match.
		Assert.Equal(new Options(false, false, 1, false), Info.TheOptions);

		Program.Click("TutorialButton");
		Program.Frames(30);
		PlayerLogic player = GameLogic.Instance.ThePlayer;
		// With sound and VFX off, asking for a sound and a particle in the race must leave every
		// AudioSource silent and the particle object inactive.
		player.soundController.PlaySound(Sounds.Hit, false, false);
		player.particleController.SetActiveParticle("onNitroUse");
		Assert.DoesNotContain(player.GetComponents<AudioSource>(), a => a.isPlaying);
		Assert.False(player.transform.Find("onNitroUse").gameObject.activeSelf);
		Assert.False(Find<MusicController>().musicSource.enabled);
		Assert.Null(GameLogic.Instance.sceneParticles);
	}

	[Fact]
	public void SavedOptionsSetTheTogglesAndMusicComesBack() {
		NewPlayer("Monk");
		Program.Click("OptionsButton");
		Program.Click("ToggleMusic");
		Program.Click("ToggleVFX");
		StartAgain();
		Program.Click("OptionsButton");
		// After the restart the three toggles show the saved sound on, music off and VFX off.
		Assert.Equal(new[] { true, false, false }, new[] { "ToggleSound", "ToggleMusic", "ToggleVFX" }.Select(t => GameObject.Find(t).GetComponent<Toggle>().isOn));
		AudioSource menuMusic = Singleton<BackgroundMusic>.instance.menuMusic;
		Assert.False(menuMusic.isPlaying);
		Program.Click("ToggleMusic");
		Assert.True(menuMusic.isPlaying);
		Assert.True(Info.TheOptions.music);
	}

	[Fact]
	public void FirstBeastIsFreeOthersAreBoughtOrRefused() {
		NewPlayer("Tig");
		Assert.True(Char(eCharacters.Tig).isPurchased);
		Assert.Equal(1100, Info.SilverCoins);
		// An unbought beast's button is drawn at alpha 0.1 and a bought one at 1.
		Assert.Equal(0.1f, GameObject.Find("MonkButton").GetComponent<Image>().color.a);
		Program.Click("SharkButton");
		Assert.True(Shown("CoinsErrorPopUp"));
		Program.Click("CloseCoinsErrorButton");
		Program.Click("MonkButton");
		Assert.Equal("1000 coins", Text("ConfirmPurchasePrice"));
		Program.Click("ConfirmBuyButton");
		Assert.True(Char(eCharacters.Monk).isPurchased);
		Assert.Equal(1f, GameObject.Find("MonkButton").GetComponent<Image>().color.a);
		// 1100 - 1000 for Monk leaves 100; Tig, the free first pick, cost nothing.
		Assert.Equal(100, Info.SilverCoins);
		Program.Click("TigButton");
		StartAgain();
		// Clicking Tig after the purchase selects it again, and the choice survives the restart.
		Assert.Equal((int)eCharacters.Tig, Info.SelectedCharacter);
		Assert.True(Char(eCharacters.Monk).isPurchased);
	}

	// MenuLogic.Buy buys a character only when one was asked for: not the free first one, nor one too dear
	[Fact]
	public void KartSkinIsBoughtAfterTheFreeBeastOrATooDearOne() {
		NewPlayer("Tig");
		Program.Click("SharkButton");
		Program.Click("CloseCoinsErrorButton");
		Program.Click("NextSkinButton");
		Program.Click("BuyKartButton");
		// The refused Shark must not stay pending: the confirm popup shows the skin's 200 and buys
		// the skin, leaving 900, while Monk stays unbought.
		Assert.Equal("200 coins", Text("ConfirmPurchasePrice"));
		Program.Click("ConfirmBuyButton");
		Assert.Equal(900, Info.SilverCoins);
		Assert.True(Char(eCharacters.Tig).GetMount("StandardMount").GetSkin("RedSkin").isPurchased);
		Assert.False(Char(eCharacters.Monk).isPurchased);
		Assert.Equal((int)eCharacters.Tig, Info.SelectedCharacter);
	}

	[Fact]
	public void AfterNoTheNextYesBuysWhatItsPopupShows() {
		NewPlayer("Tig");
		Program.Click("MonkButton");
		Program.Click("CancelBuyButton");
		Program.Click("SharkButton");
		Program.Click("CloseCoinsErrorButton");
		Program.Click("WeaponsTab");
		Program.Click("BuyWeaponButton 1");
		Assert.Equal("400 coins", Text("ConfirmPurchasePrice"));
		Program.Click("ConfirmBuyButton");
		// After Monk was cancelled, the confirm buys the weapon shown for 400: 1100 - 400 = 700.
		Assert.Equal(700, Info.SilverCoins);
		Assert.False(Char(eCharacters.Monk).isPurchased);
		Assert.True(Char(eCharacters.Tig).GetWeapon("TwinMissiles").isPurchased);
	}

	[Fact]
	public void KartsAndSkinsShowTheirPriceAndAreBoughtAndEquipped() {
		NewPlayer("Monk");
		Program.Click("NextKartButton");
		Assert.Equal("1500 coins", Text("KartPrice"));
		Program.Click("PrevKartButton");
		Program.Click("PrevSkinButton");
		Assert.Equal("500 coins", Text("KartPrice"));
		Program.Click("NextSkinButton");
		Program.Click("NextSkinButton");
		// Two steps on from the default skin reach the 200 red skin; a step back shows a 500 one.
		Assert.Equal("200 coins", Text("KartPrice"));
		Program.Click("BuyKartButton");
		Program.Click("ConfirmBuyButton");
		Assert.Equal(900, Info.SilverCoins);
		Program.Click("EquipYesButton");
		Assert.Equal("Equipped", Text("EquipKartButtonLabel"));
		Assert.Equal("RedSkin", Info.SelectedSkin[(int)eCharacters.Monk]);
		Program.Click("NextKartButton");
		Assert.Equal("1700 coins", Text("KartPrice"));
		Program.Click("BuyKartButton");
		// The next kart's 1700 is more than the 900 left, so the error popup opens.
		Assert.True(Shown("CoinsErrorPopUp"));
		StartAgain();
		Assert.Equal("RedSkin", Info.SelectedSkin[(int)eCharacters.Monk]);
		Assert.Equal("Equipped", Text("EquipKartButtonLabel"));
	}

	/// <summary>
	/// Sets the static IsLoggedIn property through reflection, with a null target, so the game
	/// starts signed out.
	/// </summary>
	static void SignedOut() { typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false); }

	[Fact]
	public void FacebookSignsInAndPostsTheAchievementsOneByOne() {
		SignedOut();
		FB.Posts.Clear();
		Start();
		Assert.True(FB.IsLoggedIn);
		AchievmentManager.instance.AddAchievment(AchievmentType.Win, GameMode.ArcadeRace);
		AchievmentManager.instance.AddAchievment(AchievmentType.Win, GameMode.ArcadeRace);
		AchievmentManager.instance.AddAchievment(AchievmentType.CollectBox);
		Program.Click("FacebookButton");
		Program.Click("FacebookShareButton");
		// Three achievements of two kinds give two posts, one per kind, in the order they were
		// added.
		Assert.Equal(2, FB.Posts.Count);
		Assert.Contains("I just achieved Win_ArcadeRace playing", FB.Posts[0]);
		Assert.Contains("I just achieved CollectBox playing", FB.Posts[1]);
		Assert.Empty(Find<FacebookManager>().achievementList);
	}

	[Fact]
	public void FacebookShareInTheMenuPays50SavedCoins() {
		FB.Posts.Clear();
		Start();
		AchievmentManager.instance.AddAchievment(AchievmentType.CollectBox);
		Program.Click("FacebookButton");
		Program.Click("FacebookShareButton");
		Assert.Single(FB.Posts);
		Load("MainMenu");
		// The 50 coins appear once MainMenu is loaded again from the save: 1100 + 50.
		Assert.Equal(1100 + 50, Info.SilverCoins);
	}

	[Fact]
	public void FacebookNeverStopsSigningInUntilTheSharePrompt() {
		FB.Posts.Clear();
		Start();
		Program.Click("FacebookButton");
		Program.Click("FacebookNeverButton");
		Assert.False(Shown("FacebookRequestDialog"));
		SignedOut();
		StartAgain();
		// After Never, a restart no longer signs in by itself; only the share prompt signs in and
		// posts.
		Assert.False(FB.IsLoggedIn);
		AchievmentManager.instance.AddAchievment(AchievmentType.Participate, GameMode.TimeAttack);
		Program.Click("FacebookButton");
		Program.Click("FacebookShareButton");
		Assert.True(FB.IsLoggedIn);
		Assert.Single(FB.Posts);
	}

	[Fact]
	public void EnabledConsoleShowsTheLastLinesWithItsCountAndToggle() {
		// The flag is static, so the finally block sets it back for the tests that follow.
		MenuScenes.ConsoleInBuild = true;
		try {
			Start();
			// Each console line starts with its number and ")", so counting ")" characters counts
			// the lines: 5 by default, 4 after one step down.
			Assert.Equal(5, Text("ConsoleText").Split(')').Length - 1);
			Assert.Matches("^5\\) .*Facebook 4\\) Level loaded: 2 3\\) BonusManager: LoadMainMenu", Text("ConsoleText"));
			Program.Click("LineCountDownButton");
			Assert.Equal("4", Text("LineCount"));
			Assert.Equal(4, Text("ConsoleText").Split(')').Length - 1);
			Program.Click("ConsoleToggle");
			// A hidden console puts no ConsoleText line on screen, so Text gives null.
			Assert.Null(Text("ConsoleText"));
			Program.Click("ConsoleToggle");
			Assert.NotNull(Text("ConsoleText"));
		} finally {
			MenuScenes.ConsoleInBuild = false;
		}
	}

	[Fact]
	public void ConsoleIsHiddenUnlessEnabled() {
		Start();
		Assert.False(Shown("Canvas") || Shown("ConsoleCam"));
		Assert.Empty(OnScreenConsole.g.textLine);
	}
}

// The menu side's scenes, as the Unity editor holds them: the first scene (VTREE), the daily bonus, the main menu with the garage, the campaign map and the loading screen.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each public method builds one scene from scratch with the Build helpers, and all five start with
/// GameData.Add, so every scene gets its own GlobalInformation and CustomizationManager. The prefab
/// fields are the only state kept between builds.
/// </summary>
public static class MenuScenes {
	/// <summary>
	/// The scene the tapped title in Vtree loads through ClickToChangeLevel.
	/// </summary>
	public const string DailyBonusScene = "DailyBonus";

	// a build with the on-screen console (host option --console)
	public static bool ConsoleInBuild;

	/// <summary>
	/// Index i is used both as a button's name and, cast to eCharacters, as the character it
	/// selects. Reordering this array changes which character each button picks in both the main
	/// menu and the tutorial.
	/// </summary>
	static readonly string[] CharacterNames = { "Monk", "Tig", "Shark" };

	// Prefabs are assets: made once (again after EngineHost.Reset).
	static GameObject allPowerUps, honkPrefab, weaponPrefab, upgradePrefab;

	/// <summary>
	/// The returned closure holds go and on, and runs SetActive only when clicked. The panel must
	/// already exist when Show is called.
	/// </summary>
	static UnityAction Show(GameObject go, bool on) { return () => go.SetActive(on); }

	/// <summary>
	/// Precondition: the button was built with a non-null label. Otherwise Build.Button made no
	/// child named b.name + "Label", Find returns null and the GetComponent call throws.
	/// </summary>
	static Text Label(Button b) { return b.transform.Find(b.name + "Label").GetComponent<Text>(); }

	// ---- VTREE: the objects kept across scenes (built once: later visits find them alive) and the title

	public static void Vtree() {
		// This call is not guarded like the lines below, so every visit to this scene adds a new
		// GlobalInformation and CustomizationManager.
		GameData.Add();
		// Each guard makes a revisit reuse the instance still alive from the first visit instead
		// of adding a second one.
		if (Object.FindObjectOfType<StateTracker>() == null) Build.Add<StateTracker>("StateTracker");
		if (Object.FindObjectOfType<TutorialManager>() == null) Build.Add<TutorialManager>("TutorialManager");
		// Console builds a whole hierarchy (camera, canvas, controls), so it is created only with
		// the guarded object.
		if (Object.FindObjectOfType<OnScreenConsole>() == null) Console();
		if (Object.FindObjectOfType<FacebookManager>() == null) Facebook();
		if (Object.FindObjectOfType<PlatformManager>() == null) Build.Add<PlatformManager>("PlatformManager");
		// these two do not keep themselves across scenes
		if (Object.FindObjectOfType<AchievmentManager>() == null) Object.DontDestroyOnLoad(Build.Add<AchievmentManager>("AchievmentManager"));
		if (Object.FindObjectOfType<RandomEventManager>() == null) Object.DontDestroyOnLoad(Build.Add<RandomEventManager>("RandomEventManager"));

		// Key finds no "TitleLabel" child, so it keys the Text itself. It blanks the literal and
		// attaches TranslateText with "TapToStart", and the shown text comes from the language
		// file.
		Text title = Build.Key(Build.Text("Title", null, "Beasty Kart - tap to start"), "TapToStart");
		title.gameObject.AddComponent<GUIText>();
		// Tapping the title loads the daily bonus scene.
		title.gameObject.AddComponent<ClickToChangeLevel>().SceneToChangeTo = DailyBonusScene;
	}

	/// <summary>
	/// The console's camera and canvas are children of its object, so they live and die with it.
	/// </summary>
	static void Console() {
		GameObject go = Build.Go("OnScreenConsole");
		OnScreenConsole console = go.AddComponent<OnScreenConsole>();
		console.lineCount = 5;
		// ConsoleInBuild is read here at build time, so it must be set before Vtree runs.
		console.enableConsoleInBuild = ConsoleInBuild;
		Build.Add<Camera>("ConsoleCam", go);
		GameObject canvas = Build.Canvas("Canvas", go);
		Build.Text("ConsoleText", canvas, "");
		// The toggle starts on, and Build.Toggle sets isOn before hooking the handler, so building
		// never calls ToggleConsole. The handler ignores the bool, so each later change flips the
		// console.
		Build.Toggle("ConsoleToggle", canvas, "Console", true, on => console.ToggleConsole());
		InputField lineCount = Build.Ui("LineCountSelector", canvas).AddComponent<InputField>();
		// The InputField draws through a child Text, which must be assigned as its textComponent.
		lineCount.textComponent = Build.Text("LineCount", lineCount.gameObject, "");
		Build.Button("LineCountUpButton", canvas, "+", console.LineCountIncrease);
		Build.Button("LineCountDownButton", canvas, "-", console.LineCountDecrease);
	}

	static void Facebook() {
		FacebookManager fb = Build.Add<FacebookManager>("FacebookManager");
		fb.fbLinkUrl = "https://www.facebook.com/BeastyKart";
		fb.fbLinkName = "Beasty Kart";
		fb.fbLinkCaption = "Beasty Kart";
		fb.fbLinkDescription = "Race your beast!";
		fb.fbPicture = "https://www.facebook.com/BeastyKart/picture";
		fb.permissions = new List<string> { "public_profile", "publish_actions" };
	}

	/// <summary>
	/// Four blank clips named after their slots. This is built in both DailyBonus and MainMenu.
	/// </summary>
	static void MenuSfx() {
		MenuSFXController sfx = Build.Add<MenuSFXController>("MenuSFX");
		sfx.forward = Build.Clip("Forward");
		sfx.backwards = Build.Clip("Backwards");
		sfx.reward = Build.Clip("Reward");
		sfx.purchase = Build.Clip("Purchase");
	}

	// ---- the daily bonus: a reward for each of five days in a row

	public static void DailyBonus() {
		GameData.Add();
		MenuSfx();
		GameObject canvas = Build.Canvas("DailyBonusCanvas");
		Build.Key(Build.Text("DailyBonusTitle", canvas, "Daily Bonus"), "DailyBonus");

		// The reward objects carry no UI and sit at the root, apart from the canvas. Only
		// rewardList reaches them.
		GameObject rewards = Build.Go("Rewards");

		BonusManager manager = Build.Add<BonusManager>("BonusManager");
		manager.mainMenu = "MainMenu";
		// Entry i is day i + 1's coin reward, and 0 makes a skin reward. For example, i = 2 gives
		// "Day3Reward" with a SkinReward titled "RewardSkin" and no amount text, while i = 4 gives
		// a CoinReward of 500.
		int[] coins = { 100, 200, 0, 300, 500 };
		manager.dailyUi = new BonusUI[coins.Length];
		manager.rewardList = new GameObject[coins.Length];
		for (int i = 0; i < coins.Length; i++) {
			string day = "Day" + (i + 1);
			GameObject r = Build.Go(day + "Reward", rewards);
			if (coins[i] > 0) {
				CoinReward coin = r.AddComponent<CoinReward>();
				coin.ammount = coins[i];
				coin.title = "RewardCoins";
			} else
				r.AddComponent<SkinReward>().title = "RewardSkin";
			// This reads whichever reward was just added through its Reward type, so one line
			// serves both branches.
			r.GetComponent<Reward>().icon = Build.Sprite();
			// rewardList[i] and dailyUi[i] describe the same day, so both arrays must stay the
			// same length as coins and in day order.
			manager.rewardList[i] = r;

			GameObject panel = Build.Ui(day, canvas);
			// Key is given the Text itself. It finds no "Day1LabelLabel" child, so it keys the
			// Text with the day name, for example "Day1".
			Build.Key(Build.Text(day + "Label", panel, "Day " + (i + 1)), day);
			BonusUI ui = panel.AddComponent<BonusUI>();
			ui.rewardTitle = Build.Text(day + "RewardTitle", panel, "");
			// Only coin days show an amount, as the plain number.
			if (coins[i] > 0) Build.Text(day + "Amount", panel, coins[i].ToString());
			ui.rewardIcon = Build.Image(day + "Icon", panel);
			ui.highlightLayer = Build.Image(day + "Highlight", panel);
			manager.dailyUi[i] = ui;
		}
		// Continue goes through BonusManager, whose mainMenu was set to "MainMenu" above.
		Build.Key(Build.Button("ContinueButton", canvas, "Continue", manager.LoadMainMenu), "Continue");
	}

	// ---- the main menu: characters, garage (store), options, popups and the first-run tutorial

	public static void MainMenu() {
		GameData.Add();
		Build.Add<UnityAnalytics>("UnityAnalytics");
		GameObject music = Build.Go("Menu Music");
		// Build.Audio returns the AudioSource, so looping is set on the music source directly.
		Build.Audio(music, "MenuMusic").loop = true;
		music.AddComponent<BackgroundMusic>();
		MenuSfx();
		// AllPowerUps returns the cached prefab on later builds, so every main menu shares one
		// powerup object.
		Build.Add<PowerupManager>("PowerupManager").AllPowerUps = AllPowerUps();
		Build.Add<AskRateOnStart>("AskRateOnStart").askOnNth = 3;

		MenuLogic menu = Build.Add<MenuLogic>("MenuLogic");
		// The Play button below also loads "MapSelection".
		menu.NextScene = "MapSelection";
		MainMenuController controller = Build.Add<MainMenuController>("MainMenuController");

		GameObject canvas = Build.Canvas("MainMenuCanvas");
		Build.Key(Build.Text("CoinsLabel", canvas, "Coins"), "Coins");
		Build.Text("Coins", canvas, "").tag = "SilverCoinsUI";
		// The handler is bound to this MenuLogic instance when the button is built, so menu must
		// exist first.
		Build.Key(Build.Button("BuyCoinsButton", canvas, "Buy coins", menu.PurchaseSilver), "BuyCoins");

		GameObject characters = Build.Ui("Characters", canvas);
		CharID[] ids = new CharID[CharacterNames.Length];
		for (int i = 0; i < ids.Length; i++) {
			// The for loop's i is one variable for all iterations. Capturing it directly would
			// make every button call SelectCharacter(3), so each iteration copies it into id.
			int id = i;
			// Key finds the child "MonkButtonLabel" (for i = 0) and keys it with the character's
			// name.
			Button b = Build.Key(Build.Button(CharacterNames[i] + "Button", characters, CharacterNames[i], () => menu.SelectCharacter(id)), CharacterNames[i]);
			b.tag = "CharacterUI";
			ids[i] = b.gameObject.AddComponent<CharID>();
			ids[i].myID = (eCharacters)i;
			ids[i].charInfo = CharacterNames[i] + "Info";
		}
		// The CharID list follows the button order, so ids[i] belongs to CharacterNames[i].
		characters.AddComponent<CharacterUIEnableScript>().list = ids;
		Text info = Build.Text("CharacterInfo", canvas, "");
		info.tag = "CharacterInfoUI";
		menu.charInfo = info;

		Build.Key(Build.Button("PlayButton", canvas, "Play", () => menu.LoadScene("MapSelection")), "Play");
		Build.Key(Build.Button("MultiplayerButton", canvas, "Multiplayer", () => menu.LoadScene("MPScene")), "Multiplayer");
		Build.Key(Build.Button("TutorialButton", canvas, "Tutorial", controller.ForceTutorial), "Tutorial");
		Build.Key(Build.Button("AchievementsButton", canvas, "Achievements", menu.ShowAchievments), "Achievements");
		// The options panel is built before its open button, because Show needs the object to
		// exist.
		GameObject options = Options(canvas, menu);
		Build.Key(Build.Button("OptionsButton", canvas, "Options", Show(options, true)), "Options");
		Build.Key(Build.Button("QuitButton", canvas, "Quit", menu.Quit), "Quit");
		FacebookButton(canvas, menu);

		// These run after the main controls, so the garage, popups and tutorial arrows come later
		// among the canvas's children. In Unity UI, later children draw over earlier ones.
		Garage(canvas, menu);
		BuyCoins(canvas, menu);
		Popups(canvas, menu, controller);
		GarageTutorial(canvas);
		Tutorial(menu, controller);
	}

	// The options panel (MenuLogic finds it by tag and hides it).
	static GameObject Options(GameObject canvas, MenuLogic menu) {
		GameObject options = Build.Ui("Options", canvas);
		options.tag = "OptionsUI";
		// All three toggles start on. Because isOn is set before the handler is hooked, building
		// the scene calls none of SetSound, SetMusic or SetVFX.
		Build.Key(Build.Toggle("ToggleSound", options, "Sound", true, menu.SetSound), "Sound");
		Build.Key(Build.Toggle("ToggleMusic", options, "Music", true, menu.SetMusic), "Music");
		Build.Key(Build.Toggle("ToggleVFX", options, "Effects", true, menu.SetVFX), "Effects");
		Build.Key(Build.Button("CloseOptionsButton", options, "Back", Show(options, false)), "Back");
		return options;
	}

	static void FacebookButton(GameObject canvas, MenuLogic menu) {
		// The button is built without a handler, because the handler's target FacebookBtnCtl can
		// only be added once the button's object exists.
		Button button = Build.Key(Build.Button("FacebookButton", canvas, "Facebook", null), "Facebook");
		FacebookBtnCtl ctl = button.gameObject.AddComponent<FacebookBtnCtl>();
		button.onClick.AddListener(ctl.fbBtnPressed);
		// The dialog starts hidden and is reached only through ctl.fbRequestDialog.
		GameObject dialog = Build.Ui("FacebookRequestDialog", canvas, false);
		ctl.fbRequestDialog = dialog.AddComponent<FacebookRequestDialogCtl>();
		Build.Key(Build.Text("FacebookRequestText", dialog, "Share your achievements on Facebook?"), "FacebookRequest");
		// Share also pays the menu's reward for sharing
		Build.Key(Build.Button("FacebookShareButton", dialog, "Share", ctl.fbBtnProceed), "Share").onClick.AddListener(menu.GrantGold);
		Build.Key(Build.Button("FacebookCancelButton", dialog, "Not now", ctl.fbBtnCancel), "NotNow");
		Build.Key(Build.Button("FacebookNeverButton", dialog, "Never", ctl.fbBtnNever), "Never");
	}

	// The garage: the kart (MountUI) and, one at a time, the honks, weapons, upgrades, packs and bonuses.
	static void Garage(GameObject canvas, MenuLogic menu) {
		// The tab buttons and the six panels are all children of this 800 by 500 object.
		GameObject garage = Build.Ui("Garage", canvas, true, 800, 500);
		string[] tabs = { "Karts", "Honks", "Weapons", "Upgrades", "Packs", "Bonuses" };
		GameObject[] panels = new GameObject[tabs.Length];
		for (int i = 0; i < tabs.Length; i++) {
			// This is a per-iteration copy for the closure, as with the character buttons.
			int shown = i;
			// The handler reads panels when it is clicked, so filling the array only after the
			// buttons are made is fine. For example, the "Weapons" tab (i = 2) activates panels[2]
			// and deactivates the other five.
			Build.Key(Build.Button(tabs[i] + "Tab", garage, tabs[i], () => { for (int j = 0; j < panels.Length; j++) panels[j].SetActive(j == shown); }), tabs[i]);
		}
		// Only the Karts panel (i = 0) starts active, so the garage opens on karts.
		for (int i = 0; i < tabs.Length; i++) panels[i] = Build.Ui(tabs[i] + "Panel", garage, i == 0, 800, 400);

		GameObject karts = panels[0];
		MountUI mount = karts.AddComponent<MountUI>();
		mount.icon = Build.Image("KartIcon", karts);
		mount.padLock = Build.Image("padLock", karts).gameObject;
		mount.cartIcon = Build.Image("cartIcon", karts).gameObject;
		mount.price = Build.Text("KartPrice", karts, "");
		mount.buyButton = Build.Key(Build.Button("BuyKartButton", karts, "Buy", mount.Buy), "Buy");
		// The Equip button is not keyed. Its Text is read with Label and handed to MountUI as
		// useEquiptText.
		mount.useButton = Build.Button("EquipKartButton", karts, "Equip", mount.Use);
		mount.useEquiptText = Label(mount.useButton);
		mount.equippedSprite = Build.Sprite();
		mount.changeSprite = Build.Sprite();
		Build.Key(Build.Button("PrevKartButton", karts, "Previous kart", mount.SelectPrevMount), "PreviousKart");
		Build.Key(Build.Button("NextKartButton", karts, "Next kart", mount.SelectNextMount), "NextKart");
		Build.Key(Build.Button("PrevSkinButton", karts, "Previous skin", mount.SelectPrevMountSkin), "PreviousSkin");
		Build.Key(Build.Button("NextSkinButton", karts, "Next skin", mount.SelectNextMountSkin), "NextSkin");
		menu.MountUI = mount;

		// The list object holds the panel's content. SetUpHonks gets the cached prefab as its
		// template.
		SetUpHonks honks = Build.Ui("HonkList", panels[1], true, 800, 400).AddComponent<SetUpHonks>();
		honks.HonkSkinUIPrefab = HonkPrefab();
		menu.HonkSkinUI = honks;

		SetUpWeapons weapons = Build.Ui("WeaponList", panels[2], true, 800, 400).AddComponent<SetUpWeapons>();
		weapons.WeaponSkinUIPrefab = WeaponPrefab();
		menu.WeaponsSkinsUI = weapons;

		SetUpWeaponUpgrades upgrades = Build.Ui("UpgradeList", panels[3], true, 800, 400).AddComponent<SetUpWeaponUpgrades>();
		upgrades.WeaponUpgradePrefab = UpgradePrefab();
		menu.WeaponsUpgradesUI = upgrades;

		SetUpPacks packs = panels[4].AddComponent<SetUpPacks>();
		// packUis follows PackCodes, the same order GameData uses to give each character its
		// packs.
		packs.packUis = new PackUI[GameData.PackCodes.Length];
		for (int i = 0; i < packs.packUis.Length; i++) {
			// Each pack's UI is named after its code, for example "StarterPack", with children
			// "StarterPackTitle", "StarterPackDescription" and so on.
			PackUI ui = Build.Ui(GameData.PackCodes[i], panels[4]).AddComponent<PackUI>();
			ui.title = Build.Text(ui.name + "Title", ui.gameObject, "");
			ui.description = Build.Text(ui.name + "Description", ui.gameObject, "");
			ui.icon = Build.Image(ui.name + "Icon", ui.gameObject);
			ui.price = Build.Text(ui.name + "Price", ui.gameObject, "");
			ui.buyButton = Build.Key(Build.Button(ui.name + "BuyButton", ui.gameObject, "Buy", ui.Buy), "Buy");
			packs.packUis[i] = ui;
		}

		SetUpBonuses bonuses = panels[5].AddComponent<SetUpBonuses>();
		// These are the same codes GameData.ListProducts adds to the store, so purchaseCode
		// matches a listed product.
		string[] codes = { "LuckyCharm", "DoubleReward", "SuperTune" };
		bonuses.bonuses = new Bonus[codes.Length];
		bonuses.bonusesUIs = new BonusesUI[codes.Length];
		for (int i = 0; i < codes.Length; i++) {
			// bonuses[i] and bonusesUIs[i] describe the same product.
			bonuses.bonuses[i] = new Bonus { title = codes[i], description = codes[i] + "Description", purchaseCode = codes[i], icon = Build.Sprite() };
			BonusesUI ui = Build.Ui(codes[i], panels[5]).AddComponent<BonusesUI>();
			ui.title = Build.Text(codes[i] + "Title", ui.gameObject, "");
			ui.description = Build.Text(codes[i] + "Description", ui.gameObject, "");
			ui.icon = Build.Image(codes[i] + "Icon", ui.gameObject);
			ui.price = Build.Text(codes[i] + "Price", ui.gameObject, "");
			ui.buyButton = Build.Key(Build.Button(codes[i] + "BuyButton", ui.gameObject, "Buy", ui.Buy), "Buy");
			bonuses.bonusesUIs[i] = ui;
		}
	}

	// The coin bundles for real money (MenuLogic.PurchaseSilver shows them).
	static void BuyCoins(GameObject canvas, MenuLogic menu) {
		// The layer starts hidden and is reached only through menu.purchaseSilverLayer.
		GameObject layer = Build.Ui("BuyCoinsPanel", canvas, false);
		menu.purchaseSilverLayer = layer;
		SilverSetup setup = layer.AddComponent<SilverSetup>();
		string[] ids = { "SilverBundleSmall", "SilverBundleMedium", "SilverBundleLarge" };
		// Entries match ids by index, so the codes and amounts must stay aligned. For example,
		// "SilverBundleLarge" grants 10000 coins and is listed at "$6.99" in
		// GameData.ListProducts.
		int[] amounts = { 1000, 3000, 10000 };
		setup.silverBundles = new List<SilverBundle>();
		setup.bundles = new SilverBundlerUI[ids.Length];
		for (int i = 0; i < ids.Length; i++) {
			setup.silverBundles.Add(new SilverBundle { id = ids[i], name = ids[i], description = ids[i] + "Description", coinsGained = amounts[i], icon = Build.Sprite() });
			SilverBundlerUI ui = Build.Ui(ids[i], layer).AddComponent<SilverBundlerUI>();
			ui.title = Build.Text(ids[i] + "Title", ui.gameObject, "");
			ui.description = Build.Text(ids[i] + "Description", ui.gameObject, "");
			ui.icon = Build.Image(ids[i] + "Icon", ui.gameObject);
			ui.price = Build.Text(ids[i] + "Price", ui.gameObject, "");
			Build.Key(Build.Button(ids[i] + "BuyButton", ui.gameObject, "Buy", ui.Buy), "Buy");
			setup.bundles[i] = ui;
		}
		Build.Key(Build.Button("CloseBuyCoinsButton", layer, "Back", menu.PurchaseSilverOff), "Back");
	}

	// Not enough coins, confirm purchase, equip now?, failed multiplayer connection.
	static void Popups(GameObject canvas, MenuLogic menu, MainMenuController controller) {
		// Unlike the equip and multiplayer popups, this one and the confirm popup are built
		// active.
		GameObject error = Build.Ui("CoinsErrorPopUp", canvas);
		error.tag = "CoinsErrorPopUpUI";
		menu.SilverCoinsErrorPopup = error;
		Build.Key(Build.Text("NotEnoughCoins", error, "Not enough coins!"), "NotEnoughCoins");
		// Listeners run in the order they were added: PurchaseSilver first shows the coin bundles,
		// then the error popup hides itself.
		Button getCoins = Build.Key(Build.Button("GetCoinsButton", error, "Buy coins", menu.PurchaseSilver), "BuyCoins");
		getCoins.onClick.AddListener(Show(error, false));
		Build.Key(Build.Button("CloseCoinsErrorButton", error, "OK", Show(error, false)), "OK");

		GameObject confirm = Build.Ui("ConfirmPurchasePopUp", canvas);
		confirm.tag = "ConfirmPurchasePopUp";
		Build.Key(Build.Text("ConfirmPurchaseQuestion", confirm, "Buy this item?"), "ConfirmPurchase");
		// The confirm popup's SetConfirmPurchaseText gets the price line, which starts empty.
		confirm.AddComponent<SetConfirmPurchaseText>().text = Build.Text("ConfirmPurchasePrice", confirm, "");
		// Yes runs menu.Buy and then hides the popup.
		Button yes = Build.Key(Build.Button("ConfirmBuyButton", confirm, "Yes", menu.Buy), "Yes");
		yes.onClick.AddListener(Show(confirm, false));
		Button no = Build.Key(Build.Button("CancelBuyButton", confirm, "No", Show(confirm, false)), "No");
		// No also selects the current character again: MenuLogic.Buy buys a character while selectedCharTemp differs from it
		no.onClick.AddListener(() => menu.SelectCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter));

		GameObject equip = Build.Ui("EquipPopUp", canvas, false);
		menu.doYouWantToEquipScreen = equip;
		Build.Key(Build.Text("EquipQuestion", equip, "Equip it now?"), "EquipNow");
		// Yes equips through the menu, then hides the popup. No only hides it.
		Button equipYes = Build.Key(Build.Button("EquipYesButton", equip, "Yes", menu.EquiptCallback), "Yes");
		equipYes.onClick.AddListener(Show(equip, false));
		Build.Key(Build.Button("EquipNoButton", equip, "No", Show(equip, false)), "No");

		GameObject failed = Build.Ui("MultiplayerFailedPopUp", canvas, false);
		// The popup starts hidden and is reached through the controller.
		controller.failedMultiplayerConnection = failed;
		Build.Key(Build.Text("MultiplayerFailed", failed, "Could not connect to the online game."), "MultiplayerFailed");
		Build.Key(Build.Button("CloseMultiplayerFailedButton", failed, "OK", Show(failed, false)), "OK");
	}

	// A tutorial arrow (tap it to hide it) holding its text; both hidden until a tutorial shows them.
	static GameObject Arrow(string name, GameObject parent, string key, out Text label) {
		// The arrow is a Button with null label and handler, so it is an Image with no label
		// child. MapSelection takes that Image with GetComponent<Image>.
		Button arrow = Build.Button(name + "Arrow", parent, null, null);
		// AddComponent runs before AddListener, so Deactivate is bound to the controller on the
		// arrow itself.
		arrow.onClick.AddListener(arrow.gameObject.AddComponent<TutorialArrowController>().Deactivate);
		// The text is a child of the arrow, so hiding the arrow also hides its text.
		label = Build.Text(name + "Text", arrow.gameObject, "");
		// With a null key (the map tutorial arrows), the text stays empty and is not translated.
		if (key != null) Build.Key(label, key);
		label.gameObject.SetActive(false);
		arrow.gameObject.SetActive(false);
		return arrow.gameObject;
	}

	static void GarageTutorial(GameObject canvas) {
		GarageTutorialController tutorial = Build.Add<GarageTutorialController>("GarageTutorial", canvas);
		tutorial.text1 = Build.Text("GarageTutorialText", canvas, "");
		tutorial.text1.gameObject.SetActive(false);
		// The out parameter writes the arrow's Text straight into the controller field.
		tutorial.tutorialArrowPremium = Arrow("BonusesTutorial", canvas, "TutorialGaragePremium", out tutorial.tutorialTextPremium);
		tutorial.tutorialArrowPacks = Arrow("PacksTutorial", canvas, "TutorialGaragePacks", out tutorial.tutorialTextPacks);
		tutorial.tutorialArrowCoins = Arrow("CoinsTutorial", canvas, "TutorialGarageCoins", out tutorial.tutorialTextCoins);
		tutorial.tutorialArrowContent = Arrow("ContentTutorial", canvas, "TutorialGarageContent", out tutorial.tutorialTextContent);
	}

	// The first-run tutorial screen: pick a beast, then a test drive in the park.
	static void Tutorial(MenuLogic menu, MainMenuController controller) {
		// The tutorial screen is a second root canvas. It is built active because Build.Canvas has
		// no active flag, and it is hidden at the end once its children exist.
		GameObject screen = Build.Canvas("TutorialScreen");
		controller.tutorialScreen = screen.GetComponent<Canvas>();
		controller.textzone = Build.Text("TutorialText", screen, "");
		GameObject pick = Build.Ui("TutorialPickPanel", screen, false);
		controller.part2Pannel = pick;
		for (int i = 0; i < CharacterNames.Length; i++) {
			int id = i;
			Button b = Build.Key(Build.Button("Pick" + CharacterNames[i] + "Button", pick, CharacterNames[i], () => menu.SelectCharacter(id)), CharacterNames[i]);
			// After SelectCharacter runs, the same tap moves the tutorial on through SetTextZone2.
			b.onClick.AddListener(controller.SetTextZone2);
		}
		GameObject drive = Build.Ui("TutorialDrivePanel", screen, false);
		controller.part3Pannel = drive;
		Build.Key(Build.Button("TestDriveButton", drive, "Test drive", controller.SetForTutorial2), "TestDrive");
		// Skip ends the tutorial through the controller, while Test drive goes on through
		// SetForTutorial2.
		Build.Key(Build.Button("SkipTutorialButton", drive, "Skip", controller.CompleteTutorial), "Skip");
		screen.SetActive(false);
	}

	// ---- prefabs

	// Every weapon as a PowerUp component on one object, as PowerupManager reads them.
	static GameObject AllPowerUps() {
		// Unity's == treats a destroyed object as null, so a destroyed prefab fails this check and
		// is rebuilt.
		if (allPowerUps != null) return allPowerUps;
		allPowerUps = EngineHost.NewPrefab("AllPowerUps");
		foreach (GameData.WeaponInfo w in GameData.Weapons) {
			// AddComponent(Type) returns a Component, and this cast needs every WeaponInfo.powerUp
			// to be a PowerUp subclass.
			PowerUp p = (PowerUp)allPowerUps.AddComponent(w.powerUp);
			p.Title = w.title;
			// The description key is the title plus "Description", for example
			// "MissileDescription" for "Missile".
			p.Description = w.title + "Description";
			p.typeOfPowerup = w.type;
			p.UIgraphic = Build.Sprite();
		}
		return allPowerUps;
	}

	static GameObject HonkPrefab() {
		if (honkPrefab != null) return honkPrefab;
		honkPrefab = EngineHost.NewPrefab("HonkUI");
		// The prefab comes from NewPrefab, not Build.Ui, so its RectTransform is added here.
		honkPrefab.AddComponent<RectTransform>();
		// The preview AudioSource sits on the prefab's own object, beside HonkUI.
		Build.Audio(honkPrefab, "HonkPreview");
		HonkUI ui = honkPrefab.AddComponent<HonkUI>();
		ui.title = Build.Text("HonkTitle", honkPrefab, "");
		ui.description = Build.Text("HonkDescription", honkPrefab, "");
		ui.icon = Build.Image("HonkIcon", honkPrefab);
		ui.price = Build.Text("HonkPrice", honkPrefab, "");
		ui.buyButton = Build.Key(Build.Button("BuyHonkButton", honkPrefab, "Buy", ui.Buy), "Buy");
		ui.useButton = Build.Button("EquipHonkButton", honkPrefab, "Equip", ui.Use);
		ui.useEquiptText = Label(ui.useButton);
		Build.Key(Build.Button("TestHonkButton", honkPrefab, "Test", ui.Test), "TestHonk");
		ui.equippedSprite = Build.Sprite();
		ui.changeSprite = Build.Sprite();
		return honkPrefab;
	}

	static GameObject WeaponPrefab() {
		if (weaponPrefab != null) return weaponPrefab;
		weaponPrefab = EngineHost.NewPrefab("WeaponUI");
		weaponPrefab.AddComponent<RectTransform>();
		WeaponUI ui = weaponPrefab.AddComponent<WeaponUI>();
		ui.title = Build.Text("WeaponTitle", weaponPrefab, "");
		ui.description = Build.Text("WeaponDescription", weaponPrefab, "");
		ui.icon = Build.Image("WeaponIcon", weaponPrefab);
		ui.price = Build.Text("WeaponPrice", weaponPrefab, "");
		ui.buyButton = Build.Key(Build.Button("BuyWeaponButton", weaponPrefab, "Buy", ui.Buy), "Buy");
		ui.useButton = Build.Button("EquipWeaponButton", weaponPrefab, "Equip", ui.Use);
		ui.useEquiptText = Label(ui.useButton);
		ui.equippedSprite = Build.Sprite();
		ui.changeSprite = Build.Sprite();
		return weaponPrefab;
	}

	static GameObject UpgradePrefab() {
		if (upgradePrefab != null) return upgradePrefab;
		upgradePrefab = EngineHost.NewPrefab("WeaponUpgradeUI");
		upgradePrefab.AddComponent<RectTransform>();
		WeaponUpgradeUI ui = upgradePrefab.AddComponent<WeaponUpgradeUI>();
		ui.title = Build.Text("UpgradeTitle", upgradePrefab, "");
		ui.icon = Build.Image("UpgradeIcon", upgradePrefab);
		ui.progressBarBG = Build.Image("UpgradeProgressBG", upgradePrefab);
		ui.progressBar = Build.Image("UpgradeProgress", upgradePrefab);
		// The upgrade button has a null label, so Label cannot be used on it. Its price Text is
		// placed as a child of the button instead.
		ui.buyButton = Build.Button("UpgradeButton", upgradePrefab, null, ui.Buy);
		ui.price = Build.Text("UpgradePrice", ui.buyButton.gameObject, "");
		ui.upgrade = Build.Sprite();
		ui.fullyUpgrade = Build.Sprite();
		return upgradePrefab;
	}

	// ---- the campaign map: the cups (areas) and their races (nodes)

	public static void MapSelection() {
		GameData.Add();
		GameObject canvas = Build.Canvas("MapCanvas");
		MapUI mapUI = Build.Add<MapUI>("MapUI", canvas);
		mapUI.turnedOnStar = Build.Sprite();
		mapUI.turnedOffStar = Build.Sprite();
		mapUI.goldStar = Build.Sprite();
		mapUI.silverStar = Build.Sprite();
		mapUI.bronzeStar = Build.Sprite();
		mapUI.map = Build.Ui("Map", canvas);
		// The map itself is the starting state.
		mapUI.currentlyActiveState = mapUI.map;
		mapUI.areas = new List<AreaUI>();
		mapUI.areaButtons = new List<Button>();
		for (int a = 0; a < GameData.Areas; a++) {
			// This is a per-iteration copy so each cup button shows its own area.
			int id = a;
			string cup = "Cup" + (a + 1);
			// For a = 0, this makes button "Cup1Button" with label "Cup 1", keyed "Cup1", which
			// calls ShowArea(0).
			mapUI.areaButtons.Add(Build.Key(Build.Button(cup + "Button", mapUI.map, "Cup " + (a + 1), () => mapUI.ShowArea(id)), cup));
			// Each area panel is a sibling of the map and stays hidden until ShowArea is called.
			GameObject panel = Build.Ui(cup, canvas);
			AreaUI area = panel.AddComponent<AreaUI>();
			area.nodes = new List<NodeUI>();
			for (int n = 0; n < GameData.RaceModes.Length; n++) {
				string race = cup + "Race" + (n + 1);
				// The empty label "" rather than null still creates the "Cup1Race1ButtonLabel"
				// child, which Key needs in order to attach the mode's name as the key. For
				// example, n = 1 gives "Elimination".
				NodeUI node = Build.Key(Build.Button(race + "Button", panel, "", null), GameData.RaceModes[n].ToString()).gameObject.AddComponent<NodeUI>();
				node.button = node.GetComponent<Button>();
				// The handler is added only now, because NodeUI.Select needs the component that
				// was just added.
				node.button.onClick.AddListener(node.Select);
				node.iconLocation = Build.Image(race + "Icon", node.gameObject);
				GameObject stars = Build.Ui("StarSystem", node.gameObject);
				// The three star images per node are only named "Star1" to "Star3" under
				// "StarSystem". No field holds them.
				for (int s = 1; s <= 3; s++) Build.Image("Star" + s, stars);
				area.nodes.Add(node);
			}
			area.stars = new Image[3];
			for (int s = 0; s < 3; s++) {
				area.stars[s] = Build.Image(cup + "Star" + (s + 1), panel);
				// The cup's stars start hidden.
				area.stars[s].gameObject.SetActive(false);
			}
			panel.SetActive(false);
			mapUI.areas.Add(area);
		}
		Build.Key(Build.Button("BackButton", canvas, "Back", mapUI.Back), "Back");

		GameObject done = Build.Ui("CupCompletion", canvas);
		CupCompletion completion = done.AddComponent<CupCompletion>();
		// Images and keys are indexed by area. The keys are zero-based ("CupUnlocked0",
		// "CupUnlocked1"), unlike the one-based "Cup1" names.
		completion.images = new Sprite[GameData.Areas];
		completion.localizationKeys = new string[GameData.Areas];
		for (int a = 0; a < GameData.Areas; a++) {
			completion.images[a] = Build.Sprite();
			completion.localizationKeys[a] = "CupUnlocked" + a;
		}
		completion.onGameCompleteText = "AllCupsComplete";
		completion.onGameCompleteImage = Build.Sprite();
		completion.titleText = Build.Key(Build.Text("CupCompletionTitle", done, "Cup complete!"), "CupComplete");
		completion.nextCupText = Build.Text("NextCupText", done, "");
		completion.nextCupImage = Build.Image("NextCupImage", done);
		Build.Key(Build.Button("CupCompletionOkButton", done, "OK", Show(done, false)), "OK");

		MapSelectionTutorialController tutorial = Build.Add<MapSelectionTutorialController>("MapTutorial", canvas);
		// One out variable serves all three arrows, so each text is copied into the controller
		// before the next Arrow call overwrites it.
		Text text;
		tutorial.arrow1 = Arrow("MapTutorial1", canvas, null, out text).GetComponent<Image>();
		tutorial.text1 = text;
		tutorial.arrow2 = Arrow("MapTutorial2", canvas, null, out text).GetComponent<Image>();
		tutorial.text2 = text;
		tutorial.arrow3 = Arrow("MapTutorial3", canvas, null, out text).GetComponent<Image>();
		tutorial.text3 = text;
		tutorial.img1 = Build.Image("MapTutorialImage1", canvas);
		tutorial.img2 = Build.Image("MapTutorialImage2", canvas);
		tutorial.img3 = Build.Image("MapTutorialImage3", canvas);
	}

	// ---- the loading screen: loads the level saved in PlayerPrefs "LoadingLevel"

	public static void IntLoadingLevel() {
		GameData.Add();
		GameObject canvas = Build.Canvas("LoadingCanvas");
		LoadingManager loading = Build.Add<LoadingManager>("LoadingManager", canvas);
		loading.skin = new GUIStyle { fontSize = 32 };
		// The loading bar is a Button with no handler, keyed "Loading".
		loading.button = Build.Key(Build.Button("LoadingBar", canvas, "Loading...", null), "Loading");
	}
}

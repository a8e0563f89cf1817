// The game's data as the inspector holds it in every scene: GlobalInformation with the campaign map, CustomizationManager with the characters.
using System.Collections.Generic;
using UnityEngine;

public static class GameData {
	public struct WeaponInfo {
		public System.Type powerUp;
		public string title;	// PowerUp.Title and Weapon.name; English.txt has it and title + "Description"
		public PowerUpType type;
		public int price;		// 0: owned from the start and equipped for its type
		public WeaponInfo(System.Type powerUp, string title, PowerUpType type, int price) {
			this.powerUp = powerUp; this.title = title; this.type = type; this.price = price;
		}
	}

	// Every weapon, one per PowerUp class: the race's powerups container holds one of each with these Title and typeOfPowerup.
	public static readonly WeaponInfo[] Weapons = {
		new WeaponInfo(typeof(PowerUpMissile), "Missile", PowerUpType.Rocket, 0),
		new WeaponInfo(typeof(PowerUpTwinMissiles), "TwinMissiles", PowerUpType.Rocket, 400),
		new WeaponInfo(typeof(PowerUpTailMissile), "TailMissile", PowerUpType.Rocket, 300),
		new WeaponInfo(typeof(PowerUpDrunk), "DizzyShot", PowerUpType.Rocket, 300),
		new WeaponInfo(typeof(PowerUpGoo), "GooShot", PowerUpType.Rocket, 300),
		new WeaponInfo(typeof(PowerUpWarp), "WarpShot", PowerUpType.Rocket, 500),
		new WeaponInfo(typeof(PowerupMine), "Mine", PowerUpType.TacticalMine, 0),
		new WeaponInfo(typeof(PowerupSMine), "SlidingMine", PowerUpType.TacticalMine, 300),
		new WeaponInfo(typeof(PowerUpBlockMine), "BlockMine", PowerUpType.TacticalMine, 300),
		new WeaponInfo(typeof(PowerUpMonkeyMine), "MonkeyMine", PowerUpType.TacticalMine, 400),
		new WeaponInfo(typeof(PowerUpGoblinMine), "GoblinMine", PowerUpType.TacticalMine, 400),
		new WeaponInfo(typeof(PowerUpMarshmallow), "Marshmallow", PowerUpType.TacticalMine, 300),
		new WeaponInfo(typeof(PowerUpMystery), "Mystery", PowerUpType.LuckyCharm, 0),
		new WeaponInfo(typeof(PowerUpHitAll), "Jinx", PowerUpType.LuckyCharm, 200),
		new WeaponInfo(typeof(PowerUpBoost), "Nitro", PowerUpType.Boost, 0),
		new WeaponInfo(typeof(PowerUpSBoost), "SuperNitro", PowerUpType.Boost, 400),
		new WeaponInfo(typeof(PowerUpInvincible), "Shield", PowerUpType.Boost, 500),
		new WeaponInfo(typeof(PowerUpRingOfFire), "RingOfFire", PowerUpType.Boost, 500),
		new WeaponInfo(typeof(PowerUpSlowAll), "Hourglass", PowerUpType.Special, 0),
		new WeaponInfo(typeof(PowerUpAtomicBomb), "AtomicBomb", PowerUpType.Special, 600),
		new WeaponInfo(typeof(PowerUpFrostOrb), "FrostOrb", PowerUpType.Special, 500),
		new WeaponInfo(typeof(PowerUpBombAll), "BombAll", PowerUpType.Special, 600),
	};

	// The packs every character has (names as PackUI knows them) and their store product codes.
	public static readonly string[] PackNames = { "Starter pack", "Event Tournament Pass pack", "Kart pack", "Colour Skin pack" };
	public static readonly string[] PackCodes = { "StarterPack", "EventTournamentPassPack", "KartPack", "ColourSkinPack" };

	// The app's listing in the phone's store (set up outside the game): every product and its price.
	public static void ListProducts() {
		string[] codes = { "StarterPack", "EventTournamentPassPack", "KartPack", "ColourSkinPack", "LuckyCharm", "DoubleReward", "SuperTune", "SilverBundleSmall", "SilverBundleMedium", "SilverBundleLarge" };
		string[] prices = { "$1.99", "$0.99", "$4.99", "$2.99", "$0.99", "$0.99", "$1.49", "$0.99", "$2.49", "$6.99" };
		for (int i = 0; i < codes.Length; i++) Platform.Store.AddProduct(codes[i], prices[i]);
	}

	// Adds GlobalInformation and CustomizationManager to the scene being built.
	public static void Add() {
		GlobalInformation info = Build.Add<GlobalInformation>("GlobalInformation");
		info.bestTimes = new List<StringFloatElement>();
		info.mpBestTimes = new List<StringFloatElement>();
		info.campainMap = CampaignMap();

		CustomizationManager customization = Build.Add<CustomizationManager>("CustomizationManager");
		customization.characters = new List<Character> {
			Character(eCharacters.Monk, 1000),
			Character(eCharacters.Tig, 1200),
			Character(eCharacters.Shark, 1500),
		};
	}

	// The campaign: Areas areas (cups), each a race (node) of every mode in RaceModes' order, on the Park track.
	public const int Areas = 2;
	// four races: a cup's stars are gold above 10 placement stars in all (AreaUI)
	public static readonly GameMode[] RaceModes = { GameMode.ArcadeRace, GameMode.Elimination, GameMode.ArcadeRace, GameMode.TimeAttack };

	static Map CampaignMap() {
		Map map = new Map { areas = new List<Area>() };
		for (int a = 0; a < Areas; a++) {
			Area area = new Area { id = a, nodes = new List<Node>() };
			for (int n = 0; n < RaceModes.Length; n++) {
				area.nodes.Add(new Node {
					id = n,
					icon = Build.Sprite(),
					mode = RaceModes[n],
					track = "Park",
					reward = 100 + 50 * (RaceModes.Length * a + n),
					botmaxspeed = 24 + 2 * (RaceModes.Length * a + n),
					botupgradelevel = a + n / 2,
				});
			}
			map.areas.Add(area);
		}
		return map;
	}

	static Character Character(eCharacters id, int price) {
		Character c = new Character {
			id = id,
			name = id.ToString(),
			isPurchased = false,
			isPurchasable = true,
			price = price,
			mounts = new List<Mount> {
				Mount("StandardMount", 0),
				Mount("SportMount", 1500),
				Mount("MonsterMount", 3000),
			},
			honks = new List<Honk> {
				Honk("StandardHonk", 0),
				Honk("TruckHonk", 300),
				Honk("ClownHonk", 500),
			},
			weapons = new List<Weapon>(),
			weaponUpgrades = new List<WeaponUpgrade>(),
			equiptWeapons = new List<WeaponTypeWeaponElement>(),
			packs = new List<Pack>(),
		};
		for (int i = 0; i < PackNames.Length; i++)
			c.packs.Add(new Pack { name = PackNames[i], description = PackCodes[i] + "Description", purchaseCode = PackCodes[i], oneTimePurchase = PackCodes[i] != "EventTournamentPassPack", icon = Build.Sprite() });
		foreach (WeaponInfo w in Weapons) {
			c.weapons.Add(new Weapon { name = w.title, price = w.price, isPurchased = w.price == 0 });
			if (w.price == 0)
				c.equiptWeapons.Add(new WeaponTypeWeaponElement { key = w.type, value = w.title });
		}
		foreach (PowerUpType type in System.Enum.GetValues(typeof(PowerUpType)))
			c.weaponUpgrades.Add(new WeaponUpgrade {
				name = type,
				prices = new List<int> { 150, 300, 600 },
				// a tactical mine's rank is 100 + its chance (%) to stay in the slot once used (PlayerLogic.UsePowerup)
				ranks = type == PowerUpType.TacticalMine ? new List<int> { 110, 120, 135 } : new List<int> { 10, 20, 35 },
			});
		return c;
	}

	// Every mount has the same skins (MountUI keeps the skin's name when changing mount); the standard one is owned.
	static Mount Mount(string name, int price) {
		return new Mount {
			name = name,
			price = price,
			isPurchased = price == 0,
			skins = new List<MountSkin> {
				Skin("StandardSkin", 0, new Color(1, 1, 1)),
				Skin("RedSkin", 200, new Color(1, 0, 0)),
				Skin("BlueSkin", 300, new Color(0, 0, 1)),
				Skin("GoldSkin", 500, new Color(1, 0.8f, 0)),
			},
		};
	}

	static MountSkin Skin(string name, int price, Color color) {
		return new MountSkin { name = name, price = price, isPurchased = price == 0, color = color, textureMap = Build.Texture(), iconImage = Build.Sprite() };
	}

	static Honk Honk(string name, int price) {
		return new Honk { name = name, price = price, isPurchased = price == 0, soundClip = Build.Clip(name), icon = Build.Sprite(), description = name + "Description" };
	}

}

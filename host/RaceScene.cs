// The race scenes, as the Unity editor holds them: "Park" (campaign races and the in-game tutorial) and "MPScene" (an online match), with their prefabs and Resources.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds both race scenes through one Race(online) method. The static prefab fields below outlive
/// a scene load, so every later load reuses them and only the scene objects are made fresh.
/// </summary>
public static class RaceScene {
	// The track: an oval of two straights joined by half circles; three lanes side by side, left the inner one.
	const float StraightLength = 100, Radius = 40, LaneGap = 3.5f;
	/// <summary>
	/// Each half circle gets CurveSteps + 1 = 13 points (k runs 0..12 inclusive), so every lane has
	/// 1 + 13 + 13 = 27 nodes, one every 15 degrees on the bends.
	/// </summary>
	const int CurveSteps = 12;

	// Prefabs are assets: made once (again after EngineHost.Reset).
	static List<GameObject> karts;
	/// <summary>
	/// timeBomb doubles as the marker that Assets has run. parkBoxes is built separately by
	/// TutorialBoxes because it needs a track's lanes.
	/// </summary>
	static GameObject powerups, targetLock, timeBomb, parkBoxes, sceneParticles, boxBurst, posImage, playerPosImage;
	/// <summary>
	/// Projectiles, mines and the two powerup visuals; WeaponNamed finds entries by name, so these
	/// names are how Powerups and Assets wire them up.
	/// </summary>
	static List<GameObject> weapons;

	/// <summary>
	/// Both names run the same builder; the lambda runs on every load of that scene, not once.
	/// </summary>
	public static void Register() {
		EngineHost.RegisterScene("Park", () => Race(false));
		EngineHost.RegisterScene("MPScene", () => Race(true));
	}

	static void Race(bool online) {
		// Only timeBomb is tested, so every other prefab field is assumed to be missing or present
		// together with it, which holds because Assets sets them all in one pass.
		if (!timeBomb) Assets();
		GameData.Add();
		// Only an online match gets the network manager; Park never has one.
		if (online) Build.Add<PhNetworkManager>("PhNetworkManager");

		// The track must exist before TutorialBoxes and Pickups, which place boxes at positions on
		// its lanes.
		Track track = BuildTrack();
		// Built once from the first track's lanes; every load builds lanes of the same geometry,
		// so the stored box positions still match later tracks.
		if (!parkBoxes) TutorialBoxes(track);
		MainCamera();

		GameLogic game = Build.Add<GameLogic>("GameLogic");
		game.nRacers = 5;
		game.racersInLine = true;
		game.distanceBetweenRacers = 5;
		game.nLanes = 3;
		// Program prints laps as CurrentLap + 1 over nLaps + 1, so 2 here shows as "/3", matching
		// the HUD's initial "1/3".
		game.nLaps = 2;
		game.characters = new List<GameObject>(karts);
		game.powerupsContainer = powerups;
		game.targetLockingSystem = targetLock;
		game.maximumSpeedAllowed = 50;
		game.noPowerupImage = Build.Sprite();

		// The pool gets a new list holding the same prefab objects, so the cached weapons list
		// itself is never handed over.
		Build.Add<ObjectPool>("ObjectPool").prefabs = new List<GameObject>(weapons);
		Build.Add<InputManager>("InputManager");
		Music();
		Build.Add<ParticlesOnCamera>("ParticlesOnCamera").particles = sceneParticles;

		// Interface must run before Tutorial, which reads the lap, position and coin texts off the
		// returned GUILogic.
		GUILogic gui = Interface(game);
		// Park is also the tutorial's level: while the in-game tutorial is due, the track is bare until the tutorial drops ParkBoxes
		TutorialManager tutorialManager = UnityEngine.Object.FindObjectOfType<TutorialManager>();
		// Online always gets pickups. Offline gets them when no TutorialManager is in the scene,
		// or when it reports tutorial 2 done.
		if (online || tutorialManager == null || tutorialManager.isTutorialDone(2)) Pickups(track);
		// Every offline Park gets the tutorial controller, whatever the tutorial state.
		if (!online) Tutorial(gui);
	}

	// ---- the track and what lies on it

	static Track BuildTrack() {
		GameObject go = Build.Go("Track");
		// Tagged so code that looks up the main track by tag can find it.
		go.tag = "MainTrack";
		Track track = go.AddComponent<Track>();
		// Offsets of -3.5, 0 and +3.5 give radii of 36.5, 40 and 43.5 on the bends, so the left
		// lane is the shortest lap.
		track.mainTrackLeft = Lane("SplineL", go, -LaneGap);
		track.mainTrackCenter = Lane("SplineC", go, 0);
		track.mainTrackRight = Lane("SplineR", go, LaneGap);
		return track;
	}

	// A closed lane offset from the centre line (positive: outwards, to the right of the driving direction), starting on the near straight.
	static Spline Lane(string name, GameObject track, float offset) {
		Spline spline = Build.Add<Spline>(name, track);
		float r = Radius + offset, half = StraightLength / 2;
		// The lap starts at x = -50 on the near straight at z = -r, driving towards +x.
		List<Vector3> points = new List<Vector3> { new Vector3(-half, 0, -r) };
		// The first bend is centred on x = +50 and swept from -90 to +90 degrees in 15 degree
		// steps, from (50, 0, -r) to (50, 0, r).
		for (int k = 0; k <= CurveSteps; k++) points.Add(Arc(half, r, -90 + 180f * k / CurveSteps));
		// The second bend is centred on x = -50 and runs from 90 to 270 degrees; its last point,
		// (-50, 0, -r), lands back on the start point and closes the loop.
		for (int k = 0; k <= CurveSteps; k++) points.Add(Arc(-half, r, 90 + 180f * k / CurveSteps));
		for (int i = 0; i < points.Count; i++) {
			SplineNode node = Build.Add<SplineNode>("Node" + i, spline.gameObject);
			node.transform.position = points[i];
			// The order of splineNodesArray is the driving order along the lane.
			spline.splineNodesArray.Add(node);
		}
		return spline;
	}

	/// <summary>
	/// Returns the point at that angle on a circle of radius r around (centreX, 0, 0) in the ground
	/// plane; for example, Arc(50, 40, 0) gives (90, 0, 0).
	/// </summary>
	static Vector3 Arc(float centreX, float r, float degrees) {
		double a = degrees * Math.PI / 180;
		return new Vector3(centreX + r * (float)Math.Cos(a), 0, r * (float)Math.Sin(a));
	}

	/// <summary>
	/// Index 0 is left, 1 centre and 2 right; Pickups and TutorialBoxes index lanes by this order
	/// and loop over exactly three.
	/// </summary>
	static Spline[] Lanes(Track track) { return new[] { track.mainTrackLeft, track.mainTrackCenter, track.mainTrackRight }; }

	static void Pickups(Track track) {
		Spline[] lanes = Lanes(track);
		GameObject boxes = Build.Go("PickupBoxes");
		// Four rows of three boxes make 12 pickup boxes, one in every lane at each of these spline
		// positions.
		foreach (float t in new[] { 0.2f, 0.45f, 0.7f, 0.9f })
			for (int l = 0; l < 3; l++)
				Box<Collectable>("PickupBox", boxes, lanes[l].GetPositionOnSpline(t), Collectable.CollectableKind.PICKUP);
		GameObject bombs = Build.Go("BombBoxes");
		// The two bomb boxes share the cached TimeBomb prefab: one in the centre lane, one in the
		// left lane.
		Box<BombPickup>("BombBox", bombs, lanes[1].GetPositionOnSpline(0.33f), Collectable.CollectableKind.BOMB).bombPrefab = timeBomb;
		Box<BombPickup>("BombBox", bombs, lanes[0].GetPositionOnSpline(0.8f), Collectable.CollectableKind.BOMB).bombPrefab = timeBomb;
		GameObject times = Build.Go("TimePickups");
		// The time pickups' container carries an EnableOnGameMode listing only TimeAttack; each of
		// the four adds 3 through addedTime.
		Modes(times, GameMode.TimeAttack);
		foreach (float t in new[] { 0.15f, 0.4f, 0.65f, 0.85f })
			Box<TimePickup>("TimePickup", times, lanes[1].GetPositionOnSpline(t), Collectable.CollectableKind.TIME).addedTime = 3;
	}

	/// <summary>
	/// Generic so callers get the concrete type back and can set its own field (bombPrefab,
	/// addedTime) in the same expression.
	/// </summary>
	static T Box<T>(string name, GameObject parent, Vector3 position, Collectable.CollectableKind kind) where T : Collectable {
		GameObject go = Build.Go(name, parent);
		go.tag = "Collectable";
		go.transform.position = position;
		// The model sits half a unit up while the box's own position stays on the lane.
		Mesh("Mesh", go).transform.localPosition = new Vector3(0, 0.5f, 0);
		go.AddComponent<PhotonView>();
		Trigger(go, new Vector3(2, 2, 2));
		T box = go.AddComponent<T>();
		box.collectableKind = kind;
		// The kind's enum name, such as "PICKUP", doubles as the achievement string.
		box.achievementString = kind.ToString();
		box.rotationSpeed = 90;
		box.timeToRespawn = 5;
		box.onCollectParticle = boxBurst;
		box.onCollectParticleTimer = 2;
		return box;
	}

	// ---- prefabs and Resources

	static void Assets() {
		// Made first: the bomb boxes, BombAll and the tutorial all reference this one prefab, and
		// it is registered under its own name so it can be looked up as an asset.
		timeBomb = TimeBombPrefab();
		EngineHost.RegisterAsset(timeBomb.name, timeBomb);
		boxBurst = Effect("BoxBurst");
		sceneParticles = Effect("SceneParticles");
		posImage = PosImage("PosImage");
		playerPosImage = PosImage("PlayerPosImage");
		targetLock = EngineHost.NewPrefab("TargetLock");
		targetLock.AddComponent<TargetLock>().spinSpeed = 180;
		Mesh("LockMarker", targetLock).transform.localPosition = new Vector3(0, 2, 0);
		// The weapons list must be complete before the WeaponNamed lookups below and before
		// Powerups, which wires powerups to these prefabs by name.
		weapons = new List<GameObject> {
			Weapon<ExplodableObstacleAI>("MissileProjectile"),
			Weapon<ExplodableObstacleAI>("TailMissileProjectile"),
			Weapon<DrunkObstacleAI>("DizzyProjectile"),
			Weapon<SlowingObstacleAI>("GooProjectile"),
			Weapon<WarpObstacleAI>("WarpProjectile"),
			Weapon<NukeObstacleAI>("NukeProjectile"),
			Weapon<SlowingObstacleAI>("FrostOrbProjectile"),
			Weapon<ExplodableObstacleAI>("MineObstacle"),
			Weapon<ExplodableObstacleAI>("SlidingMineObstacle"),
			Weapon<ExplodableObstacleAI>("BlockMineObstacle"),
			Weapon<ExplodableObstacleAI>("MonkeyMineObstacle"),
			Weapon<GoblinObstacleAI>("GoblinObstacle"),
			Weapon<SabotageBoostObstacleAI>("MarshmallowObstacle"),
			Effect("ShieldVisual"),
			Effect("RingOfFireVisual"),
		};
		// Tuning is set on the shared prefabs, so every pooled copy of them gets these values.
		WeaponNamed("GooProjectile").GetComponent<SlowingObstacleAI>().slowingTime = 3;
		WeaponNamed("NukeProjectile").GetComponent<NukeObstacleAI>().aoeDamageRange = 6;
		WeaponNamed("FrostOrbProjectile").GetComponent<SlowingObstacleAI>().slowingTime = 2;
		WeaponNamed("MarshmallowObstacle").GetComponent<SabotageBoostObstacleAI>().disabledDuration = 6;
		powerups = Powerups();
		// Each character gets its own maxSpeed and acceleration: Tig has the highest top speed
		// with the lowest acceleration, and Shark the reverse.
		karts = new List<GameObject> { Kart(eCharacters.Monk, 30, 10), Kart(eCharacters.Tig, 31, 9), Kart(eCharacters.Shark, 29, 11) };
	}

	// What the tutorial drops on the track (Resources "ParkBoxes"): a row of boxes across the lanes every quarter lap.
	static void TutorialBoxes(Track track) {
		// The boxes become children of this prefab; their spline positions are offset from
		// Pickups' rows, 0.1 instead of 0.2 and so on.
		parkBoxes = EngineHost.NewPrefab("ParkBoxes");
		Spline[] lanes = Lanes(track);
		foreach (float t in new[] { 0.1f, 0.35f, 0.6f, 0.85f })
			for (int l = 0; l < 3; l++)
				Box<Collectable>("TutorialBox", parkBoxes, lanes[l].GetPositionOnSpline(t), Collectable.CollectableKind.PICKUP);
		EngineHost.RegisterAsset("ParkBoxes", parkBoxes);
	}

	// One kart: its driver (player or AI), the kart model, sounds, animations and particles; playerId is the character's index.
	static GameObject Kart(eCharacters who, float maxSpeed, float acceleration) {
		// The prefab is named after the character, and playerId is the enum's value, which Program
		// casts back to print the kart's name.
		GameObject kart = EngineHost.NewPrefab(who.ToString());
		kart.AddComponent<PhotonView>();
		PlayerLogic player = kart.AddComponent<PlayerLogic>();
		player.playerId = (int)who;
		player.nCoinsForUsingPickup = 5;
		player.nCoinsForHittingProjectileOrTrap = 10;
		player.nCoinsForPickup = 10;
		CharacterLogic character = kart.AddComponent<CharacterLogic>();
		character.laneSwapMaxTime = 0.4f;
		character.MaxSpeedAllowed = 50;
		character.blinkingTime = 0.1f;
		KartAI ai = kart.AddComponent<KartAI>();
		ai.stupidTime = 2;
		ai.dodgeChance = 3;
		MountCharacter mount = kart.AddComponent<MountCharacter>();
		mount.BaseStats.maxSpeed = maxSpeed;
		mount.BaseStats.acceleration = acceleration;
		SoundController sound = kart.AddComponent<SoundController>();
		foreach (Sounds s in Enum.GetValues(typeof(Sounds)))
			if (s != Sounds.None) sound.sounds.Add(new SoundController.SoundClip { key = s, value = Build.Clip(s.ToString()) });
		sound.crashSounds = new[] { Build.Clip("Crash") };
		AnimationController animation = kart.AddComponent<AnimationController>();
		ParticleController particles = kart.AddComponent<ParticleController>();
		Trigger(kart, new Vector3(1.6f, 1.5f, 2.5f));

		GameObject driver = Mesh("Character", kart);
		driver.transform.localPosition = new Vector3(0, 1, 0);
		animation.characterAnimator = driver.AddComponent<Animator>();
		mount.mesh = Mesh("Kart", kart);
		animation.kartAnimator = mount.mesh.AddComponent<Animator>();
		// The three particle hooks are inactive children found by key.
		foreach (string key in new[] { "onCollectingParticle", "onNitroUse", "onHourGlassHit" })
			particles.particle.Add(new ParticleCall { key = key, value = Build.Go(key, kart, false) });
		return kart;
	}

	// One of each weapon, titled and typed as the game data has them.
	static GameObject Powerups() {
		GameObject container = EngineHost.NewPrefab("Powerups");
		// Titles absent here (Mystery, Jinx, BombAll) keep whatever duration their component
		// starts with.
		Dictionary<string, float> durations = new Dictionary<string, float> {
			{ "Missile", 5 }, { "TwinMissiles", 5 }, { "TailMissile", 10 }, { "DizzyShot", 4 }, { "GooShot", 5 }, { "WarpShot", 5 },
			{ "Mine", 20 }, { "SlidingMine", 15 }, { "BlockMine", 15 }, { "MonkeyMine", 15 }, { "GoblinMine", 15 }, { "Marshmallow", 15 },
			{ "Nitro", 3 }, { "SuperNitro", 5 }, { "Shield", 5 }, { "RingOfFire", 5 }, { "Hourglass", 4 }, { "AtomicBomb", 5 }, { "FrostOrb", 5 },
		};
		Dictionary<string, PowerUp> byTitle = new Dictionary<string, PowerUp>();
		foreach (GameData.WeaponInfo w in GameData.Weapons) {
			// AddComponent with the type from GameData; the cast requires every WeaponInfo.powerUp
			// to derive from PowerUp.
			PowerUp p = (PowerUp)Build.Go(w.title, container).AddComponent(w.powerUp);
			p.Title = w.title;
			p.Description = w.title + "Description";
			p.typeOfPowerup = w.type;
			p.UIgraphic = Build.Sprite();
			float d;
			if (durations.TryGetValue(w.title, out d)) p.duration = d;
			// Keyed by title for the wiring below; a repeated title would keep only the last
			// component.
			byTitle[w.title] = p;
		}
		Projectile(byTitle, "Missile", "MissileProjectile");
		// TwinMissiles fires the same MissileProjectile prefab as Missile, and also holds a
		// reference to the Missile powerup itself.
		Projectile(byTitle, "TwinMissiles", "MissileProjectile");
		Projectile(byTitle, "DizzyShot", "DizzyProjectile");
		Projectile(byTitle, "GooShot", "GooProjectile");
		Projectile(byTitle, "WarpShot", "WarpProjectile");
		Projectile(byTitle, "AtomicBomb", "NukeProjectile");
		((PowerUpTwinMissiles)byTitle["TwinMissiles"]).missile = (PowerUpMissile)byTitle["Missile"];
		((PowerUpFrostOrb)byTitle["FrostOrb"]).ProjectilePrefab = WeaponNamed("FrostOrbProjectile");
		((PowerUpTailMissile)byTitle["TailMissile"]).MinePrefab = WeaponNamed("TailMissileProjectile");
		((PowerupMine)byTitle["Mine"]).MinePrefab = WeaponNamed("MineObstacle");
		PowerupSMine sliding = (PowerupSMine)byTitle["SlidingMine"];
		sliding.MinePrefab = WeaponNamed("SlidingMineObstacle");
		sliding.MovSpeed = 5;
		PowerUpBlockMine block = (PowerUpBlockMine)byTitle["BlockMine"];
		block.MinePrefab = WeaponNamed("BlockMineObstacle");
		block.height = 2;
		block.moveSpeed = 1;
		PowerUpMonkeyMine monkey = (PowerUpMonkeyMine)byTitle["MonkeyMine"];
		monkey.MinePrefab = WeaponNamed("MonkeyMineObstacle");
		monkey.moveSpeed = 4;
		((PowerUpGoblinMine)byTitle["GoblinMine"]).MinePrefab = WeaponNamed("GoblinObstacle");
		((PowerUpMarshmallow)byTitle["Marshmallow"]).MinePrefab = WeaponNamed("MarshmallowObstacle");
		((PowerUpInvincible)byTitle["Shield"]).visual = WeaponNamed("ShieldVisual");
		((PowerUpRingOfFire)byTitle["RingOfFire"]).visual = WeaponNamed("RingOfFireVisual");
		PowerUpBombAll bombAll = (PowerUpBombAll)byTitle["BombAll"];
		// BombAll sets its own timetoblow of 3 on the prefab the bomb boxes also use, whose
		// TimeBomb.timeToBlow is 10.
		bombAll.bombPrefab = timeBomb;
		bombAll.timetoblow = 3;
		return container;
	}

	/// <summary>
	/// The cast requires the titled powerup to derive from PowerUpProjectile; a title missing from
	/// byTitle throws KeyNotFoundException.
	/// </summary>
	static void Projectile(Dictionary<string, PowerUp> byTitle, string title, string prefab) {
		((PowerUpProjectile)byTitle[title]).ProjectilePrefab = WeaponNamed(prefab);
	}

	/// <summary>
	/// List.Find returns null when no prefab has that name, and the callers above then fail on
	/// GetComponent or hand null on.
	/// </summary>
	static GameObject WeaponNamed(string name) { return weapons.Find(w => w.name == name); }

	// A weapon the object pool hands out: its script, a trigger box, a model and its "onUse" particle.
	static GameObject Weapon<T>(string name) where T : ObstacleAI {
		GameObject go = EngineHost.NewPrefab(name);
		Mesh("Mesh", go);
		Trigger(go, new Vector3(1, 1, 1.5f));
		ParticleController particles = go.AddComponent<ParticleController>();
		// The "onUse" particle starts inactive, ready for ParticleController to use.
		particles.particle.Add(new ParticleCall { key = "onUse", value = Build.Go("onUse", go, false) });
		go.AddComponent<T>();
		return go;
	}

	static GameObject TimeBombPrefab() {
		GameObject go = EngineHost.NewPrefab("TimeBomb");
		// The prefab itself is lifted 2 units, so a spawned bomb starts above its spawn point.
		go.transform.localPosition = new Vector3(0, 2, 0);
		go.AddComponent<PhotonView>();
		TimeBomb bomb = go.AddComponent<TimeBomb>();
		bomb.timeToBlow = 10;
		Mesh("BombMesh", go);
		Build.Go("BombCounter", go).AddComponent<TextMesh>();
		// Ticking starts active, while both explosions start hidden.
		bomb.tickingEffect = Build.Go("Ticking", go);
		bomb.explosionEffect = Build.Go("Explosion", go, false);
		bomb.prematureEffect = Build.Go("PrematureExplosion", go, false);
		return go;
	}

	/// <summary>
	/// A prefab holding only a model child, used both for particle effects and for the shield and
	/// ring-of-fire visuals.
	/// </summary>
	static GameObject Effect(string name) {
		GameObject go = EngineHost.NewPrefab(name);
		Mesh("Mesh", go);
		return go;
	}

	static GameObject PosImage(string name) {
		GameObject go = EngineHost.NewPrefab(name);
		// A 16 by 16 marker that GUILogic places on the position bar, one version for the player
		// and one for the others.
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(16, 16);
		go.AddComponent<Image>().sprite = Build.Sprite();
		return go;
	}

	static GameObject Mesh(string name, GameObject parent) {
		GameObject go = Build.Go(name, parent);
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static void Trigger(GameObject go, Vector3 size) {
		Collider c = go.AddComponent<Collider>();
		// A trigger collider, so karts pass through boxes and weapons instead of colliding with
		// them.
		c.isTrigger = true;
		c.size = size;
	}

	static void Modes(GameObject go, params GameMode[] modes) {
		// The list of modes for EnableOnGameMode; with params, each call names its modes inline.
		go.AddComponent<EnableOnGameMode>().gamemode = new List<GameMode>(modes);
	}

	// ---- camera, music

	static void MainCamera() {
		GameObject go = Build.Go("MainCamera");
		// Tagged so lookups of the main camera by tag find this one.
		go.tag = "MainCamera";
		go.transform.position = new Vector3(-60, 8, -60);
		go.AddComponent<Camera>().fieldOfView = 60;
		go.AddComponent<VortexEffect>();
		go.AddComponent<GrayscaleEffect>();
		SkateCamera cam = go.AddComponent<SkateCamera>();
		// Two separate GlowEffect components on the same object, one for warp and one for goo.
		cam.warpEffect = go.AddComponent<GlowEffect>();
		cam.gooeffect = go.AddComponent<GlowEffect>();
		cam.FOV = 60;
		cam.distance = 8;
		cam.maxDist = 4;
		cam.maxFOV = 80;
		cam.height = 3;
		cam.heightDamping = 2;
		cam.rotationSnapTime = 0.3f;
		cam.lookAtHeight = 1;
		cam.distanceSnapTime = 0.3f;
		cam.distanceMultiplier = 1;
		cam.endingDistance = 6;
		cam.startingDistance = 6;
		cam.shakeAmount = 0.01f;
		cam.tiltChange = 5;
		cam.forceRotation = true;
	}

	static void Music() {
		GameObject go = Build.Go("Music");
		MusicController music = go.AddComponent<MusicController>();
		// The source starts with a clip named after Park's music; the keys in audioList match the
		// two registered scene names.
		music.musicSource = Build.Audio(go, "ParkMusic");
		music.audioList = new List<StringAudioClipElement> {
			new StringAudioClipElement { key = "Park", value = Build.Clip("ParkMusic") },
			new StringAudioClipElement { key = "MPScene", value = Build.Clip("MPSceneMusic") },
		};
		music.win = Build.Clip("Win");
		music.loss = Build.Clip("Loss");
		music.intro = Build.Clip("Intro");
	}

	// ---- the interface: HUD, countdown, waiting panel, pause and end-of-race panels

	// The managers come first: StartGameManager's Start shows the HUD before the HUD's own scripts start.
	static GUILogic Interface(GameLogic game) {
		// All four managers share one GameObject.
		GameObject managers = Build.Go("GameManagers");
		StartGameManager start = managers.AddComponent<StartGameManager>();
		IntroGameManager intro = managers.AddComponent<IntroGameManager>();
		PausedGameManager paused = managers.AddComponent<PausedGameManager>();
		EndOfGameManager end = managers.AddComponent<EndOfGameManager>();

		GameObject canvas = Build.Canvas("GameUI");
		GUILogic gui = canvas.AddComponent<GUILogic>();
		// The HUD starts inactive at full screen size; StartGameManager shows it.
		GameObject hud = Build.Ui("InGameUI", canvas, false, Screen.width, Screen.height);
		Button pause = Build.Key(Build.Button("PauseButton", hud, "Pause", paused.PauseGame), "PauseButton");
		gui.HonkButton = Build.Key(Build.Button("HonkButton", hud, "Honk", null), "Honk");
		HoldButton honk = gui.HonkButton.gameObject.AddComponent<HoldButton>();
		honk.onDown.AddListener(game.PlayerHonk);
		honk.onUp.AddListener(game.PlayerStopHonk);
		// A tap calls Down, which fires PlayerHonk; the HoldButton's LateUpdate then fires
		// PlayerStopHonk. Program.Hold calls onDown directly, so held stays false and Hold fires
		// onUp itself.
		gui.HonkButton.onClick.AddListener(honk.Down);
		gui.NitroButton = Build.Key(Build.Button("NitroButton", hud, "Nitro", null), "Nitro");
		HoldButton nitro = gui.NitroButton.gameObject.AddComponent<HoldButton>();
		nitro.onDown.AddListener(game.PlayerGearUp);
		nitro.onUp.AddListener(game.PlayerResetGear);
		gui.NitroButton.onClick.AddListener(nitro.Down);
		gui.NitroButton.GetComponent<RectTransform>().sizeDelta = new Vector2(60, 200);
		for (int i = 0; i < 2; i++) {
			// The copy gives each lambda its own slot (0 and 1); capturing i would leave both
			// seeing its final value, 2.
			int slot = i;
			Button use = Build.Key(Build.Button("UseButton" + i, hud, "Use", () => game.PlayerUsePowerup(slot)), "Use");
			// Both use buttons start disabled and hidden until a powerup fills their slot.
			use.interactable = false;
			use.gameObject.SetActive(false);
			gui.UseButtons.Add(use);
		}
		gui.weaponName = Build.Text("WeaponNameText", hud, "");
		gui.CurrentLap = Build.Text("LapText", hud, "1/3");
		gui.SilverCoins = Build.Text("CoinsText", hud, "0");
		GameObject position = Build.Ui("PositionIndicator", hud);
		// Only the indicator carries the mode filter; the tutorial later reaches it as
		// positionText's parent.
		Modes(position, GameMode.ArcadeRace, GameMode.Elimination);
		gui.positionText = Build.Text("PositionText", position, "#1");
		gui.PlayersPosBG = Build.Image("PositionBar", position);
		gui.PlayersPosBG.GetComponent<RectTransform>().sizeDelta = new Vector2(400, 20);
		gui.PosImgPrefab = posImage;
		gui.PlayerPosImgPrefab = playerPosImage;
		gui.timeAttackTimerText = Build.Text("TimerText", hud, "0");
		Modes(gui.timeAttackTimerText.gameObject, GameMode.TimeAttack);
		gui.checkpointCollectorText = Build.Text("CheckpointText", hud, "c: 0");
		Modes(gui.checkpointCollectorText.gameObject, GameMode.TimeAttack);
		gui.Targetting = Build.Ui("TargetWarning", hud, false);
		Build.Key(Build.Text("TargetWarningText", gui.Targetting, "Locked on!"), "LockedOn");

		intro.introScreen = Build.Ui("IntroScreen", canvas, false);
		intro.textPos = Build.Text("CountdownText", intro.introScreen, "");
		intro.pauseButton = pause;
		Build.Image("JoyStick", intro.introScreen).gameObject.AddComponent<JoyStick>().numOfAnimationForMiddleStick = 1;

		// The only panel left active at start; the HUD, intro and pause panels begin hidden.
		start.waitingOpponents = Build.Ui("WaitingPanel", canvas);
		Build.Key(Build.Text("WaitingText", start.waitingOpponents, "Waiting for opponents..."), "WaitingForOpponents");

		paused.ingameUI = hud;
		paused.pausedUI = Build.Ui("PausePanel", canvas, false);
		paused.campaignMenuScene = "MapSelection";
		paused.soundControllers = new AudioSource[0];
		Build.Key(Build.Text("PausedText", paused.pausedUI, "Paused"), "Pause");
		Build.Key(Build.Button("ResumeButton", paused.pausedUI, "Resume", paused.ResumeGame), "Resume");
		Build.Key(Build.Button("RestartButton", paused.pausedUI, "Restart", end.Reset), "Restart");
		// The sound and music handlers ignore the new value, while the tilt toggle passes it on;
		// InputManager.instance is read at click time, not at build time.
		paused.allSounds = Build.Key(Build.Toggle("SoundToggle", paused.pausedUI, "Sound", true, on => paused.ToggleAllSounds()), "Sound");
		paused.musicSounds = Build.Key(Build.Toggle("MusicToggle", paused.pausedUI, "Music", true, on => paused.ToggleMusicSounds()), "Music");
		paused.accelerometerToggle = Build.Key(Build.Toggle("AccelerometerToggle", paused.pausedUI, "Tilt to steer", false, on => InputManager.instance.AccelerometerSource(on)), "TiltToSteer");
		Build.Key(Build.Button("ExitButton", paused.pausedUI, "Exit", paused.ExitGame), "Exit");

		end.ingameUI = hud;
		end.endOfGameUI = Build.Ui("EndOfGamePanel", canvas, false);
		end.position = Build.Text("ResultPositionText", end.endOfGameUI, "");
		end.reward = Build.Text("RewardText", end.endOfGameUI, "");
		end.rewardTotal = Build.Text("RewardTotalText", end.endOfGameUI, "");
		end.nextButton = Build.Key(Build.Button("NextButton", end.endOfGameUI, "Next", end.NextLevel), "Next");
		end.replayButton = Build.Key(Build.Button("ReplayButton", end.endOfGameUI, "Restart", end.Reset), "Restart");
		end.storeButton = Build.Key(Build.Button("StoreButton", end.endOfGameUI, "Garage", end.Store), "Garage");
		Build.Key(Build.Button("ShareButton", end.endOfGameUI, "Share", end.FacebookPost), "Share");
		end.postTournamentScene = "MapSelection";
		end.storeScene = "MainMenu";
		end.rewardCoins = 50;
		// Time Attack places: race time for one clean lap is about 17 s
		end.pos1 = 18;
		// These are the time limits in seconds for second and third place, where pos1 is first.
		end.pos2 = 21;
		end.pos3 = 25;
		return gui;
	}

	// ---- the in-game tutorial (Park only): its screen, texts and arrows; it removes itself once that tutorial is done

	static void Tutorial(GUILogic gui) {
		GameObject go = Build.Go("ParkTutorial");
		ParkTutorialController tutorial = go.AddComponent<ParkTutorialController>();
		GameObject screen = Build.Canvas("TutorialScreen", go);
		// The tutorial canvas is a child of ParkTutorial and starts hidden.
		screen.SetActive(false);
		tutorial.tutorialScreen = screen.GetComponent<Canvas>();
		tutorial.textzone = Build.Text("TutorialText", screen, "");
		tutorial.weaponText = Build.Text("TutorialWeaponText", screen, "");
		tutorial.timeBombPrefab = timeBomb;
		tutorial.hornArrow = Arrow("HornArrow", screen);
		tutorial.nitroArrow = Arrow("NitroArrow", screen);
		tutorial.weaponArrow = Arrow("WeaponArrow", screen);
		tutorial.lapsArrow = Arrow("LapsArrow", screen);
		tutorial.placeArrow = Arrow("PlaceArrow", screen);
		tutorial.coinsArrow = Arrow("CoinsArrow", screen);
		// These indicators come from the HUD Interface built, so Tutorial must run after it.
		tutorial.raceLapIndicator = gui.CurrentLap.gameObject;
		tutorial.racePositionIndicator = gui.positionText.transform.parent.gameObject;
		tutorial.raceSilverIndicator = gui.SilverCoins.gameObject;
	}

	static GameObject Arrow(string name, GameObject parent) {
		// Arrows start hidden; each has its own TutorialArrowController.
		GameObject go = Build.Image(name, parent).gameObject;
		go.AddComponent<TutorialArrowController>();
		go.SetActive(false);
		return go;
	}
}

// Stands in for the EventTrigger of the honk and nitro buttons (pointer down, pointer up): a tap holds it until the end of the next frame, Program.Hold longer.
public class HoldButton : MonoBehaviour {
	/// <summary>
	/// Created at field initialisation, so listeners can be added right after AddComponent, as
	/// Interface does.
	/// </summary>
	public UnityEvent onDown = new UnityEvent();
	public UnityEvent onUp = new UnityEvent();
	/// <summary>
	/// Set by Down and cleared in LateUpdate, so onUp fires once for each Down.
	/// </summary>
	bool held;

	public void Down() {
		held = true;
		onDown.Invoke();
	}

	void LateUpdate() {
		if (!held) return;
		// Cleared before onUp runs, so a listener that calls Down again starts a new hold instead
		// of being wiped out.
		held = false;
		onUp.Invoke();
	}
}

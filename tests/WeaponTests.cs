using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The rockets and specials: equipped in the garage, put on the use button by the keys 1-5, fired with the button in a race.
public class WeaponTests : GameTest {
	SkateCamera Cam { get { return Singleton<SkateCamera>.instance; } }

	// A new player with coins, who buys and equips a weapon, then races Cup 1 race 1 with the chances seeded.
	void RaceWith(string weapon) {
		NewPlayer(weapon);
		Race();
	}

	void NewPlayer(string weapon) {
		NewPlayer();
		Info.SilverCoins = 5000;
		if (weapon != null) {
			Program.Click("WeaponsTab");
			var rows = EngineHost.SceneObjects.Where(g => g.name == "BuyWeaponButton" && g.activeInHierarchy).ToList();
			// Buy buttons count from 1 over the rows shown, so the index found is shifted by one.
			Program.Click("BuyWeaponButton " + (rows.FindIndex(g => g.transform.parent.GetComponent<WeaponUI>().powerup.Title == weapon) + 1));
			Program.Click("ConfirmBuyButton");
			Program.Click("EquipYesButton");
		}
	}

	void Race(string race = "Cup1Race1Button") {
		Program.Click("PlayButton");
		Program.Click("Cup1Button");
		// Seeded just before the race starts, so the race plays out the same each run.
		UnityEngine.Random.InitState(8);
		Program.Click(race);
		// The race needs some frames to start; up to 100 are given.
		for (int i = 0; i < 100 && (GameLogic.Instance == null || Me == null); i++) Program.Frames(1);
	}

	// Drives on until a kart, not swapping lanes, runs min to max ahead (dir 1) or behind (dir -1) on the player's lane, with the use button ready.
	PlayerLogic Close(int dir, float min = 3, float max = 16) {
		// Giving up after 600 frames makes a failing test throw rather than hang.
		for (int i = 0; i < 600; i++) {
			PlayerLogic p = Nearest(dir);
			CharacterLogic me = Me.characterLogic;
			// With no kart on the lane the gap is 0, below min, so the search goes on.
			float gap = p == null ? 0 : Math.Abs(p.characterLogic.MySplinePos - me.MySplinePos);
			// Both karts unhurt and not swapping lanes, so a shot cannot miss because either one
			// moves lane or is already stopped.
			if (gap > min && gap < max && me.CanSwitchLanes() && !me.slowMode && !Hit(Me) && !Hit(p) && p.characterLogic.CanSwitchLanes()) return p;
			Program.Frames(1);
		}
		throw new Exception("no kart came close");
	}

	UnityEngine.UI.Button UseButton { get { return GameObject.Find("UseButton0").GetComponent<UnityEngine.UI.Button>(); } }

	void Fire() {
		Assert.True(UseButton.interactable);
		Program.Click("UseButton0");
	}

	// The nearest kart on the player's lane ahead (dir 1) or behind (dir -1).
	PlayerLogic Nearest(int dir) {
		CharacterLogic me = Me.characterLogic;
		// The sign of the gap times dir keeps only karts on the asked side.
		return GameLogic.Instance.racers.Where(r => r != Me && r.characterLogic.MySpline == me.MySpline && (r.characterLogic.MySplinePos - me.MySplinePos) * dir > 0)
			.OrderBy(r => Math.Abs(r.characterLogic.MySplinePos - me.MySplinePos)).FirstOrDefault();
	}

	static bool Hit(PlayerLogic p) { return p.characterLogic.hitMode; }

	/// <summary>
	/// Only objects named as projectiles, so laid mines and other obstacles are left out.
	/// </summary>
	T[] Flying<T>() where T : ObstacleAI { return UnityEngine.Object.FindObjectsOfType<T>().Where(o => o.name.EndsWith("Projectile")).ToArray(); }

	[Fact]
	public void MissileHitsTheFirstKartAheadOnTheLane() {
		RaceWith(null);
		Program.Run("key 1");
		Assert.Contains("WeaponNameText: Rocket", ScreenText);
		PlayerLogic target = Close(1);
		Fire();
		Assert.False(UseButton.interactable);
		Program.Frames(10);
		Assert.True(Hit(target));
		Assert.False(Hit(Me));
	}

	[Fact]
	public void TwinMissilesFireOneAndLeaveAMissileInTheFirstSlot() {
		RaceWith("TwinMissiles");
		Program.Run("key 1");
		PlayerLogic target = Close(1);
		Fire();
		PowerUp left = Me.PowerUpEquipped[0];
		Assert.Equal("Missile", left.Title);
		// The missile left is one of the kart's own weapons, not a new object.
		Assert.Contains(left, Me.GetComponentsInChildren<PowerUp>());
		Program.Frames(10);
		Assert.True(Hit(target));
		Fire();
		Assert.Null(Me.PowerUpEquipped[0]);
		// The second shot leaves the slot empty; both missiles of the pair are in the air.
		Assert.Equal(2, Flying<ExplodableObstacleAI>().Count(m => m.MyCreator == Me));
	}

	[Fact]
	public void AtomicBombHitsEveryKartWithinItsRange() {
		RaceWith("AtomicBomb");
		Program.Run("key 5");
		PlayerLogic target = Close(1);
		Fire();
		Program.Frames(5);
		NukeObstacleAI nuke = Flying<NukeObstacleAI>().Single(n => n.MyCreator == Me);
		Assert.True(Hit(target));
		foreach (PlayerLogic p in GameLogic.Instance.racers) {
			float d = Vector3.Distance(p.transform.position, nuke.transform.position);
			if (d < nuke.aoeDamageRange) Assert.True(Hit(p));
			// Karts between one and two ranges are not checked, since karts move during the 5
			// frames.
			if (d > 2 * nuke.aoeDamageRange) Assert.False(Hit(p));
		}
		// More than one kart hit, so the blast reached beyond the target.
		Assert.True(GameLogic.Instance.racers.Count(Hit) > 1);
	}

	[Fact]
	public void DizzyShotMakesTheKartItHitsStupid() {
		RaceWith("DizzyShot");
		Program.Run("key 1");
		PlayerLogic target = Close(1);
		Fire();
		Program.Frames(30);
		Assert.True(target.kartAI.InStupidMode());
		Assert.False(Hit(target));
	}

	[Fact]
	public void GooShotSlowsTheKartItHits() {
		RaceWith("GooShot");
		Program.Run("key 1");
		PlayerLogic target = Close(1);
		Fire();
		Program.Frames(10);
		Assert.True(target.characterLogic.slowMode);
		Assert.False(Me.characterLogic.slowMode);
		// The goo camera shows only when the player is hit.
		Assert.False(Cam.gooeffect.enabled);
	}

	// An AI kart behind the player fires a dizzy shot and a goo shot at it: the player's camera shows each for a while.
	[Fact]
	public void ShotsThatHitThePlayerShowOnItsCamera() {
		RaceWith(null);
		PlayerLogic ai = Close(-1, 8, 20);
		ai.EquipPower(0, ai.GetComponentInChildren<PowerUpDrunk>());
		ai.UsePowerup(0);
		ai.EquipPower(0, ai.GetComponentInChildren<PowerUpGoo>());
		ai.UsePowerup(0);
		Program.Frames(30);
		Assert.True(Me.characterLogic.slowMode);
		Assert.True(Cam.gooeffect.enabled);
		Assert.True(Cam.GetComponent<VortexEffect>().enabled);
		// 150 frames later both camera effects have ended.
		Program.Frames(150);
		Assert.False(Cam.gooeffect.enabled);
		Assert.False(Cam.GetComponent<VortexEffect>().enabled);
	}

	[Fact]
	public void WarpShotSwapsTheUserAndTheKartItHits() {
		RaceWith("WarpShot");
		Program.Run("key 1");
		PlayerLogic target = Close(1, 3, 21);
		float mine = Me.characterLogic.MySplinePos, theirs = target.characterLogic.MySplinePos;
		Fire();
		Program.Frames(6);
		Assert.True(Cam.warpEffect.enabled);
		// The karts keep moving after the swap, so each lands up to 6 past the other's old spot.
		Assert.InRange(Me.characterLogic.MySplinePos, theirs, theirs + 6);
		Assert.InRange(target.characterLogic.MySplinePos, mine, mine + 6);
		Assert.False(Hit(Me) || Hit(target));
	}

	[Fact]
	public void FrostOrbSendsOneOrbDownEachLaneSparingItsUser() {
		RaceWith("FrostOrb");
		Program.Run("key 5");
		PlayerLogic target = Close(1);
		Fire();
		SlowingObstacleAI[] orbs = Flying<SlowingObstacleAI>().Where(o => o.MyCreator == Me).ToArray();
		Track track = GameLogic.Instance.startupTrack;
		// Ordered by name so the three lanes are compared as sets.
		Assert.Equal(new[] { track.mainTrackLeft, track.mainTrackCenter, track.mainTrackRight }.OrderBy(s => s.name), orbs.Select(o => o.spline).OrderBy(s => s.name));
		Assert.All(orbs, o => Assert.False(o.canHitCreator));
		Program.Frames(10);
		Assert.True(target.characterLogic.slowMode);
		Assert.False(Me.characterLogic.slowMode);
		Program.Frames(60);
		// Each orb can hit its user only later, unless it is already gone.
		Assert.All(orbs, o => Assert.True(o.canHitCreator || !o.gameObject.activeSelf));
	}

	// An AI kart behind fires a missile that stops the player, then runs into the tail missile the player lays.
	[Fact]
	public void TailMissileHitsTheKartThatRunsIntoIt() {
		RaceWith("TailMissile");
		Program.Run("key 1");
		PlayerLogic ai = Close(-1, 8, 20);
		ai.EquipPower(0, ai.GetComponentInChildren<PowerUpMissile>());
		ai.UsePowerup(0);
		Program.Frames(10);
		// The player is stopped, so the AI kart behind catches up onto the tail missile.
		Assert.True(Hit(Me));
		Fire();
		ExplodableObstacleAI tail = Flying<ExplodableObstacleAI>().Single(t => t.MyCreator == Me);
		// The tail missile is laid 0 to 4 behind the player.
		Assert.InRange(Me.characterLogic.MySplinePos - tail.position, 0, 4);
		Program.Frames(30);
		Assert.True(Hit(ai));
	}

	// Right after the player lays one, a kart behind warps it back behind its tail missile: it drives through it unhurt.
	[Fact]
	public void TailMissileSparesItsUserForTwoSeconds() {
		RaceWith("TailMissile");
		Program.Run("key 1");
		PlayerLogic ai = Close(-1, 8, 20);
		Fire();
		ExplodableObstacleAI tail = Flying<ExplodableObstacleAI>().Single(t => t.MyCreator == Me);
		ai.EquipPower(0, ai.GetComponentInChildren<PowerUpWarp>());
		ai.UsePowerup(0);
		Program.Frames(10);
		Assert.True(Me.characterLogic.MySplinePos < tail.position);
		Program.Frames(30);
		// The player ends up behind its tail missile, then drives 3 past it unhurt.
		Assert.True(Me.characterLogic.MySplinePos > tail.position + 3);
		Assert.False(Hit(Me));
	}

	// Cup 1 race 3 has bot upgrade level 1 (ranks[1]: 20 %): each AI kart has one weapon of each type, its Boost and Special lengthened.
	[Fact]
	public void AiKartsCarryOneWeaponOfEachTypeUpgradedByTheRacesBotLevel() {
		NewPlayer(null);
		// The first two nodes done unlock race 3, which is node 2 counting from 0.
		for (int n = 0; n < 2; n++) Info.campainMap.areas[0].nodes[n].isDone = true;
		Info.SaveMyValues();
		Race("Cup1Race3Button");
		Assert.Equal(2, Info.campainNodeId);
		// The player's weapons are not upgraded by the bot level, so they give the base durations.
		PowerUp[] unchanged = Me.GetComponentsInChildren<PowerUp>();
		PlayerLogic[] ais = GameLogic.Instance.racers.Where(r => r != Me).ToArray();
		Assert.Equal(5, ais.Length);
		foreach (PlayerLogic ai in ais) {
			Assert.Equal(new[] { PowerUpType.Rocket, PowerUpType.TacticalMine, PowerUpType.LuckyCharm, PowerUpType.Boost, PowerUpType.Special }, ai.PowerUpList.Select(p => p.TypeOfPowerup));
			foreach (PowerUp p in ai.PowerUpList) {
				// 1.2 is the 20 % of bot level 1.
				float longer = p.TypeOfPowerup == PowerUpType.Boost || p.TypeOfPowerup == PowerUpType.Special ? 1.2f : 1;
				Assert.Equal(unchanged.Single(u => u.Title == p.Title).Duration * longer, p.Duration, 3);
				Assert.Contains(p, ai.GetComponentsInChildren<PowerUp>());
			}
		}
		// More than 5 titles among all AI weapons, so the karts don't all carry the same ones.
		Assert.True(ais.SelectMany(a => a.PowerUpList).Select(p => p.Title).Distinct().Count() > 5);
	}

	// Mine upgrades bought to rank 3 (135: a 35 % chance): of twenty mines laid, some stay in the slot, its button still shown.
	[Fact]
	public void AnUpgradedTacticalMineMayStayInItsSlot() {
		NewPlayer(null);
		Program.Click("UpgradesTab");
		for (int i = 0; i < 3; i++) {
			Program.Click("UpgradeButton 7");
			Program.Click("ConfirmBuyButton");
		}
		Race();
		int kept = 0;
		for (int i = 0; i < 20; i++) {
			Program.Run("key 2");
			Assert.Equal("Mine", Me.PowerUpEquipped[0].Title);
			// Waits until the button is ready again and the player is not slowed, or 300 frames.
			for (int f = 0; f < 300 && (!UseButton.interactable || Me.characterLogic.slowMode); f++) Program.Frames(1);
			Fire();
			if (Me.PowerUpEquipped[0] != null) kept++;
			Program.Frames(10);
			// The use button is shown exactly when a mine is still in the slot.
			Assert.Equal(Me.PowerUpEquipped[0] != null, GameObject.Find("UseButton0") != null);
		}
		// 20 × 0.35 = 7 expected; 2 to 15 leaves room for chance.
		Assert.InRange(kept, 2, 15);
	}

	[Fact]
	public void OtherKartsSwappingLanesLeaveThePlayersUseButtonReady() {
		RaceWith(null);
		Program.Run("key 1");
		int swapping = 0;
		for (int f = 0; f < 300; f++) {
			Program.Frames(1);
			swapping += GameLogic.Instance.racers.Count(r => r != Me && r.characterLogic.LaneSwapping);
			// Every frame the button is ready exactly when the player can switch lanes, whatever
			// the other karts do.
			Assert.Equal(Me.characterLogic.CanSwitchLanes(), UseButton.interactable);
		}
		// Some kart swapped lanes during the run, so the check above was tested against it.
		Assert.True(swapping > 0);
	}
}

/*
 * Race seeds Unity's random numbers and sets up a new player with an optional bought weapon and
 * upgrade, then enters Cup 1 race 1 and waits five seconds. Use puts one type of weapon on the
 * first use button, taps it and returns the spot three behind the kart where a mine lands. RunOnto
 * moves a kart onto the player's lane one unit before that spot and runs two frames. The tests
 * then read hitMode, slowMode, boostMode, bombs, camera effects or shown visuals.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Mines, boosts, shields and the weapons that touch every kart: each one put on the use button, tapped, and seen working in a race.
public class WeaponEffectTests : GameTest {
	CharacterLogic MyKart { get { return Me.characterLogic; } }
	/// <summary>
	/// Found afresh each time it is read: every PlayerLogic in the scene except the player.
	/// </summary>
	PlayerLogic[] Others { get { return Object.FindObjectsOfType<PlayerLogic>().Where(p => p != Me).ToArray(); } }
	Button UseButton(int i) { return GUILogic.Instance.UseButtons[i]; }

	// A new player (Monk) who bought and equipped the weapon in that row of the garage's weapons for sale (0: none)
	// and a rank on that upgrade row, five seconds into the first race.
	void Race(int row, int upgrade = 0) {
		// Seeded before anything else, so random outcomes in the race repeat from run to run.
		Random.InitState(1);
		NewPlayer();
		if (row > 0) {
			Info.SilverCoins = 1000;
			Program.Click("WeaponsTab");
			Program.Click("BuyWeaponButton " + row);
			Program.Click("ConfirmBuyButton");
			Program.Click("EquipYesButton");
		}
		if (upgrade > 0) {
			Program.Click("UpgradesTab");
			Program.Click("UpgradeButton " + upgrade);
			Program.Click("ConfirmBuyButton");
		}
		Program.Click("PlayButton");
		Program.Click("Cup1Button");
		Program.Click("Cup1Race1Button");
		Program.Run("wait 5");
	}

	// Key 1-5 puts the player's weapon of that type (rocket, mine, lucky charm, boost, special) on the first use button; a tap uses it.
	// Returns where a mine is laid: 3 behind the kart.
	float Use(int key) {
		Program.Run("key " + key);
		Assert.True(UseButton(0).interactable);
		// The spot is taken before the tap, from the kart's position at that moment.
		float spot = MyKart.MySplinePos - 3;
		Program.Click("UseButton0");
		return spot;
	}

	// Another kart not hit nor shielded.
	PlayerLogic Rival { get { return Others.First(p => !p.characterLogic.hitMode && !p.characterLogic.IsIntangible() && !p.characterLogic.IsInvincible() && !p.characterLogic.IsRingOfFire()); } }

	// Puts the kart a step before that spot of the player's lane: it runs onto what lies there.
	void RunOnto(PlayerLogic kart, float spot) {
		// The lane swap is cancelled after the spline is set, so the kart stays on the player's
		// lane; the two frames let it cover the one unit onto the spot.
		kart.characterLogic.MySpline = MyKart.MySpline;
		kart.characterLogic.CancelLaneSwapping();
		kart.characterLogic.MySplinePos = spot - 1;
		Program.Frames(2);
	}

	/// <summary>
	/// Throws if the player has laid no obstacle.
	/// </summary>
	ObstacleAI MyMine { get { return Object.FindObjectsOfType<ObstacleAI>().First(o => o.MyCreator == Me); } }
	/// <summary>
	/// False when no child of that name exists or when it is inactive.
	/// </summary>
	bool Wears(string visual) { Transform t = Me.transform.FindChild(visual); return t != null && t.gameObject.activeInHierarchy; }

	[Fact]
	public void MineHitsTheKartThatRunsIntoIt() {
		Race(0);
		PlayerLogic rival = Rival;
		RunOnto(rival, Use(2));
		Assert.True(rival.characterLogic.hitMode);
		Assert.False(MyKart.hitMode);
	}

	[Fact]
	public void MineSparesItsUserForTwoSecondsOnly() {
		Race(0);
		float spot = Use(2);
		// 15 frames after laying, the mine still spares its user; after 60 more it hits.
		Program.Frames(15);
		RunOnto(Me, spot);
		Assert.False(MyKart.hitMode);
		Program.Frames(60);
		RunOnto(Me, spot);
		Assert.True(MyKart.hitMode);
	}

	[Fact]
	public void SlidingMineLaidOnItsUserSparesItAndHitsTheKartBehind() {
		Race(6);
		// Puts the player on lane 0, which the next line requires to be mainTrackLeft.
		Game.PositionPlayerInTrack(Me, 0, MyKart.MySplinePos);
		Assert.Equal(MyKart.MyTrack.mainTrackLeft, MyKart.MySpline);
		PlayerLogic rival = Rival;
		// Adding 3 back gives the player's own position when the mine was laid, so the rival lands
		// one unit behind the player.
		RunOnto(rival, Use(2) + 3);
		Assert.False(MyKart.hitMode);
		Assert.True(rival.characterLogic.hitMode);
	}

	[Fact]
	public void SlidingMineSweepsBetweenTheOuterLanesFasterWithItsRank() {
		Race(6, 8);
		foreach (PlayerLogic p in Others) p.kartAI.enabled = false;
		Use(2);
		ObstacleAI mine = MyMine;
		Assert.True(mine.objectSpeed > 5);
		// The sweep runs between two end points 7 apart, the outer lanes.
		Assert.Equal(7, Vector3.Distance(mine.v1, mine.v2), 0);
		Vector3 from = mine.transform.position;
		Program.Frames(3);
		// Over three frames the mine covers speed times three steps, within two decimals.
		Assert.Equal(mine.objectSpeed * 3 * Program.Step, Vector3.Distance(from, mine.transform.position), 2);
		Use(2);
		// A second mine laid at the same rank moves at the same speed.
		Assert.Equal(2, Object.FindObjectsOfType<ObstacleAI>().Count(o => o.MyCreator == Me && o.objectSpeed == mine.objectSpeed));
	}

	[Fact]
	public void BlockMineHitsTheKartThatRunsIntoIt() {
		Race(7);
		PlayerLogic rival = Rival;
		RunOnto(rival, Use(2));
		Assert.True(rival.characterLogic.hitMode);
	}

	[Fact]
	public void MonkeyMineHitsTheKartThatRunsIntoIt() {
		Race(8);
		PlayerLogic rival = Rival;
		RunOnto(rival, Use(2));
		Assert.True(rival.characterLogic.hitMode);
	}

	[Fact]
	public void GoblinMineTakesTheWeaponOfTheKartThatRunsIntoIt() {
		Race(9);
		float spot = Use(2);
		// 65 frames let the user's spare time pass; key 1 puts a rocket in the slot for the mine
		// to take.
		Program.Frames(65);
		Program.Run("key 1");
		RunOnto(Me, spot);
		Assert.Null(Me.PowerUpEquipped[0]);
		Assert.False(UseButton(0).interactable);
		// The mine empties the slot without putting the kart into hitMode.
		Assert.False(MyKart.hitMode);
	}

	[Fact]
	public void MarshmallowStopsTheNitroOfTheKartThatRunsIntoItForAWhile() {
		Race(10);
		float spot = Use(2);
		Program.Frames(65);
		RunOnto(Me, spot);
		Program.Click("NitroButton");
		// Gear 0 after the nitro tap shows that the nitro did not start.
		Assert.Equal(0, MyKart.MyGear);
		Use(4);
		Assert.False(MyKart.boostMode);
		Program.Run("wait 6");
		// Six seconds later the kart may boost again.
		Assert.True(MyKart.canBoost);
	}

	[Fact]
	public void NitroSpeedsTheUserUpForItsDuration() {
		Race(0);
		Use(4);
		Program.Run("wait 1");
		// Nitro still runs one second in and is over 3.5 seconds in; the super nitro below runs
		// past 4 seconds and is over by 5.5.
		Assert.True(MyKart.MySpeed > 30);
		Program.Run("wait 2.5");
		Assert.False(MyKart.boostMode);
	}

	[Fact]
	public void SuperNitroSpeedsTheUserUpForItsDuration() {
		Race(12);
		Use(4);
		Program.Run("wait 4");
		Assert.True(MyKart.MySpeed > 30);
		Program.Run("wait 1.5");
		Assert.False(MyKart.boostMode);
	}

	[Fact]
	public void ShieldKeepsItsUserFromHarmForItsDuration() {
		Race(13);
		float spot = Use(2);
		Program.Frames(65);
		// Row 13 is a boost-type weapon, so key 4 puts the shield on the button.
		Use(4);
		Assert.True(Wears("ShieldVisual"));
		RunOnto(Me, spot);
		Assert.False(MyKart.hitMode);
		Program.Run("wait 5");
		Assert.False(MyKart.IsInvincible());
		Assert.False(Wears("ShieldVisual"));
	}

	[Fact]
	public void RingOfFireBurnsWhatItsUserRunsInto() {
		Race(14);
		float spot = Use(2);
		ObstacleAI mine = MyMine;
		Program.Frames(65);
		Use(4);
		Assert.True(Wears("RingOfFireVisual"));
		RunOnto(Me, spot);
		Assert.False(MyKart.hitMode);
		// The mine's renderer is off: the ring burned it instead of hitting its user.
		Assert.False(mine.GetComponentInChildren<MeshRenderer>().enabled);
		Program.Run("wait 5");
		Assert.False(Wears("RingOfFireVisual"));
	}

	[Fact]
	public void JinxHitsEveryOtherKart() {
		Race(11);
		Use(3);
		Assert.All(Others, p => Assert.True(p.characterLogic.hitMode));
		Assert.False(MyKart.hitMode);
	}

	[Fact]
	public void HourglassSlowsEveryOtherKart() {
		Race(0);
		Use(5);
		Assert.All(Others, p => Assert.True(p.characterLogic.slowMode));
		Assert.False(MyKart.slowMode);
		// The user's own camera shows no grayscale; the next test shows it does when another kart
		// uses the hourglass.
		Assert.False(Singleton<SkateCamera>.instance.GetComponent<GrayscaleEffect>().enabled);
	}

	[Fact]
	public void HourglassOfAnotherKartSlowsThePlayerWhoSeesItAndCannotShoot() {
		Race(0);
		PlayerLogic other = Others[0];
		// The hourglass is used directly on another kart's PowerUpSlowAll, without that kart's AI.
		other.GetComponentInChildren<PowerUpSlowAll>().Use(other);
		Assert.True(MyKart.slowMode);
		Assert.True(Singleton<SkateCamera>.instance.GetComponent<GrayscaleEffect>().enabled);
		Program.Run("key 1");
		Program.Click("UseButton0");
		// While slowed, the tap does not spend the rocket, so the button stays ready.
		Assert.True(UseButton(0).interactable);
	}

	[Fact]
	public void BombPartyGivesEveryOtherKartATimeBomb() {
		Race(17);
		Use(5);
		Assert.All(Others, p => Assert.NotNull(p.bombOnMe));
		Assert.Null(Me.bombOnMe);
	}

	[Fact]
	public void MysteryBoxPutsTwoOtherWeaponsOnTheUseButtons() {
		Race(0);
		Use(3);
		PowerUp[] got = Me.PowerUpEquipped;
		// The second use button must be shown as well as ready.
		Assert.True(UseButton(0).interactable && UseButton(1).interactable && UseButton(1).gameObject.activeSelf);
		// The two weapons differ, and neither is another mystery box.
		Assert.True(got[0] != got[1] && !(got[0] is PowerUpMystery) && !(got[1] is PowerUpMystery));
	}
}

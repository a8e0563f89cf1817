/*
 * Checks a campaign race on the Park track: the countdown and lanes, input by swipe, button and
 * tilt, pickups and weapons, hits and protection, and the reward screen. Tests start with Race,
 * which either steps past the countdown or stops two frames in. Calm freezes the AI karts so that
 * Place can set up exact gaps. Finish jumps to the finish line and steps frames until the end
 * panel shows. The reward and save checks then depend on the coin totals built up in that race.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// A campaign race on Park: start, controls, pickups, hits and the end of the race.
public class RaceTests : GameTest {
	CharacterLogic Kart { get { return Me.characterLogic; } }
	Spline[] Lanes { get { Track t = Game.startupTrack; return new[] { t.mainTrackLeft, t.mainTrackCenter, t.mainTrackRight }; } }
	/// <summary>
	/// The first racer in Game.racers that is not the player.
	/// </summary>
	PlayerLogic Ai { get { return Game.racers.First(r => r != Me); } }

	// A race of the first cup; go: on past the countdown.
	void Race(int node = 0, bool go = true) {
		StartNode(node);
		// With go false, only two frames run, so the test sees the race before the countdown ends.
		Program.Frames(go ? 112 : 2);
	}

	// The AI karts stand still.
	void Calm() {
		// The chained assignment turns off both the steering AI and the kart logic, so AI karts
		// neither steer nor move.
		foreach (PlayerLogic r in Game.racers.Where(r => r != Me)) r.kartAI.enabled = r.characterLogic.enabled = false;
	}

	void Place(PlayerLogic p, int lane, float pos) { Game.PositionPlayerInTrack(p, lane, pos); }

	void Wait(float seconds) { Program.Run("wait " + seconds); }

	// A swipe, and the two frames GameLogic waits before it acts on it.
	void Swipe(Vector3 direction) {
		Program.Swipe(direction);
		Program.Frames(2);
	}

	bool Shown(string name) { return GameObject.Find(name) != null; }

	string Text(string name) { GameObject go = GameObject.Find(name); return go == null ? null : go.GetComponent<Text>().text; }

	// The player a little before the finish line on its last lap.
	void Finish() {
		Me.CurrentLap = Game.nLaps;
		// Sets the last lap and places the kart 30 before the end, then steps at most 200 frames
		// until the end panel appears.
		Kart.MySplinePos = Kart.MySpline.Length - 30;
		for (int i = 0; i < 200 && !Shown("EndOfGamePanel"); i++) Program.Frames(1);
	}

	/// <summary>
	/// The player's own missile power-up is used with from as its user, so the shot comes from that
	/// racer.
	/// </summary>
	void Fire(PlayerLogic from) { Me.PowerUpList.Find(p => p is PowerUpMissile).Use(from); }

	[Fact]
	public void MapNodeStartsARaceThatCountsDownDrivesOnThreeLanesAndEndsAfterTheLastLap() {
		Program.Start();
		foreach (string b in new[] { "Title", "ContinueButton", "PickMonkButton" }) Program.Click(b);
		Program.Frames(70);
		foreach (string b in new[] { "SkipTutorialButton", "PlayButton", "Cup1Button", "Cup1Race1Button" }) Program.Click(b);
		Program.Frames(2);
		Assert.Equal("Park", Application.loadedLevelName);
		// Every AI starts more than 4 ahead of the player on its spline.
		Assert.True(Game.racers.All(r => r == Me || r.characterLogic.MySplinePos > Kart.MySplinePos + 4));
		List<string> counts = new List<string>();
		bool pauseDuringCount = false;
		for (int i = 0; i < 125; i++) {
			string t = Text("CountdownText");
			// Records each new non-empty countdown text once, giving the sequence the countdown
			// showed over 125 frames.
			if (!string.IsNullOrEmpty(t) && (counts.Count == 0 || counts.Last() != t)) counts.Add(t);
			// Fails if the pause button shows before GO! has appeared.
			pauseDuringCount |= Shown("PauseButton") && !counts.Contains("GO!");
			Program.Frames(1);
		}
		Assert.Equal(new[] { "3", "2", "1", "GO!" }, counts);
		Assert.False(pauseDuringCount);
		Assert.True(Shown("PauseButton"));

		Assert.Equal(Game.nRacers + 1, Game.racers.Count);
		Assert.Equal(3, Game.racers.Select(r => r.characterLogic.MySpline).Distinct().Count());
		Assert.All(Game.racers, r => Assert.True(r.characterLogic.MySplinePos > 20));
		Assert.Equal(Game.racers.Count, GameObject.Find("PositionBar").transform.childCount);
		Assert.Equal(200, GameObject.Find("NitroButton").GetComponent<RectTransform>().sizeDelta.y);
		Assert.Equal("1/3", Text("LapText"));
		Assert.Equal("0", Text("CoinsText"));

		Calm();
		// Racer i goes to lane i % 3 at 300 − 30i (300, 270, 240, …), so the standings must follow
		// the order of Game.racers.
		for (int i = 0; i < Game.racers.Count; i++) Place(Game.racers[i], i % 3, 300 - 30 * i);
		Wait(0.6f);
		Assert.Equal(Game.racers, Game.playersInPosition);
		Assert.Equal("#" + (Game.racers.IndexOf(Me) + 1), Text("PositionText"));

		Me.CurrentLap = Game.nLaps - 1;
		// With the player on the lap before the last, five units from the end, crossing shows 3/3
		// without ending the race.
		Kart.MySplinePos = Kart.MySpline.Length - 5;
		Wait(0.5f);
		Assert.Equal("3/3", Text("LapText"));
		Assert.False(Shown("EndOfGamePanel"));
		Finish();
		Assert.True(Shown("NextButton"));
		Assert.False(Shown("InGameUI"));
	}

	[Fact]
	public void SwipesChangeLaneAndBrakeWhileHoldingNitroOrHonkBoostsOrHonks() {
		Race();
		Calm();
		Place(Me, 1, 100);
		HoldButton honk = GameObject.Find("HonkButton").GetComponent<HoldButton>();
		AudioClip horn = Me.soundController.sounds.Find(s => s.key == Sounds.Honk).value;
		honk.onDown.Invoke();
		Wait(1);
		// While held, the honk plays the horn clip on a looping AudioSource. Releasing it stops
		// the clip.
		Assert.Contains(Me.GetComponents<AudioSource>(), a => a.clip == horn && a.loop && a.isPlaying);
		honk.onUp.Invoke();
		Assert.DoesNotContain(Me.GetComponents<AudioSource>(), a => a.clip == horn && a.isPlaying);
		Swipe(Vector3.left);
		Assert.Equal(Sounds.SwapLane, Me.soundController.currentSecondarySound);
		Assert.True(Me.animationController.characterAnimator.GetBool("TurnLeft"));
		Wait(0.5f);
		Assert.Same(Lanes[0], Kart.MySpline);
		// A second left swipe while already in the left lane keeps the kart there. Likewise, the
		// third right swipe stays in lane 2.
		Swipe(Vector3.left);
		Wait(0.5f);
		Assert.Same(Lanes[0], Kart.MySpline);
		foreach (int lane in new[] { 1, 2, 2 }) {
			Swipe(Vector3.right);
			Wait(0.5f);
			Assert.Same(Lanes[lane], Kart.MySpline);
		}

		HoldButton nitro = GameObject.Find("NitroButton").GetComponent<HoldButton>();
		nitro.onDown.Invoke();
		Wait(1);
		Assert.Equal(1, Kart.MyGear);
		Assert.True(Kart.MySpeed > 31);
		nitro.onUp.Invoke();
		Program.Frames(1);
		Assert.Equal(0, Kart.MyGear);
		Assert.InRange(GameObject.Find("NitroButton").GetComponent<RectTransform>().sizeDelta.y, 125, 140);
		Swipe(Vector3.down);
		Assert.Equal(-1, Kart.MyGear);
	}

	[Fact]
	public void NitroEmptiesRefillsAndBrakingIsUndoneByTheNitroButton() {
		Race();
		Calm();
		// Four seconds of nitro drain the bar below 0.2, and the gear falls back to 0. A second
		// hold of one second then cannot boost.
		Program.Hold("NitroButton", 4);
		Assert.Equal(0, Kart.MyGear);
		Assert.True(Kart.NitroTimeCoefficient() < 0.2f);
		Program.Hold("NitroButton", 1);
		Assert.Equal(0, Kart.MyGear);
		// 6.1 seconds without nitro refill the bar.
		Wait(6.1f);
		Assert.True(Kart.NitroTimeCoefficient() >= 1);
		Swipe(Vector3.down);
		// Pressing nitro while braking returns the gear to 0. The next swipe down brakes again.
		Program.Click("NitroButton");
		Assert.Equal(0, Kart.MyGear);
		Swipe(Vector3.down);
		Assert.Equal(-1, Kart.MyGear);
	}

	[Fact]
	public void TiltSteersOnlyWithTheOptionKeysEquipAndSwipeUpDropsTheBomb() {
		Race();
		Calm();
		Place(Me, 1, 100);
		// With the tilt option off, tilting changes no lane. After it is switched on from the
		// pause panel, tilt steers right and left. A tilt of 0 between readings lets the next one
		// count as a new tilt.
		Program.Run("tilt 0.5");
		Wait(0.5f);
		Assert.Same(Lanes[1], Kart.MySpline);
		Program.Run("tilt 0");
		foreach (string b in new[] { "PauseButton", "AccelerometerToggle", "ResumeButton" }) Program.Click(b);
		Program.Run("tilt 0.5");
		Wait(1);
		Assert.Same(Lanes[2], Kart.MySpline);
		Program.Run("tilt 0");
		Program.Run("tilt -0.5");
		Wait(1);
		Assert.Same(Lanes[1], Kart.MySpline);
		Program.Run("tilt 0");

		string[] names = new string[5];
		for (int k = 1; k <= 5; k++) {
			// Keys 1 to 5 select each weapon slot in turn. The names shown are collected in key
			// order.
			Program.Run("key " + k);
			names[k - 1] = Text("WeaponNameText");
		}
		Assert.Equal(new[] { "Rocket", "TacticalMine", "LuckyCharm", "Boost", "Special" }, names);

		TimeBomb bomb = Me.EquipTimedBomb(Object.FindObjectOfType<BombPickup>().bombPrefab);
		Program.Frames(1);
		Swipe(Vector3.up);
		Assert.True(bomb.blown);
		Assert.False(bomb.HitPlayer());
		Assert.False(Kart.hitMode);
	}

	[Fact]
	public void AtomicBombSparesKartsOutOfItsRange() {
		Race();
		PlayerLogic[] ai = Game.racers.Where(r => r != Me).ToArray();
		foreach (PlayerLogic r in ai) Place(r, 2, 400);
		// The other AIs wait in the right lane at 400. One kart is 265 ahead of the player in the
		// centre, another 40 ahead on the left. The bomb must hit the first and spare the second.
		Place(ai[0], 1, 275);
		Place(ai[1], 0, 50);
		Place(Me, 1, 10);
		Program.Frames(1);
		Calm();
		Object.FindObjectOfType<PowerUpAtomicBomb>().Use(Me);
		for (int i = 0; i < 200 && !ai[0].characterLogic.hitMode; i++) Program.Frames(1);
		Assert.True(ai[0].characterLogic.hitMode);
		Assert.False(ai[1].characterLogic.hitMode);
	}

	[Fact]
	public void ABombOnNoKartBlowsUpAndIsGone() {
		Race();
		TimeBomb bomb = Object.Instantiate(Object.FindObjectOfType<BombPickup>().bombPrefab).GetComponent<TimeBomb>();
		// A bomb that sits on no kart, blowing after half a second, must have destroyed itself by
		// 1.5 s.
		bomb.timeToBlow = 0.5f;
		Wait(1.5f);
		Assert.True(bomb == null);
	}

	[Fact]
	public void OneSwipeUpDropsTheBombAndASecondUndoesBraking() {
		Race();
		Calm();
		Swipe(Vector3.down);
		TimeBomb bomb = Me.EquipTimedBomb(Object.FindObjectOfType<BombPickup>().bombPrefab);
		Program.Frames(1);
		// While braking, the first swipe up only drops the bomb and the gear stays −1. The second
		// releases the brake.
		Swipe(Vector3.up);
		Assert.True(bomb.blown);
		Assert.Equal(-1, Kart.MyGear);
		Swipe(Vector3.up);
		Assert.Equal(0, Kart.MyGear);
		Assert.False(Kart.slowedDown);
	}

	[Fact]
	public void BoxesGiveAWeaponForThePlaceBombBoxesBlowUpOnTheirOwnerAndBoxesComeBack() {
		Race();
		Calm();
		Me.CurrentLap = 1;
		// The fifth pickup box, reached from 15 units before the 0.45 mark of the centre lane.
		GameObject box = GameObject.Find("PickupBoxes").transform.GetChild(4).gameObject;
		Place(Me, 1, 0.45f * Lanes[1].Length - 15);
		Wait(0.6f);
		Assert.False(box.activeSelf);
		// The box hides, a burst effect appears at its spot and 10 coins are added.
		Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name == "BoxBurst(Clone)" && t.position == box.transform.position);
		Assert.Equal("10", Text("CoinsText"));
		Wait(0.7f);
		Assert.True(Shown("UseButton0"));
		Assert.False(Shown("HonkButton"));
		// In first place the draw is a rocket or a mine, matching DrawnWeaponsFollowThePlace.
		Assert.Contains(Text("WeaponNameText"), new[] { "Rocket", "TacticalMine" });
		Assert.Contains(Me.PowerUpEquipped[0].Title, new[] { "Missile", "Mine" });
		Wait(4.5f);
		Assert.True(box.activeSelf);

		int coins = Me.SilverCoins;
		// A bomb box at the 0.33 mark fixes its bomb to the player and also pays 10 coins.
		Place(Me, 1, 0.33f * Lanes[1].Length - 15);
		Wait(0.7f);
		TimeBomb bomb = Me.bombOnMe;
		Assert.Same(Me.transform, bomb.transform.parent);
		Assert.Equal((coins + 10).ToString(), Text("CoinsText"));
		// Set to 1.5 s, the bomb has not blown after one second but has blown and hit the player
		// after two.
		bomb.timeToBlow = 1.5f;
		Wait(1);
		Assert.False(bomb.blown);
		Wait(1);
		Assert.True(bomb.HitPlayer());
		Assert.True(Kart.hitMode);
		Assert.Contains(AchievmentManager.instance.progress, p => p.key == "DamagedByBombBox");
	}

	[Fact]
	public void DrawnWeaponsFollowThePlace() {
		Race(0, false);
		Game.playersInPosition.Clear();
		Game.playersInPosition.Add(Me);
		HashSet<string> first = new HashSet<string>(), last = new HashSet<string>();
		// 300 draws in first place, then 300 with every AI ahead. First place may only draw Mine
		// and Missile; last place draws Nitro and never Mine.
		for (int i = 0; i < 300; i++) first.Add(Me.GetRandomPower());
		Game.playersInPosition.InsertRange(0, Game.racers.Where(r => r != Me));
		for (int i = 0; i < 300; i++) last.Add(Me.GetRandomPower());
		Assert.Equal(new[] { "Mine", "Missile" }, first.OrderBy(t => t));
		Assert.DoesNotContain("Mine", last);
		Assert.Contains("Nitro", last);
	}

	[Fact]
	public void TimePickupsCountCheckpointsInTimeAttack() {
		Race(3, false);
		Place(Me, 1, Kart.MySplinePos);
		Assert.Single(Game.racers);
		Assert.Equal("1/1", Text("LapText"));
		Assert.Equal("c: 0", Text("CheckpointText"));
		Wait(3.7f);
		Assert.Equal("c: 1", Text("CheckpointText"));
		// The checkpoint pickup is reached 3.7 s in. The timer text must be within one second of
		// raceTime.
		Assert.InRange(float.Parse(Text("TimerText")), Game.raceTime - 1, Game.raceTime + 1);
		Assert.False(Shown("PositionText"));
	}

	[Fact]
	public void HitKartStopsFlickersDropsItsBombAndCannotBeHitAgainWhileIntangible() {
		Race();
		Calm();
		PlayerLogic ai = Ai;
		Place(Me, 1, 250);
		// The AI sits 20 behind the player in the centre lane. Its rocket stops the player's speed
		// and gear and sets off the player's bomb without hurting the player.
		Place(ai, 1, 230);
		TimeBomb bomb = Me.EquipTimedBomb(Object.FindObjectOfType<BombPickup>().bombPrefab);
		Kart.SpeedUp();
		Fire(ai);
		Wait(0.5f);
		Assert.True(Kart.hitMode);
		Assert.Equal(0, Kart.MySpeed);
		Assert.Equal(0, Kart.MyGear);
		Assert.True(bomb.blown);
		Assert.False(bomb.HitPlayer());
		Renderer kart = Me.mountCharacter.mesh.GetComponent<Renderer>();
		bool flickers = false;
		// At least one of four frames must have the kart mesh hidden.
		for (int i = 0; i < 4; i++, Program.Frames(1)) flickers |= !kart.enabled;
		Assert.True(flickers);
		float stopped = Kart.MySplinePos;
		Place(ai, 1, stopped - 20);
		// A second rocket while the player is hit changes nothing: the kart stays put for 4.3 s.
		// Between then and 5 s the hit ends, and the kart drives on while intangible for up to 2.5
		// s more.
		Fire(ai);
		Wait(4.3f);
		Assert.True(Kart.hitMode);
		Assert.Equal(stopped, Kart.MySplinePos);
		Wait(0.7f);
		Assert.False(Kart.hitMode);
		Assert.True(Kart.IsIntangible());
		Assert.True(Kart.MySplinePos > stopped);
		Wait(2.5f);
		Assert.False(Kart.IsIntangible());
		Assert.All(Me.GetComponentsInChildren<Renderer>(), r => Assert.True(r.enabled));
	}

	[Fact]
	public void ShieldAndRingOfFireStopHitsAndTailGatingAddsSpeed() {
		Race();
		Calm();
		PlayerLogic ai = Ai;
		Place(Me, 1, 250);
		Place(ai, 1, 230);
		// One rocket hits the ring of fire and one hits the shield after it. Neither may put the
		// player in hit mode.
		Kart.MakeRingOfFire(1);
		Fire(ai);
		Wait(1.1f);
		Kart.MakeInvincible(1);
		Place(ai, 1, Kart.MySplinePos - 20);
		Fire(ai);
		Wait(0.5f);
		Assert.False(Kart.hitMode);

		// The AI drives 8 ahead in the right lane with its top speed set to 30. The player follows
		// it, and one second behind it must lift the player above 31.
		Place(ai, 2, Kart.MySplinePos + 8);
		ai.mountCharacter.BaseStats.maxSpeed = 30;
		ai.characterLogic.enabled = true;
		Place(Me, 2, Kart.MySplinePos);
		Wait(1);
		Assert.True(Me.mountCharacter.TimeTailGating > 0.5f);
		Assert.True(Kart.MySpeed > 31);
	}

	[Fact]
	public void WinnerIsPaidMarksTheNodeAndNextStartsTheNextNode() {
		Race();
		Calm();
		// 20 coins plus the 100 race bonus make a total of 120. That gives 1120 coins, starting
		// from 1000.
		Me.AddSilverCoins(20);
		Finish();
		Assert.Equal("1st place!", Text("ResultPositionText"));
		Assert.Equal("Coins collected: 20\nRace bonus: 100", Text("RewardText"));
		Assert.Equal("Total: 120", Text("RewardTotalText"));
		Assert.Equal(1120, Info.SilverCoins);
		Assert.Equal(new[] { 1, 0 }, new[] { Info.wins, Info.losses });
		Node node = Info.campainMap.areas[0].nodes[0];
		Assert.True(node.isDone);
		// First place is stored as placement 3 on the node.
		Assert.Equal(3, node.placement);
		Assert.Equal(MusicController.instance.win, MusicController.instance.musicSource.clip);
		Assert.Contains("Win_ArcadeRace", File.ReadAllText(Path.Combine(dataPath, "Achievments.xml")));
		Assert.Contains("<SilverCoins_Serialize>1120<", File.ReadAllText(Path.Combine(dataPath, "KartInformation.xml")));

		Program.Click("NextButton");
		Program.Frames(1);
		Assert.Equal("Park", Application.loadedLevelName);
		// Next starts node 1, the Elimination race, with a bonus of 150.
		Assert.Equal(new object[] { 1, GameMode.Elimination, 150 }, new object[] { Info.campainNodeId, Info.SelectedGameMode, Info.bonusReward });
	}

	[Fact]
	public void LoserGetsLessAndNoNextButton() {
		Race();
		Calm();
		// Three AIs set past the last lap finish ahead, leaving the player fourth with 30 coins, a
		// loss and no Next button.
		foreach (PlayerLogic ai in Game.racers.Where(r => r != Me).Take(3)) {
			ai.CurrentLap = Game.nLaps + 1;
			ai.characterLogic.MySplinePos = 10;
		}
		Finish();
		Assert.Equal("4th place", Text("ResultPositionText"));
		Assert.Equal("Total: 30", Text("RewardTotalText"));
		Assert.Equal(new[] { 0, 1 }, new[] { Info.wins, Info.losses });
		Assert.False(Shown("NextButton"));
		Assert.False(Info.campainMap.areas[0].nodes[0].isDone);
		Assert.Equal(MusicController.instance.loss, MusicController.instance.musicSource.clip);
	}

	[Fact]
	public void DoubleRewardShareReplayKeepsTheBestTimeAndStoreOpensTheGarage() {
		Race();
		Calm();
		// The double bonus is set to end an hour from now. It doubles the race bonus to 200, and
		// sharing adds 50 more (1200 → 1250).
		Info.doublePerformanceBonusEndDate = System.DateTime.Now.AddHours(1);
		Finish();
		Assert.Equal("Total: 200", Text("RewardTotalText"));
		Assert.Equal(1200, Info.SilverCoins);
		Program.Click("ShareButton");
		Assert.Equal(1250, Info.SilverCoins);
		float best = Info.bestTimes.Single().value;
		// The stored best time lies within 0.1 s below the race's final raceTime.
		Assert.InRange(best, Game.raceTime - 0.1f, Game.raceTime);

		Program.Click("ReplayButton");
		Assert.Equal("Park", Application.loadedLevelName);
		Assert.False(Shown("EndOfGamePanel"));
		// The replay is finished 140 frames in. The stored best time must stay the value from the
		// first run.
		Program.Frames(140);
		Finish();
		Assert.Equal(best, Info.bestTimes.Single().value);
		Program.Click("StoreButton");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}

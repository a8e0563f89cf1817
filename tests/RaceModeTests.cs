/*
 * Drives a game session through Program (clicks, swipes, frame steps and timed waits) and checks
 * AI karts, the Elimination and Time Attack modes, pausing, the first race's tutorial, the race
 * camera and the online code paths. Most tests start a race with Race, which steps past the
 * countdown. The rest reach the track through the menus via BeforeTheTestDrive, MapRace or
 * TestDrive. Only, Place and Until shape the scene and then poll it once per frame. Each test
 * depends on that order: strip the track, place the karts, then wait for the effect.
 */
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// AI racers, Elimination and Time Attack, the pause panel, the first race's tutorial, the race camera and the online match.
public class RaceModeTests : GameTest {
	/// <summary>
	/// Rebuilt from Game.racers on every read, so a kart removed from the race leaves this array
	/// and later indices shift; tests that need a fixed set copy it first, as lastTwo does.
	/// </summary>
	PlayerLogic[] Ais { get { return Game.racers.Where(r => r != Me).ToArray(); } }
	/// <summary>
	/// Index 0 is the left lane, 1 the centre and 2 the right, the same numbering Place passes to
	/// PositionPlayerInTrack.
	/// </summary>
	Spline Lane(int i) { Track t = Game.startupTrack; return new[] { t.mainTrackLeft, t.mainTrackCenter, t.mainTrackRight }[i]; }

	// A new player who picked Monk and is offered the test drive.
	void BeforeTheTestDrive() {
		// Seeds UnityEngine.Random so every draw made during the run repeats from one run to the
		// next.
		Random.InitState(1);
		Program.Start();
		foreach (string b in new[] { "Title", "ContinueButton", "PickMonkButton" }) Program.Click(b);
		Program.Frames(70);
	}

	// A race of the first cup, on past the countdown.
	void Race(int node) {
		StartNode(node);
		// 112 frames carry the race past its countdown, so the karts are already driving when the
		// test resumes.
		Program.Frames(112);
	}

	// Only the player and these AI karts on a track without boxes and weapons.
	void Only(params PlayerLogic[] keep) {
		// Three kinds of object are switched off: AI karts not listed, every live ObstacleAI
		// (fired weapons and laid mines) and both box groups. Called with no arguments, it leaves
		// the player alone on the track.
		foreach (PlayerLogic r in Ais) if (!keep.Contains(r)) r.gameObject.SetActive(false);
		foreach (ObstacleAI o in Object.FindObjectsOfType<ObstacleAI>()) o.gameObject.SetActive(false);
		foreach (string b in new[] { "PickupBoxes", "BombBoxes" }) GameObject.Find(b).SetActive(false);
	}

	void Place(PlayerLogic p, int lane, float pos) { Game.PositionPlayerInTrack(p, lane, pos); }
	void Wait(float seconds) { Program.Run("wait " + seconds); }
	/// <summary>
	/// Checks done once per frame for up to seconds × 30 frames (the default 5 gives 150) and stops
	/// early once it holds. It then checks again, so a condition met on the last frame still
	/// counts. With 0 the loop never runs and this is a single check.
	/// </summary>
	bool Until(System.Func<bool> done, float seconds = 5) {
		for (int i = 0; i < seconds * 30 && !done(); i++) Program.Frames(1);
		return done();
	}
	/// <summary>
	/// Returns null when no active object has that name, so Assert.Null(Text(...)) confirms that a
	/// panel or label is gone.
	/// </summary>
	string Text(string name) { GameObject go = GameObject.Find(name); return go == null ? null : go.GetComponent<Text>().text; }
	string Lang(string key) { return LanguageManager.Instance.GetTextValue(key); }
	/// <summary>
	/// Only objects that still exist count, so a projectile that has already been destroyed no
	/// longer shows as fired.
	/// </summary>
	bool Fired(PlayerLogic by) { return Object.FindObjectsOfType<ObstacleAI>().Any(o => o.MyCreator == by); }

	// ---- 5. AI racers

	[Fact]
	public void AiRacersDriveSwitchLanesUseNitroAndFireAtRivals() {
		Race(0);
		bool switched = false, nitro = false, fired = false;
		Spline[] lanes = Ais.Select(a => a.characterLogic.MySpline).ToArray();
		// 45 × 30 frames. Each flag is set if the behaviour appears on any single frame, so all
		// three need not happen together.
		for (int f = 0; f < 45 * 30; f++) {
			Program.Frames(1);
			PlayerLogic[] ais = Ais;
			switched |= ais.Where((a, i) => a.characterLogic.MySpline != lanes[i]).Any();
			// Gear 1 is the nitro gear, as the nitro-button tests in RaceTests also assert.
			nitro |= ais.Any(a => a.characterLogic.MyGear == 1);
			fired |= Object.FindObjectsOfType<ObstacleAI>().Any(o => o.MyCreator != null && o.MyCreator.isAi);
		}
		Assert.True(Ais.All(a => a.CurrentLap >= 1));
		Assert.True(switched && nitro && fired);
	}

	[Fact]
	public void LockedAiDodgesIntoAFreeLaneUnlessDrunk() {
		Race(0);
		PlayerLogic ai = Ais[0], beside = Ais[1];
		Only(ai, beside);
		// The blocker's AI is turned off and its speed matched to ai's, so it stays level in the
		// left lane. The player sits far ahead in the right lane. The right lane is therefore the
		// only free one.
		beside.kartAI.enabled = false;
		ai.kartAI.dodgeChance = 0;
		Place(ai, 1, 10);
		Place(beside, 0, 10);
		Place(Me, 2, 150);
		beside.characterLogic.MySpeed = ai.characterLogic.MySpeed;
		ai.MustLeaveLane();
		// Waits at most one second (30 frames) for a next lane other than the centre, then
		// requires it to be the right lane.
		Assert.True(Until(() => ai.characterLogic.MyNextSpline != null && ai.characterLogic.MyNextSpline != Lane(1), 1));
		Assert.Equal(Lane(2), ai.characterLogic.MyNextSpline);

		ai.LeaveLane = false;
		Wait(1);
		Spline lane = ai.characterLogic.MySpline;
		// Once drunk, the same request leaves the kart in its lane for three seconds, yet it still
		// changes lane within three more.
		ai.GetDrunk();
		ai.MustLeaveLane();
		Assert.True(ai.kartAI.InStupidMode());
		Wait(3);
		Assert.Equal(lane, ai.characterLogic.MySpline);
		Assert.True(Until(() => ai.characterLogic.MySpline != lane, 3));
	}

	[Fact]
	public void AiFiresRocketsAtARacerAheadAndLaysMinesForOneBehind() {
		Race(0);
		PlayerLogic ai = Ais[0];
		Only(ai);
		// The AI leads at 100 with the player 60 behind it in the same lane. The AI holds a rocket
		// in slot 0 and a mine in slot 1, and neither may be used while the only rival is behind
		// it.
		Place(ai, 1, 100);
		Place(Me, 1, 40);
		ai.EquipPower(0, ai.GetComponentInChildren<PowerUpMissile>());
		ai.EquipPower(1, ai.GetComponentInChildren<PowerupMine>());
		Wait(2);
		Assert.NotNull(ai.PowerUpEquipped[0]);
		Assert.False(Fired(ai));

		// The player is moved 60 ahead of the AI. The rocket slot must empty and a projectile
		// exist within two seconds, while the mine stays held.
		Place(Me, 1, ai.characterLogic.MySplinePos + 60);
		Assert.True(Until(() => ai.PowerUpEquipped[0] == null, 2));
		Assert.True(Fired(ai));
		Assert.NotNull(ai.PowerUpEquipped[1]);

		Wait(6);
		// Now the player is 50 behind. The re-equipped mine must be used, and the
		// ExplodableObstacleAI it leaves must lie behind the AI's spline position.
		Place(ai, 1, 150);
		Place(Me, 1, 100);
		ai.EquipPower(1, ai.GetComponentInChildren<PowerupMine>());
		Assert.True(Until(() => ai.PowerUpEquipped[1] == null, 2));
		Assert.Contains(Object.FindObjectsOfType<ExplodableObstacleAI>(), o => o.MyCreator == ai && o.position < ai.characterLogic.MySplinePos);
	}

	// ---- 6. Elimination and Time Attack

	// The player just before the finish line, then on until its lap is counted.
	void EndLap() {
		int lap = Me.CurrentLap;
		// Only the position changes. Up to 90 frames are allowed for the lap counter to rise, or
		// for the end panel on the lap that ends the race.
		Me.characterLogic.MySplinePos = Me.characterLogic.MySpline.Length - 15;
		Until(() => Me.CurrentLap > lap || GameObject.Find("EndOfGamePanel") != null, 3);
	}

	[Fact]
	public void EliminationDropsTheLastTwoAtEachOfThePlayersLapsUntilTheWin() {
		Race(1);
		Assert.Equal(2, Game.nLaps);
		Assert.Equal("1/3", Text("LapText"));
		// Runs with left = 4, then 2. Each pass sends the first two AIs back to lap 0 at position
		// 0 so they trail, ends the player's lap and expects them gone from racers (6 → 4 → 2).
		for (int left = 4; left >= 2; left -= 2) {
			PlayerLogic[] lastTwo = Ais.Take(2).ToArray();
			foreach (PlayerLogic ai in lastTwo) { ai.CurrentLap = 0; ai.characterLogic.MySplinePos = 0; }
			Wait(1);
			EndLap();
			Assert.Equal(left, Game.racers.Count);
			Assert.Empty(Game.racers.Intersect(lastTwo));
			Wait(2.5f);
			// Unity's overloaded == makes a destroyed component compare equal to null, so this
			// checks the dropped karts were destroyed within 2.5 seconds.
			Assert.True(lastTwo.All(r => r == null));
		}
		Assert.Equal("3/3", Text("LapText"));
		EndLap();
		Assert.Equal(Lang("PositionFirst"), Text("ResultPositionText"));
		Assert.Equal(1, Info.wins);
	}

	[Fact]
	public void EliminationEndsTheRaceOnceWhenThePlayerIsAmongTheLastTwo() {
		Race(1);
		// Every AI a lap ahead puts the player last, so its first finished lap ends the race in
		// sixth place.
		foreach (PlayerLogic ai in Ais) ai.CurrentLap = 1;
		Wait(1);
		EndLap();
		Assert.Equal(Lang("PositionSixth"), Text("ResultPositionText"));
		int coins = Info.SilverCoins;
		// Three more lap ends must change neither the loss count nor the coins, so the result is
		// booked only once.
		for (int i = 0; i < 3; i++) EndLap();
		Assert.Equal(1, Info.losses);
		Assert.Equal(coins, Info.SilverCoins);
	}

	[Fact]
	public void KartKnockedOutOfEliminationDrivesThroughABoxWithoutAnError() {
		Race(1);
		foreach (PlayerLogic ai in Ais) ai.CurrentLap = 1;
		Wait(1);
		EndLap();
		// The dropped kart is still in the scene but no longer in Game.racers. It is placed five
		// units before the 0.45 mark of the centre lane, where RaceTests finds a pickup box.
		PlayerLogic outAi = Object.FindObjectsOfType<PlayerLogic>().Single(p => p != Me && !Game.racers.Contains(p));
		Place(outAi, 1, 0.45f * Lane(1).Length - 5);
		Wait(1.5f);
		Assert.Empty(EngineHost.Exceptions);
	}

	[Fact]
	public void TimeAttackRacesTheClockAloneAndPlacesByTime() {
		Race(3);
		Assert.Single(Game.racers);
		Assert.Equal("1/1", Text("LapText"));
		Assert.Null(GameObject.Find("PositionText"));
		Wait(3);
		// The timer shows raceTime rounded to whole seconds.
		Assert.Equal(Game.raceTime.ToString("0"), Text("TimerText"));
		Assert.True(Game.raceTime > 3);
		// A finish time of 19 must give second place, stored as placement 2 on node 3 of area 0.
		Game.raceTime = 19;
		EndLap();
		Assert.Equal(Lang("PositionSecond"), Text("ResultPositionText"));
		Assert.Equal(2, Info.campainMap.GetArea(0).GetNode(3).placement);
	}

	// ---- 8. Pause

	class PauseProbe : MonoBehaviour {
		public string heard = "";
		void OnPauseGame() { heard += "pause "; }
		void OnResumeGame() { heard += "resume "; }
	}

	void MapRace() {
		BeforeTheTestDrive();
		// After choosing the first race of cup 1, five seconds of waiting carry it past the
		// countdown.
		foreach (string b in new[] { "SkipTutorialButton", "PlayButton", "Cup1Button", "Cup1Race1Button" }) Program.Click(b);
		Wait(5);
	}

	[Fact]
	public void PauseStopsTheRaceUntilResumedAndExitsToTheMap() {
		MapRace();
		PauseProbe probe = Me.gameObject.AddComponent<PauseProbe>();
		Program.Click("PauseButton");
		Assert.NotNull(GameObject.Find("PausePanel"));
		Assert.Null(GameObject.Find("InGameUI"));
		Assert.Equal(0, Time.timeScale);
		// The sum of every racer's spline position changes if any kart moves.
		System.Func<float> driven = () => Game.racers.Sum(r => r.characterLogic.MySplinePos);
		float pos = driven(), time = Game.raceTime;
		Wait(2);
		Assert.Equal(pos, driven());
		Assert.Equal(time, Game.raceTime);
		Program.Click("ResumeButton");
		Assert.Null(GameObject.Find("PausePanel"));
		Assert.Equal(1, Time.timeScale);
		Wait(1);
		// After one second of play, the karts together must have gained more than 20 and the race
		// clock more than 0.9 s.
		Assert.True(driven() > pos + 20 && Game.raceTime > time + 0.9f);
		Assert.Equal("pause resume ", probe.heard);
		Program.Click("PauseButton");
		Program.Click("ExitButton");
		Assert.Equal("MapSelection", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseRestartStartsTheSameRaceAgainFromItsCountdownUnpaused() {
		MapRace();
		Program.Click("PauseButton");
		Program.Click("RestartButton");
		Assert.Equal("Park", Application.loadedLevelName);
		// One array comparison checks node, mode, paused flag and time scale together. The boxed 0
		// and 1f must match the field types for Equals to pass.
		Assert.Equal(new object[] { 0, GameMode.ArcadeRace, false, 1f }, new object[] { Info.campainNodeId, Info.SelectedGameMode, Game.IsPaused(), Time.timeScale });
		Wait(1);
		Assert.Equal("3", Text("CountdownText"));
		// Three seconds are still on the countdown, and the player has not moved from its starting
		// position of 5.
		Assert.Equal(5, Me.characterLogic.MySplinePos);
	}

	[Fact]
	public void PauseTogglesSaveSoundAndMusicAndTurnOnTiltSteering() {
		MapRace();
		Only();
		Program.Click("PauseButton");
		Program.Click("SoundToggle");
		Program.Click("MusicToggle");
		Program.Click("AccelerometerToggle");
		Assert.All(Me.GetComponents<AudioSource>(), a => Assert.False(a.enabled));
		Assert.False(MusicController.instance.musicSource.enabled);
		Program.Click("ResumeButton");
		// Puts the player in the centre lane at its current position, so the left tilt that
		// follows must lead to Lane(0).
		Place(Me, 1, Me.characterLogic.MySplinePos);
		Program.Run("tilt -0.5");
		Program.Run("tilt 0");
		Program.Frames(3);
		Assert.Equal(Lane(0), Me.characterLogic.MyNextSpline);
		Program.Click("PauseButton");
		Assert.True(GameObject.Find("AccelerometerToggle").GetComponent<Toggle>().isOn);
		// Sound and music stay off across the restart, and the tilt choice is stored in
		// PlayerPrefs.
		Restart("VTREE");
		Assert.False(Info.TheOptions.sound || Info.TheOptions.music);
		Assert.True(PlayerPrefs.HasKey("Accelerometer"));
	}

	// ---- 9. The first race's tutorial

	void TestDrive() {
		BeforeTheTestDrive();
		Program.Click("TestDriveButton");
		// After a 1.5 s wait the Park track must already be loaded.
		Wait(1.5f);
		Assert.Equal("Park", Application.loadedLevelName);
	}

	/// <summary>
	/// Waits up to within seconds for the tutorial line to match the localized text of key. On
	/// failure the message names the key and the text that was showing.
	/// </summary>
	void Says(string key, float within = 3) { Assert.True(Until(() => Text("TutorialText") == Lang(key), within), key + ": " + Text("TutorialText")); }

	[Fact]
	public void FirstRaceTutorialFollowsThePlayersMovesToItsEnd() {
		TestDrive();
		Says("TutorialIngame1", 0);
		Says("TutorialIngame2", 5);
		Program.Swipe(Vector3.left);
		Says("TutorialIngame3", 0.5f);
		Program.Swipe(Vector3.right);
		Says("TutorialIngame4", 0.5f);
		Says("TutorialIngame5");
		Program.Click("HonkButton");
		Says("TutorialIngame6", 0.5f);
		Says("TutorialIngame7");
		Program.Swipe(Vector3.down);
		Says("TutorialIngame8", 0.5f);
		Says("TutorialIngame9");
		// A short press and then a long one on the nitro button.
		Program.Hold("NitroButton", 0.2f);
		Program.Hold("NitroButton", 1.5f);
		Says("TutorialIngame10", 0.5f);
		Says("TutorialIngame11");
		Says("TutorialIngame12", 8);
		Program.Click("UseButton0");
		Says("TutorialIngame13", 0.5f);
		Says("TutorialIngame13b");
		// The bomb is kept before the swipe, so its state can still be checked after the swipe
		// drops it.
		TimeBomb bomb = Me.bombOnMe;
		Program.Swipe(Vector3.up);
		Says("TutorialIngame13", 0.5f);
		// Dropped by the swipe, the bomb has blown without hitting the player, and the tutorial
		// returns to step 13.
		Assert.True(bomb.blown && !bomb.HitPlayer());
		foreach (string step in new[] { "TutorialIngame14", "TutorialIngame15", "TutorialIngame16", "TutorialIngame17" }) Says(step);
		Assert.True(Until(() => GameObject.Find("TutorialScreen") == null));
		Assert.False(Game.tutorialMode);
		Assert.NotNull(GameObject.Find("LapText"));
	}

	[Fact]
	public void TutorialBombLeftOnThePlayerBlowsAndSaysSo() {
		TestDrive();
		// Jumps straight to the bomb step. Left alone, the bomb must blow within twelve seconds,
		// put the player in hit mode and show the 13c line.
		Object.FindObjectOfType<ParkTutorialController>().SetTextZone13b();
		Says("TutorialIngame13b", 0);
		Says("TutorialIngame13c", 12);
		Assert.True(Me.characterLogic.hitMode);
	}

	// ---- 10. The camera

	[Fact]
	public void CameraFollowsThePlayersKart() {
		MapRace();
		Only();
		Transform cam = SkateCamera.instance.transform;
		float moved = 0;
		// Four samples three seconds apart. The camera stays 5 to 15 units from the kart and looks
		// at it within about 26°. The kart faces away from the camera within 60°, so the camera
		// follows from behind.
		for (int i = 0; i < 4; i++) {
			Vector3 kart = Me.transform.position, to = kart - cam.position;
			Assert.InRange(to.magnitude, 5, 15);
			Assert.True(Vector3.Dot(to.normalized, cam.forward) > 0.9f);
			Assert.True(Vector3.Dot(to.normalized, Me.transform.forward) > 0.5f);
			Wait(3);
			moved += Vector3.Distance(kart, Me.transform.position);
		}
		// The straight-line moves are summed, so the kart must have covered more than 150 units in
		// twelve seconds.
		Assert.True(moved > 150);
	}

	[Fact]
	public void CameraVisionsComeWithTheirCausesAndGoAfterThem() {
		Race(0);
		SkateCamera cam = SkateCamera.instance;
		PlayerLogic ai = Ais[0];
		Only(ai);
		// Lambdas look each effect up when asserted, rather than once before the loop.
		System.Func<Behaviour>[] visions = {
			() => cam.gooeffect, () => cam.GetComponent<VortexEffect>(), () => cam.GetComponent<GrayscaleEffect>(), () => cam.warpEffect };
		PowerUp[] causes = {
			ai.GetComponentInChildren<PowerUpGoo>(), ai.GetComponentInChildren<PowerUpDrunk>(), ai.GetComponentInChildren<PowerUpSlowAll>(), ai.GetComponentInChildren<PowerUpWarp>() };
		// How long each effect should last: three seconds for goo, the drunk power-up's Duration
		// read from the player, the slow-all Duration, and half a second for warp.
		float[] lasts = { 3, Me.GetComponentInChildren<PowerUpDrunk>().Duration, causes[2].Duration, 0.5f };
		for (int i = 0; i < causes.Length; i++) {
			Assert.DoesNotContain(visions, v => v().enabled);
			Place(ai, 1, 20);
			Place(Me, 1, 60);
			Wait(0.2f);
			causes[i].Use(ai);
			// Once an effect appears, it must still be on lasts − 0.2 s later and off 0.3 s after
			// that. The three-second wait before the next cause lets every effect clear.
			Assert.True(Until(() => visions[i]().enabled, 1), causes[i].Title);
			Wait(lasts[i] - 0.2f);
			Assert.True(visions[i]().enabled);
			Wait(0.3f);
			Assert.False(visions[i]().enabled);
			Wait(3);
		}
	}

	// ---- 11. The online match

	[Fact]
	public void OnlineMatchFailsToConnectAndTheMainMenuSaysSo() {
		BeforeTheTestDrive();
		Program.Click("SkipTutorialButton");
		Program.Click("MultiplayerButton");
		// The failed connection lands back on the main menu with its message, which the close
		// button removes.
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(Lang("MultiplayerFailed"), Text("MultiplayerFailed"));
		Program.Click("CloseMultiplayerFailedButton");
		Assert.Null(Text("MultiplayerFailed"));
		foreach (string b in new[] { "PlayButton", "Cup1Button", "Cup1Race1Button" }) Program.Click(b);
		Wait(4);
		float start = Me.characterLogic.MySplinePos;
		Wait(2);
		// After that, a normal race still starts and the player drives.
		Assert.True(Me.characterLogic.MySplinePos > start);
	}

	[Fact]
	public void OnlineRpcsReachTheSameMethodsAndKartStateCrossesUnchanged() {
		Race(0);
		// Outside single-player mode, honk, swipe, pickup, weapon use and hits must give the same
		// results as offline.
		Info.SinglePlayer = false;
		HoldButton honk = GameObject.Find("HonkButton").GetComponent<HoldButton>();
		honk.onDown.Invoke();
		Assert.Equal(Sounds.Honk, Me.soundController.currentSecondarySound);
		honk.onUp.Invoke();
		Assert.Equal(Sounds.None, Me.soundController.currentSecondarySound);

		Place(Me, 1, Me.characterLogic.MySplinePos);
		Program.Swipe(Vector3.left);
		Program.Frames(3);
		Assert.Equal(Lane(0), Me.characterLogic.MyNextSpline);

		GameObject box = GameObject.Find("PickupBox");
		Me.transform.position = box.transform.position;
		Program.Frames(2);
		Assert.False(box.activeSelf);
		Assert.True(Until(() => Me.PowerUpEquipped[0] != null, 1));
		Program.Click("UseButton0");
		Assert.Null(Me.PowerUpEquipped[0]);

		Me.characterLogic.GetHit();
		Assert.True(Me.characterLogic.hitMode);

		// The player's gear, lane, lap and position are written to a stream and read into an AI.
		// The position arrives in splineSyncPosition and the lane as the next spline.
		PhotonStream stream = new PhotonStream(true);
		Me.characterLogic.MyGear = 1;
		Me.CurrentLap = 1;
		Place(Me, 2, 123.5f);
		Me.SerializeState(stream, new PhotonMessageInfo());
		Ais[0].DeserializeState(stream, new PhotonMessageInfo());
		Assert.Equal(1, Ais[0].characterLogic.MyGear);
		Assert.Equal(Lane(2), Ais[0].characterLogic.MyNextSpline);
		Assert.Equal(123.5f, Ais[0].splineSyncPosition);
		Assert.Equal(1, Ais[0].CurrentLap);
	}
}

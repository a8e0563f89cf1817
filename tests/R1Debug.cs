using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class R1Debug : GameTest {
	readonly ITestOutputHelper o;
	public R1Debug(ITestOutputHelper o) { this.o = o; }
	GlobalInformation Info { get { return Singleton<GlobalInformation>.instance; } }
	GameLogic Game { get { return GameLogic.Instance; } }
	PlayerLogic Me { get { return Game.ThePlayer; } }
	CharacterLogic Kart { get { return Me.characterLogic; } }
	void Race(int node = 0, int frames = 112) {
		Random.InitState(node);
		Load("VTREE");
		Node n = Info.campainMap.GetArea(0).GetNode(node);
		Info.campainNodeId = node; Info.bonusReward = n.reward; Info.SelectedGameMode = n.mode;
		PlayerPrefs.SetString("LoadingLevel", n.track);
		Info.SaveMyValues();
		Load("IntLoadingLevel");
		Program.Frames(frames);
	}
	string St() { var c = Kart; return "t=" + Time.time.ToString("0.00") + " lane=" + c.MySpline.name + " next=" + (c.MyNextSpline ? c.MyNextSpline.name : "-") + " pos=" + c.MySplinePos + " gear=" + c.MyGear + " spd=" + c.MySpeed.ToString("0.0") + " hit=" + c.hitMode + " snd2=" + Me.soundController.currentSecondarySound + " coins=" + Me.SilverCoins + " bomb=" + (Me.bombOnMe ? Me.bombOnMe.blown + "/" + Me.bombOnMe.HitPlayer() + "/" + Me.bombOnMe.timeToBlow : "-") + " swap=" + c.laneSwap + " gest=" + Me.lastGesture; }
	[Fact]
	public void B() {
		Race();
		foreach (PlayerLogic r in Game.racers) if (r != Me) r.kartAI.enabled = false;
		Me.CurrentLap = 1;
		o.WriteLine(St());
		Game.PositionPlayerInTrack(Me, 1, 0.2f * Kart.MySpline.Length - 15);
		GameObject box = GameObject.Find("PickupBoxes").transform.GetChild(1).gameObject;
		o.WriteLine(box.transform.position + " " + Game.startupTrack.mainTrackCenter.GetPositionOnSpline(0.2f));
		for (int i = 0; i < 20; i++) { Program.Frames(1); o.WriteLine(i + " " + St() + " " + Me.transform.position + " " + box.activeSelf); }
	}

	[Fact]
	public void H() {
		Race();
		foreach (PlayerLogic r in Game.racers) if (r != Me) r.kartAI.enabled = false;
		PlayerLogic ai = Game.racers.First(r => r != Me);
		Game.PositionPlayerInTrack(Me, 1, 150);
		Game.PositionPlayerInTrack(ai, 1, 130);
		TimeBomb bomb = Me.EquipTimedBomb(Object.FindObjectOfType<BombPickup>().bombPrefab);
		Kart.SpeedUp();
		Me.PowerUpList.Find(p => p is PowerUpMissile).Use(ai);
		for (int i = 0; i < 20; i++) { Program.Frames(1); o.WriteLine(i + " " + St()); }
		Race(0, 2);
		var l = new System.Collections.Generic.List<PowerUpType>();
		Game.playersInPosition.Clear();
		Game.playersInPosition.Add(Me);
		o.WriteLine(string.Join(",", Me.PowerUpList.Select(p => p.Title)));
		o.WriteLine(Me.GetRandomPower());
	}

	[Fact]
	public void D() {
		Race(0, 2);
		o.WriteLine("me " + (Me == null));
		Program.Frames(110);
		foreach (PlayerLogic r in Game.racers) if (r != Me) r.kartAI.enabled = false;
		Game.PositionPlayerInTrack(Me, 1, 100);
		o.WriteLine(St());
		for (int i = 0; i < 8; i++) { if (i < 4) EngineHost.SetTouch(true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + Vector3.left * (Screen.height / 20f * new[] { 0, 1, 2, 2 }[i])); else EngineHost.SetTouch(false, Vector3.zero); Program.Frames(1); o.WriteLine(i + " " + St()); }
		TimeBomb bomb = Me.EquipTimedBomb(Object.FindObjectOfType<BombPickup>().bombPrefab);
		o.WriteLine("equipped " + St());
		Program.Frames(1);
		o.WriteLine(St());
		for (int i = 0; i < 8; i++) { if (i < 4) EngineHost.SetTouch(true, new Vector3(Screen.width / 2f, Screen.height / 2f, 0) + Vector3.up * (Screen.height / 20f * new[] { 0, 1, 2, 2 }[i])); else EngineHost.SetTouch(false, Vector3.zero); Program.Frames(1); o.WriteLine(i + " " + St()); }
		Game.PositionPlayerInTrack(Me, 1, 0.2f * Kart.MySpline.Length - 15);
		for (int i = 0; i < 20; i++) { Program.Frames(1); o.WriteLine(i + " " + St()); }
	}
}

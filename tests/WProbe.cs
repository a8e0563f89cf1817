using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class WProbe : GameTest {
	readonly ITestOutputHelper o;
	public WProbe(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Run() {
		Load("VTREE");
		Program.Click("Title"); Program.Click("ContinueButton"); Program.Click("PickMonkButton"); Program.Frames(70); Program.Click("SkipTutorialButton");
		Program.Click("PlayButton"); Program.Click("Cup1Button"); Random.InitState(1); Program.Click("Cup1Race1Button");
		Program.Frames(3);
		GameLogic g = GameLogic.Instance;
		for (int f = 0; f < 60; f++) {
			o.WriteLine("t=" + f);
			foreach (PlayerLogic p in g.racers) {
				CharacterLogic c = p.characterLogic;
				o.WriteLine($"{p.myRacerId} ai={p.isAi} lane={(c.MySpline==g.startupTrack.mainTrackLeft?"L":c.MySpline==g.startupTrack.mainTrackCenter?"C":"R")} pos={c.MySplinePos:F1} spd={c.MySpeed:F1} hit={c.hitMode} slow={c.slowMode} swap={c.laneSwap} lap={p.CurrentLap}");
			}
			Program.Frames(5);
		}
	}
}

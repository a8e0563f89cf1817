using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The campaign map, saves, texts and music.
public class ProgressTests : GameTest {
	GlobalInformation Info { get { return Singleton<GlobalInformation>.instance; } }

	void NewPlayer() {
		Load("VTREE");
		Program.Click("Title");
		Program.Click("ContinueButton");
		Program.Click("PickMonkButton");
		Program.Frames(70);
		Program.Click("SkipTutorialButton");
	}

	bool Shown(string name) { return GameObject.Find(name) != null; }
	bool Interactable(string name) { return GameObject.Find(name).GetComponent<Button>().interactable; }

	[Fact]
	public void CampaignOpensRaceByRaceAndCupByCup() {
		NewPlayer();
		Program.Click("PlayButton");
		Assert.False(Interactable("Cup2Button"));
		Program.Click("Cup1Button");
		Assert.True(Shown("Cup1Race1Button"));
		Assert.False(Shown("Cup1Race2Button"));
		Program.Click("Cup1Race1Button");
		Assert.Equal(GameMode.ArcadeRace, Info.SelectedGameMode);
		Assert.Equal(100, Info.bonusReward);
		Program.Frames(2);
		Assert.Equal("Park", Application.loadedLevelName);

		for (int n = 0; n < 3; n++) {
			Info.campainMap.areas[0].nodes[n].isDone = true;
			Info.campainMap.areas[0].nodes[n].placement = 3;
		}
		Program.Click("PauseButton");
		Program.Click("ExitButton");
		Program.Click("Cup1Button");
		Program.Click("Cup1Race4Button");
		Assert.Equal(GameMode.TimeAttack, Info.SelectedGameMode);
		Program.Frames(2);
		int frames = 0;
		while (!Shown("NextButton") && frames++ < 3000) Program.Frames(1);
		System.Console.WriteLine("frames " + frames + " " + ScreenText);
		Program.Click("NextButton");
		System.Console.WriteLine(ScreenText);
	}
}

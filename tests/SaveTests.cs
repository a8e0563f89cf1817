/*
 * Checks that player progress survives a restart. The test sets coins, wins, an option and a
 * campaign node on the GlobalInformation singleton, and purchases on the CustomizationManager
 * singleton. It saves each through its own call, restarts into the main menu and asserts the
 * values read back. It then edits the saved customization XML and restarts again.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest {
	[Fact]
	public void SavedGameIsReadBackOnTheNextRun() {
		Load("MainMenu");
		GlobalInformation info = Singleton<GlobalInformation>.instance;
		info.SilverCoins = 4321;
		info.wins = 3;
		info.TheOptions.music = false;
		info.campainMap.areas[0].nodes[0].isDone = true;
		info.campainMap.areas[0].nodes[0].placement = 2;
		// Only the GlobalInformation values are saved here; the Tig purchases below go through
		// CustomizationManager.Save, so both calls come before Restart.
		info.SaveMyValues();
		Character tig = Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Tig);
		tig.isPurchased = true;
		tig.honks[1].isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();

		Restart("MainMenu");
		// The reference is fetched again after Restart, so the assertions read what was loaded
		// rather than the object the values were written to.
		info = Singleton<GlobalInformation>.instance;
		Assert.Equal(4321, info.SilverCoins);
		Assert.Equal(3, info.wins);
		Assert.False(info.TheOptions.music);
		Assert.True(info.campainMap.areas[0].nodes[0].isDone);
		Assert.Equal(2, info.campainMap.areas[0].nodes[0].placement);
		// Node 1 was never touched, so it must still read as not done.
		Assert.False(info.campainMap.areas[0].nodes[1].isDone);
		tig = Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Tig);
		Assert.True(tig.isPurchased);
		Assert.True(tig.honks[1].isPurchased);
		Assert.False(Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Shark).isPurchased);

		// A kart the game no longer has is passed over, and the rest of the save is still read.
		string path = Application.persistentDataPath + "/CustomizationInformation.xml";
		// Renames the saved SportMount entry to a name the game lacks, then checks that Tig's
		// purchased honk is still read.
		File.WriteAllText(path, File.ReadAllText(path).Replace("<name>SportMount</name>", "<name>OldMount</name>"));
		Restart("MainMenu");
		Assert.True(Singleton<CustomizationManager>.instance.GetCharacter(eCharacters.Tig).honks[1].isPurchased);
	}
}

using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays on a new phone: an empty save folder, a fresh engine and the host's scenes.
public abstract class GameTest : IDisposable {
	/// <summary>
	/// A new Guid per test, so no test reads a save folder left by another.
	/// </summary>
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "beastykart-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest() {
		// Points the game's saves at this test's own folder, before the engine is reset and the
		// scenes registered.
		Environment.SetEnvironmentVariable("BEASTYKART_DATA", dataPath);
		EngineHost.Reset();
		Scenes.RegisterAll();
	}

	// Loads a scene as the game does and runs its first frame.
	protected void Load(string scene) {
		Application.LoadLevel(scene);
		Program.Frames(1);
	}

	// Quits the game and starts it again on the same phone.
	protected void Restart(string scene) {
		// dataPath and the environment variable stay as they are, so what was saved carries over
		// to the new start.
		EngineHost.Reset();
		Scenes.RegisterAll();
		Load(scene);
	}

	protected GlobalInformation Info { get { return Singleton<GlobalInformation>.instance; } }
	protected GameLogic Game { get { return GameLogic.Instance; } }
	protected PlayerLogic Me { get { return Game.ThePlayer; } }

	// A new player: the title, the daily bonus (100 coins), Monk picked in the first-run tutorial, the test drive skipped.
	protected void NewPlayer() {
		Load("VTREE");
		Program.Click("Title");
		Program.Click("ContinueButton");
		Program.Click("PickMonkButton");
		Program.Frames(70);
		Program.Click("SkipTutorialButton");
	}

	// From the title, what NodeUI.Select sets for that node of the first cup (chances seeded by it), then the loading screen.
	protected void StartNode(int node) {
		// Seeded before the scene loads, so a node's random draws are the same on every run.
		UnityEngine.Random.InitState(node);
		Load("VTREE");
		Node n = Info.campainMap.GetArea(0).GetNode(node);
		Info.campainNodeId = node;
		Info.bonusReward = n.reward;
		Info.SelectedGameMode = n.mode;
		PlayerPrefs.SetString("LoadingLevel", n.track);
		Info.SaveMyValues();
		Load("IntLoadingLevel");
	}

	protected string ScreenText { get { return string.Join("\n", Program.Screen()); } }

	/// <summary>
	/// The engine is reset before the folder goes, so the next test starts from empty static state.
	/// </summary>
	public void Dispose() {
		EngineHost.Reset();
		// A test may end without the folder ever being made; Directory.Delete would throw
		// DirectoryNotFoundException on it.
		if(Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}
}

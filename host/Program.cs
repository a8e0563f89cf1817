// The host: does Unity's part for the game — builds its scenes, runs frames at a fixed step,
// feeds the player's touches, tilt and keys, and shows the screen as text. Commands come on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
	public const float Step = 1f / 30f;

	public static void Main(string[] args) {
		MenuScenes.ConsoleInBuild = Array.IndexOf(args, "--console") >= 0;
		Start();
		string line;
		while(!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			if(!Run(line)) break;
		}
	}

	public static void Start() {
		Scenes.RegisterAll();
		Application.LoadLevel("VTREE");
		Frames(1);
	}

	// Runs n frames; a scene loaded at the end of the last one gets its first frame too, as before the phone shows it.
	public static void Frames(int n) {
		for(int i = 0; i < n && !EngineHost.QuitRequested; i++) {
			string scene = Application.loadedLevelName;
			EngineHost.Frame(Step);
			if(i == n - 1 && scene != Application.loadedLevelName) n++;
		}
	}

	// Runs one command line; false when the run should end.
	public static bool Run(string line) {
		string[] words = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		float number;
		bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch(words[0]) {
		case "quit": return false;
		case "screen": Console.WriteLine(string.Join(Environment.NewLine, Screen())); return true;
		case "click": Click(arg); return true;
		case "swipe":
			Vector3 dir = arg == "left" ? Vector3.left : arg == "right" ? Vector3.right : arg == "up" ? Vector3.up : arg == "down" ? Vector3.down : Vector3.zero;
			if(dir == Vector3.zero) break;
			Swipe(dir);
			return true;
		case "tilt":
			if(!isNumber) break;
			EngineHost.SetAcceleration(new Vector3(number, 0, 0));
			Frames(1);
			return true;
		case "key":
			int key;
			if(!int.TryParse(arg, out key) || key < 0 || key > 9) break;
			EngineHost.PressKey(KeyCode.Alpha0 + key);
			Frames(1);
			return true;
		case "hold":
			string[] held = arg.Split(' ');
			if(held.Length != 2 || !float.TryParse(held[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number)) break;
			Hold(held[0], number);
			return true;
		case "wait":
			if(!isNumber) break;
			Frames(Mathf.CeilToInt(number / Step));
			return true;
		}
		Console.WriteLine("unknown command: " + line.Trim());
		return true;
	}

	// The loaded scene's name, every active Text (its GameObject's name and its text), in a race each kart and each weapon on the track, then each sound playing.
	public static string[] Screen() {
		GameLogic game = GameLogic.Instance;
		return new[] { "scene: " + Application.loadedLevelName }.Concat(
			Active<Text>().Where(t => t.enabled)
			.Select(t => t.gameObject.name + ": " + (t.text ?? "").Replace("\n", " ")))
			.Concat(game == null ? new string[0] : game.racers.Where(r => r != null).Select(r => Kart(game, r)))
			.Concat(Active<ObstacleAI>().Select(o => "weapon " + o.name + ": lane " + Lane(o.myTrack, o.spline)))
			.Concat(Active<AudioSource>().Where(a => a.isPlaying).Select(a => "sound: " + a.clip.name)).ToArray();
	}

	static IEnumerable<T> Active<T>() where T : Component {
		return EngineHost.SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>());
	}

	// A kart: place and lap as the HUD counts them, its lane, and what CharacterLogic, KartAI and its bomb hold.
	static string Kart(GameLogic game, PlayerLogic r) {
		CharacterLogic c = r.characterLogic;
		string[] states = { c.MyGear < 0 ? "braking" : c.MyGear > 0 ? "nitro" : null, c.hitMode ? "hit" : null, c.slowMode ? "slowed" : null,
			c.boostMode ? "boosted" : null, c.canBoost ? null : "can't boost", c.IsInvincible() ? "shield" : null, c.IsRingOfFire() ? "ring of fire" : null,
			r.kartAI.InStupidMode() ? "dizzy" : null, r.bombOnMe != null && !r.bombOnMe.blown ? "carrying a bomb" : null };
		return "kart " + (eCharacters)r.playerId + (r == game.ThePlayer ? " (you)" : "") + ": #" + (game.GetPosition(r) + 1) + ", lap " + (r.CurrentLap + 1) + "/" + (game.nLaps + 1)
			+ ", lane " + Lane(c.MyTrack, c.MySpline) + string.Concat(states.Where(s => s != null).Select(s => ", " + s));
	}

	static string Lane(Track t, Spline s) {
		return s == t.mainTrackLeft ? "left" : s == t.mainTrackCenter ? "centre" : s == t.mainTrackRight ? "right" : "none";
	}

	// A tap on the active GameObject of that name; "NAME N" taps the Nth of several (rows of a list share names).
	public static bool Click(string name) {
		string[] parts = name.Split(' ');
		int nth;
		if(parts.Length != 2 || !int.TryParse(parts[1], out nth)) nth = 1;
		else name = parts[0];
		GameObject target = EngineHost.SceneObjects.Where(g => g.name == name && g.activeInHierarchy).Skip(nth - 1).FirstOrDefault();
		if(target == null) {
			Console.WriteLine("not on screen: " + name);
			return false;
		}
		Button button = target.GetComponent<Button>();
		Toggle toggle = target.GetComponent<Toggle>();
		if(button != null) {
			if(button.interactable) button.onClick.Invoke();
			else Console.WriteLine("not interactable: " + name);
		} else if(toggle != null) {
			toggle.isOn = !toggle.isOn;
		} else {
			target.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
		}
		Frames(1);
		return true;
	}

	// A finger kept on a hold button (honk, nitro) for that many seconds, then lifted.
	public static bool Hold(string name, float seconds) {
		GameObject target = EngineHost.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		HoldButton button = target == null ? null : target.GetComponent<HoldButton>();
		if(button == null) {
			Console.WriteLine("no hold button on screen: " + name);
			return false;
		}
		button.onDown.Invoke();
		Frames(Mathf.CeilToInt(seconds / Step));
		button.onUp.Invoke();
		Frames(1);
		return true;
	}

	// A finger pressed in the middle of the screen, dragged a tenth of its height over two frames, held a frame, and lifted.
	public static void Swipe(Vector3 direction) {
		Vector3 centre = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0);
		foreach(int step in new[] { 0, 1, 2, 2 }) {
			EngineHost.SetTouch(true, centre + direction * (UnityEngine.Screen.height / 20f * step));
			Frames(1);
		}
		EngineHost.SetTouch(false, centre + direction * (UnityEngine.Screen.height / 10f));
		Frames(1);
	}
}

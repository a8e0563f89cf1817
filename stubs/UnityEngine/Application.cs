// Stand-in for the Unity engine (UnityEngine.Application): scene loading through the builders the host registered, data folder, quit.
using System;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("BEASTYKART_DATA");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".beastykart");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }

		// the load happens at the end of the frame
		public static AsyncOperation LoadLevelAsync(string levelName) {
			AsyncOperation op = new AsyncOperation();
			Engine.loads.Add(new System.Collections.Generic.KeyValuePair<string, AsyncOperation>(levelName, op));
			return op;
		}

		public static void Quit() { Engine.quit = true; }
	}
}

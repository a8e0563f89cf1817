// Stand-in for the Unity engine: the one entry the host uses to play Unity's part (scenes, assets, frames, input).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineHost {
		public static void RegisterScene(string name, Action build) {
			if (!Engine.scenes.ContainsKey(name)) Engine.sceneOrder.Add(name);
			Engine.scenes[name] = build;
		}

		public static void RegisterAsset(string path, Object asset) { Engine.assets[path] = asset; }

		public static GameObject NewPrefab(string name) {
			GameObject go = new GameObject(name);
			go.asset = true;
			return go;
		}

		public static void Frame(float dt) { Engine.Frame(dt); }

		public static void SetTouch(bool down, Vector3 position) {
			Input.down = down;
			Input.pointer = position;
		}

		public static void SetAcceleration(Vector3 a) { Input.accel = a; }

		public static void PressKey(KeyCode key) { Input.pressed.Add(key); }

		public static IEnumerable<GameObject> SceneObjects {
			get { return Engine.objects.FindAll(go => !go.asset && !go.destroyed); }
		}

		public static bool QuitRequested { get { return Engine.quit; } }

		// exceptions thrown by scripts' messages, invokes and coroutines (logged and skipped, as Unity does)
		public static IList<Exception> Exceptions { get { return Engine.exceptions; } }

		public static void Reset() { Engine.Reset(); }
	}
}

// Stand-in for the Unity engine (UnityEngine.Input): one pointer/touch, the accelerometer and keys, fed through EngineHost.
using System.Collections.Generic;

namespace UnityEngine {
	public static class Input {
		internal static bool down;
		internal static Vector3 pointer, accel;
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }
		public static bool GetMouseButton(int button) { return button == 0 && down; }
		public static int touchCount { get { return down ? 1 : 0; } }
		public static Vector3 acceleration { get { return accel; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}
}

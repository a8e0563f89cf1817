// Stand-in for the Unity engine (UnityEngine.Time): game time advanced by EngineHost.Frame, scaled by timeScale.
namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}
}

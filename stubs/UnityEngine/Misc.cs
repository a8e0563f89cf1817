// Stand-in for the Unity engine (UnityEngine): audio, animator, renderers, camera, textures, debug, screen, attributes, enums.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing, paused;
		float started;
		// a clip that does not loop ends after its length
		public bool isPlaying { get { return playing && !paused && enabled && gameObject.activeInHierarchy && (loop || clip != null && Time.realtimeSinceStartup - started < clip.length); } }
		public void Play() { playing = enabled && gameObject.activeInHierarchy; paused = false; started = Time.realtimeSinceStartup; }
		public void Stop() { playing = paused = false; }
		public void Pause() { paused = playing; }
		public void UnPause() { paused = false; }
		/// <summary>
		/// PlayOneShot does nothing in this stub, so no sound plays and isPlaying is unaffected;
		/// Unity plays the clip once on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	// No state machine runs here, so there is never a next state (no transition in progress).
	public struct AnimatorStateInfo {
		public bool IsName(string name) { return false; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { bool v; return parameters.TryGetValue(name, out v) && v; }
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
	}

	public class Material : Object {
		public Texture mainTexture;
		internal Renderer owner;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material mat;
		// as Unity, the first read gives this renderer its own copy of the material
		public Material material {
			get {
				if (mat == null || mat.owner != this) mat = new Material { mainTexture = mat == null ? null : mat.mainTexture, owner = this };
				return mat;
			}
			set { mat = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public static Camera main {
			get {
				foreach (GameObject go in EngineHost.SceneObjects) {
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class GUIText : Behaviour {
		public Color color = Color.white;
	}

	public class Texture : Object {
		public int width, height;
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object {
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// This stub drops the pivot argument and keeps only the texture and rect, while Unity
		/// stores the pivot on the sprite.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect }; }
	}

	public static class Handheld {
		public static void ClearShaderCache() { }
	}

	public static class Gizmos {
		public static Color color = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI {
		public static void DragWindow() { }
	}

	public static class GUILayout {
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Space(float pixels) { }
		/// <summary>
		/// This stub returns the given value unchanged because there is no user input, while Unity
		/// draws the slider and returns the dragged value.
		/// </summary>
		public static float HorizontalSlider(float value, float leftValue, float rightValue) { return value; }
	}

	public class GUIStyle {
		public int fontSize;
	}

	public struct LayerMask {
		public int value;
	}

	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public enum NetworkConnectionError { }
	public enum NetworkDisconnection { }
	public enum MasterServerEvent { RegistrationFailedGameName, RegistrationFailedGameType, RegistrationFailedNoServer, RegistrationSucceeded, HostListReceived }

	public enum KeyCode { None = 0, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9 }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public static class Debug {
		/// <summary>
		/// Messages go to standard output here, and Unity writes them to its console and log.
		/// </summary>
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
	}

	public static class Screen {
		/// <summary>
		/// These are fixed values here, while Unity reports the real screen size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}
}

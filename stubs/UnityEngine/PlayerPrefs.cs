// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): kept in playerprefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, object> Prefs {
			get {
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath)) {
					foreach (string line in File.ReadAllLines(FilePath)) {
						string[] p = line.Split(' ');
						if (p.Length != 3) continue;
						string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
						prefs[key] = p[0] == "i" ? (object)int.Parse(value) : value;
					}
				}
				return prefs;
			}
		}

		static void Write() {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Prefs)
				lines.Add((kv.Value is int ? "i " : "s ") + Uri.EscapeDataString(kv.Key) + " " + Uri.EscapeDataString(kv.Value.ToString()));
			File.WriteAllLines(FilePath, lines);
		}

		internal static void ResetCache() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { Prefs[key] = value; Write(); }
		public static void SetString(string key, string value) { Prefs[key] = value; Write(); }
		public static void DeleteKey(string key) { Prefs.Remove(key); Write(); }
		public static void DeleteAll() { Prefs.Clear(); Write(); }
		/// <summary>
		/// Save is empty here because each setter and delete already rewrites the file, while Unity
		/// writes its changes to disk when Save is called.
		/// </summary>
		public static void Save() { }
	}
}

// Stand-in for the SmartLocalization asset-store package: English texts from English.txt beside the program, localized textures from Resources.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace SmartLocalization {
	public class LanguageManager {
		static LanguageManager instance;
		public static LanguageManager Instance { get { if (instance == null) instance = new LanguageManager(); return instance; } }

		Dictionary<string, string> texts = new Dictionary<string, string>();

		LanguageManager() {
			// one `key=value` per line; `\n` in a value is a new line
			foreach (string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "English.txt"))) {
				int eq = line.IndexOf('=');
				if (eq > 0)
					texts[line.Substring(0, eq)] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}

		public string GetTextValue(string key) {
			string value;
			if (key != null && texts.TryGetValue(key, out value))
				return value;
			Debug.LogWarning("LanguageManager: no text for key " + key);
			return null;
		}

		public Texture GetTexture(string key) {
			return Resources.Load(key) as Texture;
		}
	}
}

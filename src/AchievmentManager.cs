/*
 * Keeps a count for each achievement key, where a key is the type name, alone or joined by an
 * underscore to a power-up, game mode or number. The list is read from Achievments.xml under
 * persistentDataPath on Awake, and written back only when Save is called. A key seen for the first
 * time gets a new entry and, if a FacebookManager is in the scene, is passed to it once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

public class AchievmentManager : Singleton<AchievmentManager>
{
	public List<DictionaryElement<string,int>> progress = new List<DictionaryElement<string,int>>();

	void Awake () {
		Load();
	}

	public void AddAchievment(AchievmentType type) {
		Add(type.ToString());
	}

	public void AddAchievment(AchievmentType type, PowerUpType powerUp) {
		Add(type + "_" + powerUp);
	}

	public void AddAchievment(AchievmentType type, GameMode mode) {
		Add(type + "_" + mode);
	}

	public void AddAchievment(AchievmentType type, int value) {
		Add(type + "_" + value);
	}

	void Add(string key) {
		// A linear search by key; for example, AddAchievment(type, 3) looks for the type's name
		// followed by "_3".
		DictionaryElement<string,int> elem = progress.Find(p => p.key == key);
		if(elem == null) {
			elem = new DictionaryElement<string,int>();
			elem.key = key;
			progress.Add(elem);
			FacebookManager facebook = FindObjectOfType<FacebookManager>();
			if(facebook != null)
				facebook.AddAchievement(key);
		}
		elem.value++;
	}

	public void Save() {
		StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Achievments.xml");
		XmlSerializer x = new XmlSerializer(typeof(List<DictionaryElement<string,int>>));
		x.Serialize(writer, progress);
		writer.Close();
	}

	void Load() {
		string filepath = Application.persistentDataPath + "/Achievments.xml";
		if(!File.Exists(filepath))
			return;
		TextReader reader = new StreamReader(filepath);
		XmlSerializer x = new XmlSerializer(typeof(List<DictionaryElement<string,int>>));
		try {
			// If the file fails to parse, the error message is logged and progress keeps the list
			// it already held.
			progress = (List<DictionaryElement<string,int>>)x.Deserialize(reader);
		} catch(System.Exception e) {
			Debug.LogError(e.Message);
		}
		reader.Close();
	}
}

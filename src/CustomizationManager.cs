/*
 * Holds every configured Character and persists their purchase state as XML in the app's
 * persistent data folder. Awake loads the file once, and Save runs after each purchase or equip
 * change. The file carries only ids, names, flags, ranks and equipped weapons, built as a parallel
 * tree of Serializable classes. Load merges it onto the configured characters by id and name, so
 * prices, prefabs and art come from the configured data. ForcePurchase unlocks a character,
 * selects it and saves both stores.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml.Serialization;	// to EXPORT xml
using System.IO;				// needed to read/save to file.

public class CustomizationManager : Singleton<CustomizationManager> {
	
	public List<Character> characters;
	
	public void Awake() {
		Load();
	}
	
	public Character GetCharacter(int id) {
		// Returns null when no character has the id; this overload casts each enum id to int for
		// the comparison.
		return characters.Find(delegate (Character p){ return (int) p.id == id;});
	}
	
	public Character GetCharacter(eCharacters id) {
		return characters.Find(delegate (Character p){ return p.id == id;});
	}
	
	/// <summary>
	/// True as soon as any character is purchased; false for an empty list.
	/// </summary>
	public bool AnyUnlockedCharacter() {
	
		for(int i = 0; i < characters.Count; ++i) {
			if(characters[i].isPurchased) {
				return true;
			}
		}
		
		return false;
	}
	
	public void Save () {
		
		Debug.Log("SAVING Customizations");
		
		// Rebuilt from scratch on each call, so the file reflects the full current state rather
		// than only the change.
		List<SerializableCharacter> save = new List<SerializableCharacter>();
		
		for(int i = 0; i < characters.Count; ++i) {
			
			SerializableCharacter serChar = new SerializableCharacter();
			serChar.id				= (int) characters[i].id;
			serChar.isPurchased 	= characters[i].isPurchased;
			serChar.isPurchasable 	= characters[i].isPurchasable;
			
			serChar.mounts 			= new List<SerializableMount>();
			serChar.honks 			= new List<SerializableHonk>();
			serChar.upgrades 		= new List<SerializableUpgrade>();
			serChar.weapons 		= new List<SerializableWeapon>();
			serChar.equiptWeapons 	= new List<SerializableEquiptWeapon>();
			serChar.packs 			= new List<SerializablePack>();
			
			for(int j = 0; j < characters[i].packs.Count; ++j) {
				
				SerializablePack serPack = new SerializablePack();
				serPack.name = characters[i].packs[j].name;
				serPack.isPurchased = characters[i].packs[j].isPurchased;
				serChar.packs.Add(serPack);
			}
			
			for(int j = 0; j < characters[i].equiptWeapons.Count; ++j) {
				SerializableEquiptWeapon serEquiptWeap = new SerializableEquiptWeapon();
				serEquiptWeap.key 		= (int) characters[i].equiptWeapons[j].key;
				serEquiptWeap.value 	= characters[i].equiptWeapons[j].value;
				serChar.equiptWeapons.Add(serEquiptWeap);
			}
			
			for(int j = 0; j < characters[i].weapons.Count; ++j) {
				
				SerializableWeapon serWeapon = new SerializableWeapon();
				serWeapon.name = characters[i].weapons[j].name;
				serWeapon.isPurchased = characters[i].weapons[j].isPurchased;
				serChar.weapons.Add(serWeapon);
			}
			
			for(int k = 0; k < characters[i].weaponUpgrades.Count; ++k) {
				
				SerializableUpgrade serUpgrade = new SerializableUpgrade();
				serUpgrade.id = (int) characters[i].weaponUpgrades[k].name;
				serUpgrade.currentRank = characters[i].weaponUpgrades[k].currentRank;
				serChar.upgrades.Add(serUpgrade);				
			}
			
			for(int j = 0; j < characters[i].honks.Count; ++j) {
				
				SerializableHonk serHonk = new SerializableHonk();
				serHonk.name = characters[i].honks[j].name;
				serHonk.isPurchased = characters[i].honks[j].isPurchased;
				serChar.honks.Add(serHonk);
			}
			
			for(int j = 0; j < characters[i].mounts.Count; ++j) {
				
				SerializableMount serMount = new SerializableMount();
				serMount.name = characters[i].mounts[j].name;
				serMount.isPurchased = characters[i].mounts[j].isPurchased;
				
				for(int k = 0; k < characters[i].mounts[j].skins.Count; ++k) {
					
					SerializableMountSkin serSkin = new SerializableMountSkin();
					serSkin.name = characters[i].mounts[j].skins[k].name;
					serSkin.isPurchased = characters[i].mounts[j].skins[k].isPurchased;
					// serMount.skins is not assigned here; this Add relies on the list initializer
					// in SerializableMount.
					serMount.skins.Add(serSkin);
				}
				
				serChar.mounts.Add(serMount);
				
			}
			
			save.Add(serChar);
		
		}
	
		// The whole file is overwritten on each save; StreamWriter creates it when missing.
		string loc = string.Format("{0}/CustomizationInformation.xml", Application.persistentDataPath);
		StreamWriter streamWriter = new StreamWriter(loc);

		XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<SerializableCharacter>));
		
		xmlSerializer.Serialize(streamWriter, save);
		streamWriter.Close();
	}
	
	public void Load () {
		
		Debug.Log("LOADING Customizations");
		
		string loc = string.Format("{0}/CustomizationInformation.xml", Application.persistentDataPath);
		
		// With no file, nothing changes and the characters keep their configured defaults.
		if (!File.Exists(loc)) {
			return;
		}
		
		TextReader textReader = new StreamReader(loc);
				
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(List<SerializableCharacter>));
		
		List<SerializableCharacter> save;
		try {
			save = (List<SerializableCharacter>) xmlSerializer.Deserialize(textReader);
		} catch (System.Exception e) {
			Debug.LogError(e.Message);
			return;
		} finally {
			textReader.Close();
		}
		
		// Merge step: each saved entry is matched to an existing object, and entries whose id or
		// name no longer exists are skipped, so renamed or removed items drop their saved state.
		// An exception here is logged, and whatever was already applied stays applied.
		try {
			for(int i = 0; i < save.Count; ++i) {
				
				Character charRef = GetCharacter(save[i].id);
				if(charRef == null) continue;
				
				charRef.isPurchased 	= save[i].isPurchased;
				charRef.isPurchasable 	= save[i].isPurchasable;
	
				for(int j = 0; j < save[i].packs.Count; ++j) {
					Pack packRef = charRef.GetPack(save[i].packs[j].name);
					if(packRef == null) continue;
					packRef.isPurchased = save[i].packs[j].isPurchased;
				}
				
				for(int j = 0; j < save[i].equiptWeapons.Count; ++j) {
					// Uses the non-saving setter so restoring does not trigger a Save per equipped
					// weapon while the rest is still unrestored.
					charRef.SetWeaponNoSave(save[i].equiptWeapons[j].key, save[i].equiptWeapons[j].value);
				}
				
				for(int j = 0; j < save[i].weapons.Count; ++j) {
					Weapon weapRef = charRef.GetWeapon(save[i].weapons[j].name);
					if(weapRef == null) continue;
					weapRef.isPurchased = save[i].weapons[j].isPurchased;
				}
				
				for(int k = 0; k < save[i].upgrades.Count; ++k) {
					WeaponUpgrade upgradeRef = charRef.GetWeaponUpgrade( save[i].upgrades[k].id );
					if(upgradeRef == null) continue;
					upgradeRef.currentRank = save[i].upgrades[k].currentRank;
				}
	
				for(int j = 0; j < save[i].honks.Count; ++j) {
					Honk honkRef = charRef.GetHonk(save[i].honks[j].name);
					if(honkRef == null) continue;
					honkRef.isPurchased = save[i].honks[j].isPurchased;
				}
				
				for(int j = 0; j < save[i].mounts.Count; ++j) {
					Mount mountRef = charRef.GetMount(save[i].mounts[j].name);
					if(mountRef == null) continue;
					mountRef.isPurchased = save[i].mounts[j].isPurchased;
					
					for(int k = 0; k < save[i].mounts[j].skins.Count; ++k) {
						MountSkin skinRef = mountRef.GetSkin(save[i].mounts[j].skins[k].name);
						if(skinRef == null) continue;
						skinRef.isPurchased = save[i].mounts[j].skins[k].isPurchased;
					}
				}
			}
		} catch (System.Exception e) {
			Debug.LogError(e.Message);
		}
	}
	
	/// <summary>
	/// id is used as a position in the characters list, not looked up through GetCharacter, and the
	/// same value becomes the selected character.
	/// </summary>
	public void ForcePurchase(int id) {
		characters[id].isPurchased = true;
	
		Singleton<GlobalInformation>.instance.SelectedCharacter = id;
		Singleton<GlobalInformation>.instance.SaveMyValues();
		
		Save();
	}
	
}
//  These are for saving and loading.  They are SLIGHTLY different from the building classes.
[System.Serializable]
public class SerializableMountSkin {
	public string name;
	public bool isPurchased;
}

[System.Serializable]
public class SerializableMount {
	public string name;
	public bool isPurchased;
	/// <summary>
	/// Initialized here because Save adds skins to it without creating a list first.
	/// </summary>
	public List<SerializableMountSkin> skins = new List<SerializableMountSkin>();
}

[System.Serializable]
public class SerializableHonk {
	public string name;
	public bool isPurchased;
}

[System.Serializable]
public class SerializableUpgrade {
	public int id;
	public int currentRank;
}

[System.Serializable]
public class SerializableWeapon {
	public string name;
	public bool isPurchased;
}

/// <summary>
/// Holds the PowerUpType as an int key and the weapon name as value, mirroring
/// WeaponTypeWeaponElement.
/// </summary>
[System.Serializable]
public class SerializableEquiptWeapon : DictionaryElement<int, string> {
	
}

[System.Serializable]
public class SerializablePack {
	public string name;
	public bool isPurchased;
}

[System.Serializable]
public class SerializableCharacter {
	public int 		id;
	public bool 	isPurchased;
	public bool 	isPurchasable;
	
	/// <summary>
	/// Default lists also mean an element missing from an older file deserializes as empty, so
	/// Load's loops see Count 0 rather than null.
	/// </summary>
	public List<SerializableMount> 			mounts = new List<SerializableMount>();
	public List<SerializableHonk> 			honks = new List<SerializableHonk>();
	public List<SerializableUpgrade> 		upgrades = new List<SerializableUpgrade>();
	public List<SerializableWeapon> 		weapons = new List<SerializableWeapon>();
	public List<SerializableEquiptWeapon> 	equiptWeapons = new List<SerializableEquiptWeapon>();
	public List<SerializablePack>			packs = new List<SerializablePack>();
}

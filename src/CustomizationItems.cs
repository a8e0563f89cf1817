/*
 * Defines the per-character shop catalogue: mounts with skins, honks, weapons, weapon upgrade
 * ranks and packs, grouped under Character. Each Purchase or rank change sets the in-memory state
 * and then calls CustomizationManager.Save, which writes the whole customization state, so one
 * purchase rewrites every character's data. Character also keeps the equipped weapon per power-up
 * type and offers name lookups and wrap-around browsing through mounts.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[System.Serializable]
public class MountSkin
{
	public string name;
	public Texture textureMap;
	public Color color;
	public Sprite iconImage;
	public int price;
	public bool isPurchased;
	
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}

[System.Serializable]
public class Mount
{
	public string name;
	public List<MountSkin> skins;
	public GameObject prefab;
	
	public bool isPurchased;
	public int price;
	
	/// <summary>
	/// Returns a new list holding the skins not yet purchased, empty when all are owned.
	/// </summary>
	public List<MountSkin> GetUnpurchasedSkins()
	{
		return skins.FindAll(p=>p.isPurchased == false);
	}
	
	public MountSkin GetRandomUnpurchased()
	{
		List<MountSkin> unpurchased = GetUnpurchasedSkins();
		// Integer Random.Range excludes its upper bound, so any index from 0 to Count-1 can come
		// back; the list must hold at least one skin.
		return unpurchased[Random.Range(0,unpurchased.Count)];
	}
	
	public MountSkin GetSkin(string name)
	{
		return skins.Find(p => p.name.Equals(name));
	}
	
	
	/// <summary>
	/// Cycles forward with wrap-around: from the last skin it returns the first, and an unknown
	/// name gives index -1 + 1 = 0, also the first.
	/// </summary>
	public MountSkin GetNextSkin(string currSkin)
	{
		MountSkin tempSkin;
		int i = skins.FindIndex(p=> p.name.Equals(currSkin));
		i++;
		if(i > skins.Count - 1)
		{
			tempSkin = skins[0];
		}
		else
		{
			tempSkin = skins[i];
		}
		
		return tempSkin;
	}
	
	/// <summary>
	/// Cycles backward: from the first skin it returns the last, and an unknown name gives -1 - 1 =
	/// -2, also the last.
	/// </summary>
	public MountSkin GetPrevSkin(string currSkin)
	{
		MountSkin tempSkin;
		int i = skins.FindIndex(p=> p.name.Equals(currSkin));
		i--;
		if(i < 0)
		{
			tempSkin = skins[skins.Count - 1];
		}
		else
		{
			tempSkin = skins[i];
		}
		
		return tempSkin;
	}
	
	
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}

[System.Serializable]
public class Honk
{
	public string name;
	public AudioClip soundClip;
	public bool isPurchased;
	public int price;	
	public Sprite icon;
	public string description;
	
	
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}

[System.Serializable]
public class WeaponUpgrade
{
	public PowerUpType name;
	
	public List<int> prices;
	
	public List<int> ranks;
	
	public int currentRank;
	
	/// <summary>
	/// Rank 0 means no upgrade bought and yields 0; rank n reads ranks[n-1], so currentRank 2
	/// returns ranks[1].
	/// </summary>
	public int GetWeaponEffectiveness()
	{
		if(currentRank == 0)
			return 0;
		else
			return ranks[currentRank-1];
	}
	
	/// <summary>
	/// Reads ranks by zero-based index; an index at or past the end falls back to ranks[0].
	/// </summary>
	public int GetWeaponEffectiveness(int i)
	{

		if(i < ranks.Count)
			return ranks[i];
		else
			return ranks[0];
	}

	/// <summary>
	/// state indexes prices directly, zero-based.
	/// </summary>
	public int GetCost(int state)
	{
		return prices[state];
	}
	
	/// <summary>
	/// Raises the rank by one, persists all customizations and returns the new rank.
	/// </summary>
	public int AddRank(eCharacters character)
	{
		currentRank++;
		Singleton<CustomizationManager>.instance.Save();
		return currentRank;
	}
}

[System.Serializable]
public class Weapon
{
	public string name;
	public bool isPurchased;
	public int price;
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}


[System.Serializable]
public class Pack
{
	public string name;
	public bool isPurchased;
	public bool oneTimePurchase;
	public Sprite icon;
	public string purchaseCode;
	
	public string description;
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}


[System.Serializable]
public class Character
{
	public eCharacters id;
	public string name;
	
	public List<Mount> mounts;
	public List<Honk> honks;
	public List<Weapon> weapons;
	public List<WeaponUpgrade> weaponUpgrades;
	public List<WeaponTypeWeaponElement> equiptWeapons;
	public List<Pack> packs;
	
	public bool isPurchased;
	public bool isPurchasable;
	public int price;
	
	/// <summary>
	/// Name lookups return null when nothing matches, which CustomizationManager.Load relies on to
	/// skip entries.
	/// </summary>
	public Honk GetHonk(string name)
	{
		return honks.Find(p=>p.name == name);
	}
	
	public Pack GetPack(string name)
	{
		return packs.Find(p=>p.name == name);
	}
	
	public Mount GetMount(string name)
	{
		return mounts.Find(p=>p.name == name);
	}
	
	public Weapon GetWeapon(string name)
	{
		return weapons.Find(p=>p.name == name);
	}
	
	public WeaponTypeWeaponElement GetEquiptWeapon(PowerUpType weaponType)
	{
		return equiptWeapons.Find(p=> p.key == weaponType);
	}
	
	public WeaponTypeWeaponElement GetEquiptWeapon(int weaponType)
	{
		return equiptWeapons.Find(p=> (int)p.key == weaponType);
	}
	
	/// <summary>
	/// Overwrites the weapon name on every entry whose key matches the type and appends a new entry
	/// only when none matched, so each type maps to one equipped weapon name; then saves.
	/// </summary>
	public void SetWeapon(PowerUpType type, Weapon weapon)
	{
		bool found = false;
		
		for(int i = 0 ; i < equiptWeapons.Count ; i++)
		{
			if(equiptWeapons[i].key == type)
			{
				equiptWeapons[i].value = weapon.name;
				found = true;	
			}
		}
		
		if(!found)
			equiptWeapons.Add(new WeaponTypeWeaponElement(){key = type, value = weapon.name});
		
		
		Singleton<CustomizationManager>.instance.Save();
	}
	
	public void SetWeapon(int weaponTypeId, string weaponName)
	{
		bool found = false;
		
		for(int i = 0 ; i < equiptWeapons.Count ; i++)
		{
			if((int)equiptWeapons[i].key == weaponTypeId)
			{
				equiptWeapons[i].value = weaponName;
				found = true;	
			}
		}
		
		if(!found)
			equiptWeapons.Add(new WeaponTypeWeaponElement(){key = (PowerUpType)weaponTypeId, value = weaponName});
		
		
		Singleton<CustomizationManager>.instance.Save();
	}
	
	/// <summary>
	/// Same update as SetWeapon but without saving; CustomizationManager.Load uses it so restoring
	/// each saved entry does not rewrite the file.
	/// </summary>
	public void SetWeaponNoSave(int weaponTypeId, string weaponName)
	{
		bool found = false;
		
		for(int i = 0 ; i < equiptWeapons.Count ; i++)
		{
			if((int)equiptWeapons[i].key == weaponTypeId)
			{
				equiptWeapons[i].value = weaponName;
				found = true;	
			}
		}
		
		if(!found)
			equiptWeapons.Add(new WeaponTypeWeaponElement(){key = (PowerUpType)weaponTypeId, value = weaponName});
		
		
	}
	
	public WeaponUpgrade GetWeaponUpgrade(PowerUpType type)
	{
		return weaponUpgrades.Find(p=>p.name == type);
	}
	
	public WeaponUpgrade GetWeaponUpgrade(int type)
	{
		return weaponUpgrades.Find(p=>(int)p.name == type);
	}
	
	/// <summary>
	/// Same wrap-around browsing as Mount.GetNextSkin, applied to mounts.
	/// </summary>
	public Mount GetNextMount(string currMount)
	{
		Mount tempMount;
		int i = mounts.FindIndex(p=> p.name.Equals(currMount));
		i++;
		if(i > mounts.Count - 1)
		{
			tempMount = mounts[0];
		}
		else
		{
			tempMount = mounts[i];
		}
		
		return tempMount;
	}
	
	public Mount GetPrevMount(string currMount)
	{
		Mount tempMount;
		int i = mounts.FindIndex(p=> p.name.Equals(currMount));
		i--;
		if(i < 0)
		{
			tempMount = mounts[mounts.Count - 1];
		}
		else
		{
			tempMount = mounts[i];
		}
		
		return tempMount;
	}
	
	public void Purchase()
	{
		isPurchased = true;
		Singleton<CustomizationManager>.instance.Save();
	}
}

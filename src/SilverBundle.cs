/*
 * Holds the serializable data for one coin pack: the store id, an icon, localization keys for the
 * name and description, and the coins it grants.
 */
using UnityEngine;

[System.Serializable]
public class SilverBundle
{
    public string id;
	public Sprite icon;
	public string name;
	public string description;
	public int coinsGained;
}

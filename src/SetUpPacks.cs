/*
 * Fills each PackUI with the pack at the same index of the selected character's pack list, in
 * Awake and on Refresh. That list must be at least as long as packUis.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetUpPacks : MonoBehaviour
{
    public PackUI[] packUis;

	private List<Pack> packs;
	
	void Awake()
	{
		Refresh();
	}

	public void Refresh()
	{
		packs = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).packs;

		for (int i = 0; i < packUis.Length; i++) 
		{
			packUis[i].Setup(packs[i]);
		}
	}
}

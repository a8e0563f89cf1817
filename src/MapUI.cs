/*
 * Drives the campaign map screen. Setup pairs each campaign Area with the AreaUI and button at the
 * same list index, links every area to the one before it, and makes an area's button clickable
 * only when it is first or its predecessor is complete. ShowArea and Back switch between the map
 * and one area view, tracked in currentlyActiveState.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MapUI : Singleton<MapUI>
{
	public GameObject map;
	
	public GameObject currentlyActiveState;
	public Sprite turnedOnStar;
	public Sprite turnedOffStar;
	
	public Sprite goldStar;
	public Sprite silverStar;
	public Sprite bronzeStar;
	
	public List<AreaUI> areas;
	public List<Button> areaButtons;
	
	public void ShowArea(int id)
	{
		if(currentlyActiveState == null)
		{
			currentlyActiveState = map;
		}
		
		currentlyActiveState.SetActive(false);
		// -1 stands for the map itself; any other id is an index into areas.
		if(id == -1)
		{
			map.SetActive(true);
			currentlyActiveState = map;
		}
		else
		{
			areas[id].gameObject.SetActive(true);
			currentlyActiveState = areas[id].gameObject;
		}
	}
	
	void Start()
	{
		Setup();
	}
	
	public void Save()
	{
		Singleton<GlobalInformation>.instance.campainMap.Save();
	}

	public void Setup()
	{
		Area previousArea = null;
		
		for(int i = 0 ; i < Singleton<GlobalInformation>.instance.campainMap.areas.Count ; i++)
		{
			AreaUI areaUI = areas[i];
			areaUI.Setup(Singleton<GlobalInformation>.instance.campainMap.areas[i]);
			areaUI.button = areaButtons[i];
			
			Singleton<GlobalInformation>.instance.campainMap.areas[i].previousArea = previousArea;
			
			previousArea = Singleton<GlobalInformation>.instance.campainMap.areas[i];
		}
		
		for(int i = 0 ; i < Singleton<GlobalInformation>.instance.campainMap.areas.Count ; i++)
		{
			if(Singleton<GlobalInformation>.instance.campainMap.areas[i].previousArea == null)
			{
				areas[i].button.interactable = true;
			}
			else 
			{
				if(Singleton<GlobalInformation>.instance.campainMap.areas[i].previousArea.isAreaComplete())
				{
					areas[i].button.interactable = true;
				}
				else
				{
					areas[i].button.interactable = false;
				}
			}
		}
	}
	
	public void Back()
	{
		// From an area view Back returns to the map; from the map it leaves for the MainMenu
		// scene.
		if(currentlyActiveState != map)
		{
			ShowArea(-1);
		}
		else
		{
			OnScreenConsole.g.Write("MapUI: Back - MainMenu");
			Application.LoadLevel("MainMenu");
		}
	}

}

/*
 * One campaign race with its mode, track, reward and bot settings; isDone and placement are the
 * progress fields SerializableNode stores next to id.
 */
using UnityEngine;

[System.Serializable]
public class Node
{	
	public int id;
	
	// UI Info
	public Sprite icon;
	
	// Game Info
	public GameMode mode;
	public bool isDone;
	public string track;
	public int reward;
	public int botmaxspeed;
	public int botupgradelevel;
	public int placement;
	
	public void UpdatePlacement(int i)
	{
		// Keeps the best value: placement 2 stays 2 after UpdatePlacement(1) and becomes 3 after
		// UpdatePlacement(3).
		if(i > placement)
		{
			placement = i;
		}
	}
	
	public void Complete()
	{
		isDone = true;
		
		Singleton<MapUI>.instance.Save();
	}
}

[System.Serializable]
public class SerializableNode
{
	public int id;
	public bool isDone;
	public int placement;
}

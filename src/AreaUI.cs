/*
 * Fills one campaign area's screen by binding each Node to the NodeUI at the same index. A node is
 * shown only when the node with the previous id is done or absent, and once every node is done,
 * all star images get one tier sprite from the summed placements.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AreaUI : MonoBehaviour 
{
	public Button button;
	public List<NodeUI> nodes;
	public Area area;
	public Image[] stars;
	
	public void Setup(Area a)
	{
		int score = 0;
		area = a;
		for(int i = 0 ; i < a.nodes.Count ; i++)
		{
			NodeUI node = nodes[i];
			node.transform.parent = gameObject.transform;
			node.Setup(a.nodes[i]);
			Node previous = a.GetPreviousNode(a.nodes[i].id);
			if(previous != null)
			{
				if(previous.isDone)
				{
					node.gameObject.SetActive(true);
				}
				else
				{
					node.gameObject.SetActive(false);
				}
			}
			else
			{
				node.gameObject.SetActive(true);
			}
			
			// Example: placements 3, 3 and 2 sum to 8, which is above 5 but not above 10, so every
			// star becomes silver.
			score += node.node.placement;
		}
		
		if(area.isAreaComplete())
		{
			for(int i = 0 ; i < stars.Length ; i++)
			{
				stars[i].gameObject.SetActive(true);
				if(score > 10)
				{
					stars[i].sprite = Singleton<MapUI>.instance.goldStar;
				}
				else if(score > 5)
				{
					stars[i].sprite = Singleton<MapUI>.instance.silverStar;
				}
				else
				{
					stars[i].sprite = Singleton<MapUI>.instance.bronzeStar;
				}
			}
		}
	}
}

/*
 * Shows one campaign node on the map and starts its race. Setup binds the Node, sets its icon and
 * lights as many of three stars as its placement. Select copies the node's race settings into
 * GlobalInformation, passes the track name through the LoadingLevel PlayerPrefs key and loads the
 * IntLoadingLevel scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeUI : MonoBehaviour 
{
	public Image iconLocation;
	public Button button;
	public Node node;
	public Image star1;
	public Image star2;
	public Image star3;
	
	public void Setup(Node n)
	{
		// Stars are found by child name, so the hierarchy needs StarSystem with children Star1 to
		// Star3.
		Transform starSystem = gameObject.transform.FindChild("StarSystem");
		star1 = starSystem.FindChild("Star1").GetComponent<Image>();
		star2 = starSystem.FindChild("Star2").GetComponent<Image>();
		star3 = starSystem.FindChild("Star3").GetComponent<Image>();
		
		node = n;
		iconLocation.sprite = n.icon;
		// Placement 0 to 3 lights that many stars; any other value leaves the sprites unchanged.
		switch(node.placement)
		{
		case 0:
			star1.sprite = Singleton<MapUI>.instance.turnedOffStar;
			star2.sprite = Singleton<MapUI>.instance.turnedOffStar;
			star3.sprite = Singleton<MapUI>.instance.turnedOffStar;
			break;
		case 1:
			star1.sprite = Singleton<MapUI>.instance.turnedOnStar;
			star2.sprite = Singleton<MapUI>.instance.turnedOffStar;
			star3.sprite = Singleton<MapUI>.instance.turnedOffStar;
			break;
		case 2:
			star1.sprite = Singleton<MapUI>.instance.turnedOnStar;
			star2.sprite = Singleton<MapUI>.instance.turnedOnStar;
			star3.sprite = Singleton<MapUI>.instance.turnedOffStar;
			break;
		case 3:
			star1.sprite = Singleton<MapUI>.instance.turnedOnStar;
			star2.sprite = Singleton<MapUI>.instance.turnedOnStar;
			star3.sprite = Singleton<MapUI>.instance.turnedOnStar;
			break;
		}
		
		
	}
	
	public void Select()
	{
		// The area id comes from the AreaUI currently shown by MapUI, so Select must run from an
		// open area view.
		Singleton<GlobalInformation>.instance.campainAreaId = Singleton<MapUI>.instance.currentlyActiveState.GetComponent<AreaUI>().area.id;
		Singleton<GlobalInformation>.instance.campainNodeId = node.id;
		Singleton<GlobalInformation>.instance.bonusReward = node.reward;
		Singleton<GlobalInformation>.instance.SelectedGameMode = node.mode;
		Singleton<GlobalInformation>.instance.SinglePlayer = true;
		Singleton<BackgroundMusic>.instance.gameObject.SetActive(false);
		PlayerPrefs.SetString("LoadingLevel", node.track);

		// Saving comes before LoadLevel, so the chosen values are stored before this scene
		// unloads.
		Singleton<GlobalInformation>.instance.SaveMyValues();
		OnScreenConsole.g.Write("NodeUI: Select - IntLoadingLevel - " + node.track);
		Application.LoadLevel("IntLoadingLevel");
	}
}

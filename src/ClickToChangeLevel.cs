/*
 * Makes a GUIText clickable: pointing at it tints it yellow, moving away restores white, and
 * clicking loads the scene named in SceneToChangeTo.
 */
using UnityEngine;

public class ClickToChangeLevel : MonoBehaviour {
	public string SceneToChangeTo; 
	void OnMouseDown()
	{
		Application.LoadLevel(SceneToChangeTo);
	}
	
	void OnMouseEnter(){
		GetComponent<GUIText>().color = new Color(1, 1, 0, 1);
	}
	void OnMouseExit(){
		GetComponent<GUIText>().color = new Color(1, 1, 1, 1);
	}

}

/*
 * Fades a character's image to 10% opacity until that character is purchased, and shows it fully
 * once bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharID : MonoBehaviour {
	public eCharacters myID;
	public string charInfo;

	public void SetupInit() {
		Setup();
	}

	public void Setup() {
		Color alphaChange = GetComponent<Image>().color;
		alphaChange.a = CustomizationManager.instance.GetCharacter(myID).isPurchased ? 1f : 0.1f;
		GetComponent<Image>().color = alphaChange;
	}
}

/*
 * Base for shop rows that can be bought or used: subclasses compute cost, buy, use and finish a
 * purchase, and this class swaps the buy and use buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class CustomizationUI : MonoBehaviour {

	public Text 		price;
	public Button 		buyButton;
	public Button 		useButton;
	public Image 		icon;
	
	public int 			cost;
	
	public abstract void CompletePurchase ();
	public abstract void UpdatePriceTotal ();
	public abstract void Use();
	public abstract void Buy();
	
	/// <summary>
	/// When true (owned), only the use button is shown and the price text is cleared; when false,
	/// the buy button returns but the price text is left as the last UpdatePriceTotal set it.
	/// </summary>
	public void UpdateBuyUseStatus (bool condition) {
	
		if(condition) {
			buyButton.gameObject.SetActive(false);
			useButton.gameObject.SetActive(true);
			price.text = string.Empty;
		} else {
			buyButton.gameObject.SetActive(true);
			useButton.gameObject.SetActive(false);
		}
	}
}

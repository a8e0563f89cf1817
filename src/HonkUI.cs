/*
 * One honk entry in the shop. Setup binds a honk and fills the title, description, icon and price.
 * Buy checks the silver balance, registers this row as MenuLogic's pending callback and opens the
 * confirm popup. MenuLogic later calls CompletePurchase, and Use through its equip callback. Use
 * and UpdateText key the equipped honk by name for each character in GlobalInformation.
 */
using UnityEngine;
using UnityEngine.UI;

public class HonkUI : CustomizationUI {
	
	public Text 		title;
	public Text 		description;
	
	/// <summary>
	/// Assigned only in Setup, so Setup must run before any other member that reads it.
	/// </summary>
	private Honk 		honk;
	public Text			useEquiptText;
	public Sprite		equippedSprite;
	public Sprite		changeSprite;
	
	/// <summary>
	/// Plays the bound honk's clip through an AudioSource on this same GameObject.
	/// </summary>
	public void Test() {
		GetComponent<AudioSource>().PlayOneShot(honk.soundClip);
	}
	
	public void Setup(Honk honk) {
		this.honk 				= honk;
	
		title.text				= SmartLocalization.LanguageManager.Instance.GetTextValue(honk.name);
		description.text		= SmartLocalization.LanguageManager.Instance.GetTextValue(honk.description);
		icon.sprite				= honk.icon;
		
		// Sets cost and toggles the buy and use buttons for the new honk.
		UpdatePriceTotal();
	}
	
	/// <summary>
	/// Affordability is checked here, but coins are spent only in CompletePurchase once the player
	/// confirms.
	/// </summary>
	public override void Buy() {
		if(MenuLogic.Instance.HaveSilverToSpend(honk.price))
         {			
			// Makes MenuLogic.Buy route the confirmed purchase, and EquiptCallback route the
			// equip, back to this row.
			MenuLogic.Instance.toCallback = this;
			MenuLogic.Instance.LoadConfirmPurchaseToggle();
		} else {
			MenuLogic.Instance.SilverCoinsErrorPopup.SetActive(true);
		}
        Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Forward);
	}
	
    public override void Use()
    {
        // The choice is stored per character index, so each character keeps its own honk.
        Singleton<GlobalInformation>.instance.HonkSound[Singleton<GlobalInformation>.instance.SelectedCharacter] = this.honk.name;
        Singleton<GlobalInformation>.instance.SaveMyValues();

        // Refreshes every honk row's equip label, not just this one, so the previously equipped
        // row loses its "Equipped" state.
        Singleton<SetUpHonks>.instance.UpdateTexts();
        Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Forward);
    }
	
	/// <summary>
	/// Cost is the honk price while it is unowned and 0 once owned. For example, an unowned honk
	/// priced 200 gives cost 200 and the text "Price" formatted with 200. An owned one gives 0, and
	/// UpdateBuyUseStatus(true) then clears the text.
	/// </summary>
	public override void UpdatePriceTotal() {
		cost 					= 0;
		
		if(!honk.isPurchased) {
			cost += honk.price;
		}
		
		price.text 				= string.Format( SmartLocalization.LanguageManager.Instance.GetTextValue("Price"), cost);
		
		UpdateBuyUseStatus(honk.isPurchased);
		
	}
	
	public override void CompletePurchase ()
    {
		// This guard keeps a repeated confirmation from charging twice for a honk already owned.
		if(!honk.isPurchased) {
			MenuLogic.Instance.SpendSilverCoins(honk.price);
			honk.Purchase();
			
			UpdatePriceTotal();			
			// Prompts the player to equip. Accepting reaches Use through MenuLogic.EquiptCallback.
			MenuLogic.Instance.doYouWantToEquipScreen.SetActive(true);

            Singleton<UnityAnalytics>.instance.FreemiumItemPurchase("Honks", this.title.text);
		}
	}
	
	public void UpdateText() {
        // Compares names, so two honks sharing a name would both show as equipped.
        string text = Singleton<GlobalInformation>.instance.HonkSound[Singleton<GlobalInformation>.instance.SelectedCharacter];
        if (text == this.honk.name)
        {
			useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equipped");
			useButton.image.sprite = equippedSprite;
		} else {
			useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equip");
			useButton.image.sprite = changeSprite;
		}
	}
}

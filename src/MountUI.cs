/*
 * Shop panel for the selected character's mount and mount skin. Refresh loads the saved pair. The
 * next and previous methods move through mounts or skins, and each move recomputes cost, buttons,
 * equip label and lock overlay. Buying pays for whichever of the two is unowned. Use stores both
 * names per character in GlobalInformation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MountUI : CustomizationUI {

	public Mount 		selectedMount;
	public MountSkin 	selectedMountSkin;
	
	public GameObject	padLock;
	public GameObject	cartIcon;
	
	public Text			useEquiptText;
	public Sprite		equippedSprite;
	public Sprite		changeSprite;
	
	public void Start () {
		// Looked up by scene name, which replaces any values set in the inspector.
		padLock = GameObject.Find("padLock");
		cartIcon = GameObject.Find("cartIcon");
		
		padLock.SetActive(false);
		cartIcon.SetActive(false);
		
		Refresh();
	}
	
	public void SelectNextMount() {
		
		selectedMount 	= CustomizationManager.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetNextMount(selectedMount.name);
		// Looks for a skin on the new mount with the same name as the current skin.
		selectedMountSkin 	= selectedMount.GetSkin( selectedMountSkin.name );
		
		icon.sprite			= selectedMountSkin.iconImage;

		UpdatePriceTotal();
		
		// The entry counts as owned only when both the mount and the skin are purchased.
		UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		
		UpdateText();
		cartImageEffects ();
	}
	
	public void SelectPrevMount () {
		
		selectedMount 	= CustomizationManager.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetPrevMount(selectedMount.name);
		selectedMountSkin 	= selectedMount.GetSkin( selectedMountSkin.name );

		icon.sprite			= selectedMountSkin.iconImage;
		
		UpdatePriceTotal();
		
		UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		
		UpdateText();
		cartImageEffects ();
	}
	
	public void SelectNextMountSkin() {
		selectedMountSkin 	= selectedMount.GetNextSkin(selectedMountSkin.name);
		icon.sprite			= selectedMountSkin.iconImage;
		UpdatePriceTotal();
		UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		
		UpdateText();
		cartImageEffects ();
	}
	
	public void SelectPrevMountSkin () {
		
		selectedMountSkin 	= selectedMount.GetPrevSkin(selectedMountSkin.name);
		icon.sprite			= selectedMountSkin.iconImage;
		UpdatePriceTotal();
		UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		
		UpdateText();
		cartImageEffects ();
	}
	/// <summary>
	/// An unowned pair dims the icon's RGB to 0.3 and shows the padlock and cart. Alpha is kept as
	/// it was.
	/// </summary>
	public void cartImageEffects ()
    {
		Color alpha = this.icon.color;
			
		if(selectedMountSkin.isPurchased && selectedMount.isPurchased) {
			alpha.r 		= 1.0f;
			alpha.g 		= 1.0f;
			alpha.b 		= 1.0f;
			padLock.SetActive(false);
			cartIcon.SetActive(false);
			
		}
        else 
        {
			alpha.r = 0.3f;
			alpha.g = 0.3f;
			alpha.b = 0.3f;
			padLock.SetActive(true);
			cartIcon.SetActive(true);
		}
		
		this.icon.color = alpha;
	}

	public void Refresh () {
		
		// Reads the mount and skin names saved for the current character index, so
		// MenuLogic.RefreshOnCharChange shows the new character's saved pair.
		selectedMount		= CustomizationManager.instance.GetCharacter (Singleton<GlobalInformation>.instance.SelectedCharacter).GetMount(Singleton<GlobalInformation>.instance.SelectedMount [ Singleton<GlobalInformation>.instance.SelectedCharacter ]);
		selectedMountSkin 	= selectedMount.GetSkin(Singleton<GlobalInformation>.instance.SelectedSkin [ Singleton<GlobalInformation>.instance.SelectedCharacter ]);
		icon.sprite			= selectedMountSkin.iconImage;
		
		UpdatePriceTotal();	

		UpdateText();		
		UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
	}

	
	public override void CompletePurchase () {
		
		// Mount and skin are charged separately, and only for the unowned ones. For example, an
		// unowned mount at 300 with an unowned skin at 100 makes two spends totaling 400, matching
		// the cost UpdatePriceTotal shows.
		if(!selectedMount.isPurchased) {
			MenuLogic.Instance.SpendSilverCoins(selectedMount.price);
			selectedMount.Purchase();
			UpdatePriceTotal();
			UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		}
		
		if(!selectedMountSkin.isPurchased) {
			MenuLogic.Instance.SpendSilverCoins(selectedMountSkin.price);
			selectedMountSkin.Purchase();
			UpdatePriceTotal();
			UpdateBuyUseStatus (selectedMountSkin.isPurchased && selectedMount.isPurchased);
		}
		
		// Shown even when both were already owned, since it sits outside the two guards.
		MenuLogic.Instance.doYouWantToEquipScreen.SetActive(true);
		
	}
	
	/// <summary>
	/// Cost adds the prices of whichever parts are unowned. For example, an owned mount with an
	/// unowned skin at 100 gives 100, and 0 shows "Owned".
	/// </summary>
	public override void UpdatePriceTotal () {
		cost = 0;
		
		if(!selectedMount.isPurchased) {
			cost += selectedMount.price;
		}
			
		if(!selectedMountSkin.isPurchased) {
			cost += selectedMountSkin.price;
		}
		
		price.text = cost > 0 ? string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Price"), cost) 
                      : SmartLocalization.LanguageManager.Instance.GetTextValue("Owned");
		UpdateText();
	}
	
	public override void Use () {

        Singleton<GlobalInformation>.instance.SelectedMount[Singleton<GlobalInformation>.instance.SelectedCharacter] = this.selectedMount.name;
        Singleton<GlobalInformation>.instance.SelectedSkin[Singleton<GlobalInformation>.instance.SelectedCharacter] = this.selectedMountSkin.name;
        Singleton<GlobalInformation>.instance.SaveMyValues();
		UpdateText();
	}
	
	/// <summary>
	/// Leaves the affordability check to MenuLogic.SkinPurchaseSet, which reads the cost set by
	/// UpdatePriceTotal.
	/// </summary>
	public override void Buy () {
		MenuLogic.Instance.toCallback = this;
		MenuLogic.Instance.SkinPurchaseSet();
		UpdateText();
	} 
	
	public void UpdateText ()
    {
        // Shows "Equipped" only when both the skin name and the mount name match those saved for
        // the selected character.
        if (this.selectedMountSkin.name == Singleton<GlobalInformation>.instance.SelectedSkin[Singleton<GlobalInformation>.instance.SelectedCharacter] &&
            this.selectedMount.name == Singleton<GlobalInformation>.instance.SelectedMount[Singleton<GlobalInformation>.instance.SelectedCharacter])
        {
			useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equipped");
			useButton.image.sprite = equippedSprite;
		} else {
			useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equip");
			useButton.image.sprite = changeSprite;
		}
	}
}

/*
 * One weapon row of the customization menu. Setup finds the character's Weapon by the powerup's
 * title and shows localized text and the price. Buy checks the silver balance, registers this row
 * as MenuLogic's callback and opens the confirmation. CompletePurchase spends the price and marks
 * the weapon bought. Use equips the weapon and refreshes every row's label.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WeaponUI : CustomizationUI
{
    public Weapon weapon;
    public PowerUp powerup;

    public Text title;
    public Text description;

    public Text useEquiptText;

	public Sprite equippedSprite;
	public Sprite changeSprite;
    public void Setup(PowerUp powerup, int character)
	{
		// The powerup's Title is used both as the weapon lookup key and as a localization key.
		weapon = Singleton<CustomizationManager>.instance.GetCharacter(character).GetWeapon(powerup.Title);

        this.powerup = powerup;
		title.text = LanguageManager.Instance.GetTextValue(powerup.Title);
		description.text = LanguageManager.Instance.GetTextValue(powerup.Description);
		this.icon.sprite = powerup.UIgraphic;

		UpdatePriceTotal();
	}

    /// <summary>
    /// Needs the powerup field already set, because the text comes from it. This overload shows the
    /// raw powerup text without localization.
    /// </summary>
    public void Setup(Weapon weapon)
    {
        this.weapon = weapon;
        title.text = powerup.Title;
        description.text = powerup.Description;
        this.icon.sprite = powerup.UIgraphic;

        UpdatePriceTotal();
    }

    public override void CompletePurchase()
    {
		// The guard makes a repeated call do nothing: no second charge and no second purchase.
		if(!weapon.isPurchased)
		{
			MenuLogic.Instance.SpendSilverCoins(weapon.price);
			weapon.Purchase();
			UpdatePriceTotal();
			// This opens the equip prompt right after buying.
			MenuLogic.Instance.doYouWantToEquipScreen.SetActive(true);
            
            Singleton<UnityAnalytics>.instance.FreemiumItemPurchase("Weapons", title.text);
		}
    }
	
	/// <summary>
	/// Updates the colour and price of the buy button.
	/// </summary>
	public override void UpdatePriceTotal()
	{
        // A purchased weapon shows a cost of 0. An unbought one shows weapon.price, inserted into
        // the localized "Price" format string.
        cost = 0;

        if (!weapon.isPurchased)
            cost = weapon.price;
        
        price.text = (string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("Price"), cost));
	
		UpdateBuyUseStatus(weapon.isPurchased);
	}
	
	/// <summary>
	/// Equips the weapon for this powerup's type. All rows then refresh, so the row that was
	/// equipped before switches back to "Equip".
	/// </summary>
	public override void Use()
	{
        Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).SetWeapon(powerup.TypeOfPowerup, weapon);
		Singleton<SetUpWeapons>.instance.UpdateTexts();
	}

    public override void Buy()
    {
		// With too little silver, the error popup opens instead of the confirmation. The forward
		// sound plays either way.
		if(MenuLogic.Instance.HaveSilverToSpend(weapon.price))
		{
        	MenuLogic.Instance.toCallback = this;
        	MenuLogic.Instance.LoadConfirmPurchaseToggle();
        }
        else
        {
            MenuLogic.Instance.SilverCoinsErrorPopup.SetActive(true);
        }
		Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Forward);

    }

	public void UpdateText()
	{
		// The equip state comes from comparing the equipped weapon's name with this row's weapon
		// name.
		string name = Singleton<CustomizationManager>.instance.GetCharacter(Singleton<GlobalInformation>.instance.SelectedCharacter).GetEquiptWeapon(powerup.typeOfPowerup).value;
		if(name == weapon.name)
		{
			 useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equipped");
			 useButton.image.sprite = equippedSprite;
            Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Forward);
        }
		else
		{
			useEquiptText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Equip");
			useButton.image.sprite = changeSprite;
		}

	}
}

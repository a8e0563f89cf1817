/*
 * One weapon upgrade row. SetUp binds a powerup and a character to that character's WeaponUpgrade.
 * UpdatePriceTotal draws progress as rank over rank count and either offers the next rank's cost
 * or shows a disabled, fully upgraded button. Buy registers this row with MenuLogic.
 * CompletePurchase charges, adds a rank and refreshes every row.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

public class WeaponUpgradeUI : CustomizationUI
{
    public Text title;
    public Image progressBarBG;
    public Image progressBar;
	public PowerUp mypower;

    private eCharacters belongTo;
    public WeaponUpgrade weaponUpgrade;

	public Sprite upgrade;
	public Sprite fullyUpgrade;

    /// <summary>
    /// Reads the next rank's cost live. The cost field holds the value set by the last
    /// UpdatePriceTotal.
    /// </summary>
    public int Cost { get { return weaponUpgrade.GetCost(weaponUpgrade.currentRank); } }

    private float upgradeButtonFade = 2.0f;

    public float fadeUpgradeButton = 1.0f;

    public void SetUp(PowerUp power, int charId)
    {
        mypower = power;

        title.text = LanguageManager.Instance.GetTextValue(power.Title); 
        this.icon.sprite = power.UIgraphic;
        SetUp(charId);
    }

	/// <summary>
	/// Needs mypower from the other overload, because the upgrade is looked up by that powerup's
	/// type.
	/// </summary>
	public void SetUp(int charId)
	{
        belongTo =(eCharacters)charId;
        weaponUpgrade = Singleton<CustomizationManager>.instance.GetCharacter(belongTo).GetWeaponUpgrade (mypower.TypeOfPowerup);
        UpdatePriceTotal ();
	}

    public override void CompletePurchase()
    {
        // Charges the cost field, so UpdatePriceTotal must have run for the current rank before
        // this.
        MenuLogic.Instance.SpendSilverCoins(cost);
        weaponUpgrade.AddRank(belongTo);
        UpdatePriceTotal();
        Singleton<SetUpWeaponUpgrades>.instance.Refresh();
        Singleton<UnityAnalytics>.instance.FreemiumItemPurchase("Upgrades", title.text);
    }

    public override void UpdatePriceTotal()
    {
        // For example, rank 2 of 4 fills 0.5 and offers rank 2's cost. At rank 4 of 4 the value is
        // exactly 1 and the row shows as fully upgraded.
        float completition = (float)weaponUpgrade.currentRank / weaponUpgrade.ranks.Count;
        this.progressBar.fillAmount = completition;

        if (completition != 1)
        {
            cost = weaponUpgrade.GetCost(weaponUpgrade.currentRank);
			price.text = LanguageManager.Instance.GetTextValue("Upgrade") + "\n" + Cost.ToString();
			buyButton.image.sprite = upgrade;
			buyButton.interactable = true;
        }
        else
        {
			price.text = LanguageManager.Instance.GetTextValue("All Upgraded");
			this.buyButton.interactable = false;
			buyButton.image.sprite = fullyUpgrade;
            // When fully upgraded, the button's colour multiplier becomes 2 and its alpha is set
            // to fadeUpgradeButton.
            ColorBlock b = buyButton.colors;
            b.colorMultiplier = upgradeButtonFade;
            buyButton.colors = b;
            Color c = buyButton.image.color;
            c.a = fadeUpgradeButton;
            buyButton.image.color = c;
        }
    }

    public override void Use()
    {

    }

    public override void Buy()
    {
        // The confirmation is opened through SkinPurchaseSet. The silver balance is not checked
        // here.
        MenuLogic.Instance.toCallback = this;
        MenuLogic.Instance.SkinPurchaseSet();

        Singleton<MenuSFXController>.instance.PlaySound((int)MenuSFXCall.Forward);
    }
}

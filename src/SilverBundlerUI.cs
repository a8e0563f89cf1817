/*
 * Shows one coin pack in the store and buys it. Setup fills the icon, localized texts and platform
 * price. Buy starts a platform purchase with CompletePurchase as its callback, which credits and
 * saves the coins, refreshes the menu's coin text and reports the sale to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

using SmartLocalization;

public class SilverBundlerUI : MonoBehaviour {

	public SilverBundle silverBundle;
	public Image icon;

	public Text title;
	public Text description;
	public Text price;

	public void Setup(SilverBundle sbundle)
	{
		silverBundle = sbundle;

		icon.sprite = silverBundle.icon;
		// The bundle's name and description are localization keys, not display text.
		title.text = LanguageManager.Instance.GetTextValue(silverBundle.name);
		description.text = LanguageManager.Instance.GetTextValue(silverBundle.description);
        price.text = PlatformManager.instance.GetPriceFor(silverBundle.id); 
	}

	public void Buy()
	{
        PlatformManager.instance.Purchase(silverBundle.id, CompletePurchase);
	}

	public void CompletePurchase()
	{
		GlobalInformation.instance.SilverCoins += silverBundle.coinsGained;
		GlobalInformation.instance.SaveMyValues();
		MenuLogic.Instance.UpdateSilverText();

		// Reports the localized title, a price of 0 and the coins granted to analytics.
		UnityAnalytics.instance.PremiumItemPurchase(title.text, 0, silverBundle.coinsGained);
	}
}

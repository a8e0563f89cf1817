/*
 * Shows a purchasable timed bonus and buys it through the platform store. Setup fills the
 * localized title and description, the icon and the store price from a Bonus. Buy starts the
 * purchase with CompletePurchase as callback, which extends the matching bonus end dates, saves
 * GlobalInformation and reports the purchase to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Bonus
{
	public string title;
	public string description;
	
	public string purchaseCode;
	
	public Sprite icon;
}

public class BonusesUI : CustomizationUI
{
	public Text title;
	public Text description;
	public Bonus bonus;
	
	public void Setup(Bonus bonus)
	{
		this.bonus = bonus;
		title.text = SmartLocalization.LanguageManager.Instance.GetTextValue(bonus.title);
		description.text = SmartLocalization.LanguageManager.Instance.GetTextValue(bonus.description);
		icon.sprite = bonus.icon;
		
		price.text = Singleton<PlatformManager>.instance.GetPriceFor(bonus.purchaseCode);
	}
	
	public override void Buy()
	{
		OnScreenConsole.g.Write("Purchase Code: " + bonus.purchaseCode);
		Debug.Log("Purchase Code: " + bonus.purchaseCode);
		Singleton<PlatformManager>.instance.Purchase(bonus.purchaseCode, CompletePurchase);
	}
	
	public override void Use(){}
	
	public override void UpdatePriceTotal(){}
	
	public override void CompletePurchase()
	{
		// Each bonus lasts seven days counted from midnight today, not from now; SuperTune sets
		// both end dates, and an unknown code changes no date but is still saved and reported.
		switch(bonus.purchaseCode)
		{
		case "LuckyCharm":
		Singleton<GlobalInformation>.instance.luckyCharmBonusEndDate = System.DateTime.Today.AddDays(7.0f);
			break;
		case "DoubleReward":
			Singleton<GlobalInformation>.instance.doublePerformanceBonusEndDate = System.DateTime.Today.AddDays(7.0f);
			break;
		case "SuperTune":
			Singleton<GlobalInformation>.instance.luckyCharmBonusEndDate = System.DateTime.Today.AddDays(7.0f);
			Singleton<GlobalInformation>.instance.doublePerformanceBonusEndDate = System.DateTime.Today.AddDays(7.0f);
			break;
		default: break;
		}
		Singleton<GlobalInformation>.instance.SaveMyValues();
		Singleton<UnityAnalytics>.instance.PremiumItemPurchase(bonus.purchaseCode,cost, 0);
	}
}

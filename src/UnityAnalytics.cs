// The game's analytics events: the analytics service is not rebuilt here (a plain stand-in), so each event is only logged.
using UnityEngine;

public class UnityAnalytics : Singleton<UnityAnalytics> {

	public void FreemiumItemPurchase(string category, string item) {
		Debug.Log("UnityAnalytics: FreemiumItemPurchase - " + category + " - " + item);
	}

	public void PremiumItemPurchase(string item, decimal price, int coins) {
		Debug.Log("UnityAnalytics: PremiumItemPurchase - " + item + " - " + price + " - " + coins);
	}
}

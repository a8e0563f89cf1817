/*
 * Keeps one object alive across scenes that passes notifications, rating, achievements, sharing
 * and store purchases on to the Platform library's Device and Store calls.
 */
using UnityEngine;
using Platform;

public class PlatformManager : Singleton<PlatformManager> {

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	public void CancelAllLocalNotification() {
		Device.CancelAllNotifications();
	}

	public void SetLocalNotification(int delaySeconds, bool sound, string message) {
		Device.ScheduleNotification(delaySeconds, sound, message);
	}

	public void AskForRate() {
		Device.AskForRate();
	}

	public void ShowAchievUI() {
		Device.ShowAchievements();
	}

	public string GetPriceFor(string productCode) {
		return Store.GetPrice(productCode);
	}

	public void Purchase(string productCode, System.Action onPurchased) {
		Store.Purchase(productCode, onPurchased);
	}

	public void PostNativeScreenshot(System.Action onPosted) {
		// The share text is fixed; onPosted is handed on to the share call.
		Device.Share("Screenshot from Beasty Kart", onPosted);
	}
}

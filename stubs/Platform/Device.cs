// Stand-in for the phone platform: local notifications, the rate-this-app prompt, the achievements screen and the share sheet, kept on this machine; what the phone would show is printed, one line each.
using System;
using System.Collections.Generic;

namespace Platform {
	public class LocalNotification {
		public int delaySeconds;
		public bool sound;
		public string message;
	}

	public static class Device {
		public static readonly List<LocalNotification> Notifications = new List<LocalNotification>();
		public static readonly List<string> SharedPosts = new List<string>();
		public static int RatePromptsShown;
		public static int AchievementScreensShown;

		public static void ScheduleNotification(int delaySeconds, bool sound, string message) {
			Notifications.Add(new LocalNotification { delaySeconds = delaySeconds, sound = sound, message = message });
			Console.WriteLine("phone: notification in " + delaySeconds + " s: " + message);
		}

		public static void CancelAllNotifications() {
			Notifications.Clear();
		}

		public static void AskForRate() {
			RatePromptsShown++;
			Console.WriteLine("phone: rate prompt");
		}

		public static void ShowAchievements() {
			AchievementScreensShown++;
			Console.WriteLine("phone: achievements screen");
		}

		public static void Share(string post, System.Action onPosted) {
			SharedPosts.Add(post);
			Console.WriteLine("phone: share: " + post);
			onPosted();
		}
	}
}

// Stand-in for the Facebook SDK for Unity: signs in a local user and keeps feed posts on this machine.
using System.Collections.Generic;

public delegate void FacebookDelegate(FBResult result);

public static class FB {
	public static bool IsInitialized { get { return true; } }
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get; private set; }
	public static readonly List<string> Posts = new List<string>();

	public static void ActivateApp() {
	}

	/// <summary>
	/// Logs in at once and calls back synchronously, with no login dialog, unlike the SDK.
	/// </summary>
	public static void Login(string scope, FacebookDelegate callback) {
		IsLoggedIn = true;
		UserId = "local-user";
		callback(new FBResult("logged in " + UserId + " (" + scope + ")"));
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "", string linkDescription = "",
			string picture = "", string mediaSource = "", string actionName = "", string actionLink = "", string reference = "",
			Dictionary<string, string[]> properties = null, FacebookDelegate callback = null) {
		string post = linkName + ": " + linkDescription + " " + link;
		Posts.Add(post);
		if (callback != null)
			callback(new FBResult(post));
	}
}

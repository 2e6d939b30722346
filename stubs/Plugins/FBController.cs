// Stand-in for the Facebook controller: login answers with this machine's user name; a feed post is printed.
using System;

public class FBController {
	static FBController _instance;

	/// <summary>Raised with the user's name when a login succeeds.</summary>
	public Action<string> userName;

	public static FBController Instance() {
		return _instance ?? (_instance = new FBController());
	}

	/// <summary>Logs in at once as this machine's user.</summary>
	public void CallFBLogin() {
		string name = Environment.UserName;
		Console.WriteLine("[facebook] logged in as " + name);
		if (userName != null)
			userName(name);
	}

	public void CallFBFeed(string text) {
		Console.WriteLine("[facebook] post: " + text);
	}
}

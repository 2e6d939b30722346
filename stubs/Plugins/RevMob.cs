// Stand-in for the RevMob ads SDK: a session that makes a banner holding no ad; its show and hide are printed.
using System;
using System.Collections.Generic;

public class RevMob {

	public enum Position { Top }

	RevMob() {
	}

	/// <summary>Starts the session; the app ids are not used.</summary>
	public static RevMob Start(Dictionary<string, string> appIds) {
		return new RevMob();
	}

	public RevMobBanner CreateBanner(Position position, int x, int y, int width, int height) {
		return new RevMobBanner();
	}
}

public class RevMobBanner {

	public void Show() {
		Console.WriteLine("[ads] banner shown");
	}

	public void Hide() {
		Console.WriteLine("[ads] banner hidden");
	}

	public void Release() {
	}
}

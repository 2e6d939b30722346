// Stand-in for the Chartboost ads SDK: holds no ads, so more-apps is never cached; show calls only print.
using System;

namespace ChartboostSDK {

	/// <summary>A named place in the app where an ad may show.</summary>
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");

		readonly string name;

		CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}

	public static class Chartboost {
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;

		public static bool hasMoreApps(CBLocation location) {
			return false;
		}

		/// <summary>No ads are had, so nothing gets cached and didCacheMoreApps is never raised.</summary>
		public static void cacheMoreApps(CBLocation location) {
			Console.WriteLine("[ads] more apps requested for " + location + ": none");
		}

		public static void showInterstitial(CBLocation location) {
			Console.WriteLine("[ads] no interstitial to show at " + location);
		}

		/// <summary>Nothing shows, so the more-apps page counts as closed at once (didCloseMoreApps is raised).</summary>
		public static void showMoreApps(CBLocation location) {
			Console.WriteLine("[ads] no more apps to show at " + location);
			if (didCloseMoreApps != null)
				didCloseMoreApps(location);
		}
	}
}

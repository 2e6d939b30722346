// Stand-in for the Chartboost ads SDK: holds no ads, so more-apps is never cached and nothing shows.
using System;

namespace ChartboostSDK {

	/// <summary>A place in the app where an ad may show.</summary>
	public class CBLocation {
		public static readonly CBLocation Default = new CBLocation();
	}

	public static class Chartboost {
		public static event Action<CBLocation> didCacheMoreApps;
		public static event Action<CBLocation> didCloseMoreApps;

		public static bool hasMoreApps(CBLocation location) {
			return false;
		}

		/// <summary>No ads are had, so nothing gets cached and didCacheMoreApps is never raised.</summary>
		public static void cacheMoreApps(CBLocation location) {
		}

		public static void showInterstitial(CBLocation location) {
		}

		/// <summary>No ads are had: nothing shows and nothing is raised.</summary>
		public static void showMoreApps(CBLocation location) {
		}
	}
}

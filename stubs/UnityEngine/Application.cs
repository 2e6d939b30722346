// Stand-in for the engine's Application, Screen, Handheld and Resources (UnityEngine): scene loads, paths, language, network state.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine {
	/// <summary>The languages the game has tables for, valued as in the engine; any other is Unknown.</summary>
	public enum SystemLanguage { English = 10, German = 15, Romanian = 29, Spanish = 34, Unknown = 40 }

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork = 2 }

	public static class Application {
		/// <summary>Swaps the scene at the end of the frame, keeping DontDestroyOnLoad objects.</summary>
		public static void LoadLevel(int index) { EngineHost.RequestLoad(index, null); }
		/// <summary>Like LoadLevel, once allowSceneActivation is true; the operation is done after the swap.</summary>
		public static AsyncOperation LoadLevelAsync(int index) {
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(index, op);
			return op;
		}
		public static int loadedLevel { get { return EngineHost.loadedLevel; } }

		/// <summary>$PERSISTENT_DATA_PATH, else ~/.swimgame; created when missing.</summary>
		public static string persistentDataPath {
			get {
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".swimgame");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>The language of $LANG (such as de_DE.UTF-8), Unknown when none matches.</summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				string code = new string(lang.TakeWhile(char.IsLetter).ToArray()).ToLowerInvariant();
				if (code.Length < 2 || code.Length > 3) return SystemLanguage.Unknown;
				try {
					string english = new CultureInfo(code).EnglishName.Split(' ')[0];
					SystemLanguage l;
					if (Enum.TryParse(english, out l)) return l;
				} catch (CultureNotFoundException) { }
				return SystemLanguage.Unknown;
			}
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { EngineHost.QuitRequested = true; }
		public static int targetFrameRate { get; set; }

		/// <summary>Local network when any non-loopback interface is up.</summary>
		public static NetworkReachability internetReachability {
			get {
				try {
					foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
						if (n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
							return NetworkReachability.ReachableViaLocalAreaNetwork;
				} catch (NetworkInformationException) { }
				return NetworkReachability.NotReachable;
			}
		}
	}

	/// <summary>The screen in pixels.</summary>
	public static class Screen {
		public static int width { get; } = 1024;
		public static int height { get; } = 768;
	}

	public enum AndroidActivityIndicatorStyle { Small = 2 }

	/// <summary>The device's activity indicator: nothing to show on a console.</summary>
	public static class Handheld {
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public static class Resources {
		/// <summary>Nothing to unload: an operation that is already done.</summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}

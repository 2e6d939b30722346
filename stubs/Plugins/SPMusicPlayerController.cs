// Stand-in for the device's music player: keeps whether its music plays; opening the picker is printed and starts its music.
using System;

public static class SPMusicPlayerController {
	static bool playing;

	public static bool IsMusicPlaying() {
		return playing;
	}

	/// <summary>The picker is printed and the device's music then counts as playing.</summary>
	public static void openPicker() {
		Console.WriteLine("[music] picker opened; device music playing");
		playing = true;
	}

	public static void StopPlay() {
		playing = false;
	}
}

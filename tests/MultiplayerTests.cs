/*
 * Checks hosting and joining between this in-process Game, which hosts, and child copies of the
 * program, which join. The two sides find each other on a broadcast port that Join picks free for
 * each test and passes through an environment variable. Copy wraps a child: it buffers its output
 * and polls it with "screen". Until advances this copy in 0.2-second steps between checks, so both
 * sides make progress. Join must run before Start, since Start expects the joined guests' names
 * and swimmers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>
/// Two copies on this machine: the game in this process hosts, a second copy of the program (a child
/// process fed typed commands) joins. While one waits for the other, this copy runs paced.
/// </summary>
public class MultiplayerTests
{
	/// <summary>
	/// Longer than 28 characters, so the host panel shows only its first 28 and the race label its
	/// first 19.
	/// </summary>
	const string GuestName = "GuestWhoseNameIsFarTooLongToShow";

	/// <summary>
	/// The second copy: `dotnet SwimGame.dll` with its own data folder and this test's broadcast port.
	/// </summary>
	sealed class Copy : IDisposable
	{
		readonly Process process;
		readonly StringBuilder output = new StringBuilder();
		/// <summary>
		/// Offset in output up to which Expect has already read; each Expect sees only text printed
		/// after the previous one.
		/// </summary>
		int mark;

		public Copy(string name)
		{
			var data = Folder(name);
			var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "SwimGame.dll")) {
				RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
			start.Environment["PERSISTENT_DATA_PATH"] = data;
			// Copies the port that Join placed in this process's environment, so Join must set it
			// before building any Copy.
			start.Environment["SWIM_BROADCAST_PORT"] = Environment.GetEnvironmentVariable("SWIM_BROADCAST_PORT");
			process = Process.Start(start);
			// Lines arrive on another thread, so every access to output takes its lock.
			process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
			process.BeginOutputReadLine();
		}

		public void Send(params string[] commands)
		{
			foreach (var command in commands)
				process.StandardInput.WriteLine(command);
			process.StandardInput.Flush();
		}

		/// <summary>
		/// Asks for the screen until it shows the text; returns what it printed meanwhile.
		/// </summary>
		public string Expect(string text, double seconds = 20)
		{
			string seen = "";
			// Each poll sends a new "screen" command and scans all output since mark. Until keeps
			// this copy running between polls, so the host answers the guest.
			Until(() => {
				Send("screen");
				lock (output)
					seen = output.ToString().Substring(mark);
				return seen.Contains(text);
			}, "the second copy to show " + text, seconds);
			// mark jumps to the current end, also skipping anything printed after the matching
			// text was read.
			lock (output)
				mark = output.Length;
			return seen;
		}

		public void Dispose()
		{
			// Kill(true) also ends the child's own child processes.
			process.Kill(true);
			process.WaitForExit(5000);
			process.Dispose();
		}
	}

	static string Folder(string playerName)
	{
		var data = Directory.CreateTempSubdirectory("swim").FullName;
		// Seeds the copy's PlayerPrefs.txt with a PlayerName entry, so the copy starts under that
		// name.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "s\tPlayerName\t" + playerName + "\n");
		return data;
	}

	/// <summary>
	/// Runs this copy paced until the condition holds, at most that many seconds.
	/// </summary>
	static void Until(Func<bool> done, string what, double seconds = 20)
	{
		// Fails with the message once the time is up. Each step runs "wait 0.2" with true, which
		// the class summary calls running paced.
		var clock = Stopwatch.StartNew();
		while (!done()) {
			Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out waiting for " + what);
			Program.Execute("wait 0.2", true);
		}
	}

	/// <summary>
	/// This copy hosts, the others search and join one after another; the host panel then shows their names.
	/// </summary>
	static Copy[] Join(Game game, params string[] names)
	{
		// Port 0 lets the system choose a free port; it is released when the client is disposed,
		// leaving it for the game to use.
		int port;
		using (var free = new UdpClient(0))
			port = ((IPEndPoint)free.Client.LocalEndPoint).Port;
		Environment.SetEnvironmentVariable("SWIM_BROADCAST_PORT", port.ToString());
		var guests = names.Select(name => new Copy(name)).ToArray();
		game.Run("tap btn_swim", "tap btn_multiplayer", "tap btn_server");
		// Guests start one at a time, each waiting to appear on the host panel before the next.
		// The second guest must show as "text tm_name2: Second".
		for (int i = 0; i < guests.Length; i++) {
			guests[i].Send("wait 2", "tap btn_swim", "tap btn_multiplayer", "tap btn_client");
			var shown = "text tm_name" + (i + 1) + ": " + (names[i].Length > 28 ? names[i].Substring(0, 28) : names[i]) + "\n";
			Until(() => game.Screen().Contains(shown), "the guest's name on the host panel");
		}
		return guests;
	}

	/// <summary>
	/// Every copy opens the race and taps its race button; a second tap while waiting does nothing.
	/// </summary>
	static void Start(Game game, Copy[] guests, string both)
	{
		game.Run("tap btn_swim");
		// The host must see the guest's swimmer labelled with its first 19 characters plus
		// "(Op.1)", and the guest sees "Host(Op.1)".
		Until(() => game.Screen().Contains("tm_name: " + GuestName.Substring(0, 19) + "(Op.1)"), "the guest's swimmer");
		guests[0].Expect("tm_name: Host(Op.1)");
		foreach (var guest in guests)
			Assert.Contains(both, guest.Expect("popup Championship"));
		Assert.Contains(both, game.Screen());
		// Until every guest taps, the host stays on Waiting, and its second tap must change
		// nothing.
		Assert.Contains("popup Waiting", game.Run("tap btn_restart", "tap btn_restart", "screen"));
		foreach (var guest in guests)
			guest.Send("tap btn_restart");
		Until(() => !game.Screen().Contains("popup Waiting"), "every player ready");
	}

	[Fact]
	public void ThreeRaceToTheirResultsAndAFourthIsRefused()
	{
		// Host plus two guests fill the room, so a fourth copy gets "Connection lost" and never
		// reaches the panel.
		using (var game = new Game(Folder("Host"))) {
			var guests = Join(game, GuestName, "Second");
			using (guests[0])
			using (guests[1])
			using (var fourth = new Copy("Fourth")) {
				fourth.Send("wait 2", "tap btn_swim", "tap btn_multiplayer", "tap btn_client");
				Assert.Contains("text tm_lost: Connection lost", fourth.Expect("text tm_lost"));
				Assert.DoesNotContain("text tm_name3", game.Screen());
				PlayerAttributes.Instance.Coins = 1500;
				// With 1500 coins the host buys goggles level 1. Both sides must then show
				// "_goggles2_" when the race opens.
				game.Run("tap btn_shop", "wait 1", "tap goggles_1", "tap btn_buy", "tap btn_back", "wait 1");
				Assert.Equal(1, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles));

				Start(game, guests, "_goggles2_");
				Assert.Contains("tm_name: Second(Op.2)", game.Screen());
				foreach (var guest in guests)
					guest.Send("wait 3.5", "tap btn_drive");
				// The host strokes 300 times, finishes first and waits on the others.
				Assert.Contains("popup Waiting", game.Run("wait 3.5", "tap btn_drive", "repeat 300 tap btn_left; tap btn_right", "screen"));
				// A swimmer that this copy does not own; its x must move over 100 to show that the
				// guests' strokes reach the host.
				var other = UnityEngine.Object.FindObjectsOfType<SwimmerMultiplayer>().First(s => !s.networkView.isMine).transform;
				float start = other.position.x, moved = 0;
				int round = 0;
				Until(() => {
					// The second guest strokes half as often, so it comes in third.
					guests[0].Send("repeat 2 tap btn_left; tap btn_right");
					// The second guest strokes only every other round.
					if (round++ % 2 == 0)
						guests[1].Send("repeat 2 tap btn_left; tap btn_right");
					moved = Math.Max(moved, Math.Abs(other.position.x - start));
					return game.Screen().Contains("popup WinMultiplayer");
				}, "the guests to finish", 90);
				Assert.True(moved > 100, "a guest's swimmer moved " + moved);
				Assert.Contains("sprite spr_title: you_won_title", game.Screen());
				Assert.Contains("text tm_place: You came in 2nd", guests[0].Expect("popup WinMultiplayer"));
				Assert.Contains("text tm_place: You came in 3rd", guests[1].Expect("popup WinMultiplayer"));
			}
		}
	}

	[Fact]
	public void LeavingTheRoomOrTheRaceTellsTheOtherCopy()
	{
		using (var game = new Game(Folder("Host")))
		using (var guest = Join(game, GuestName).Single()) {
			game.Run("tap btn_back");
			guest.Expect("button btn_exit");
			guest.Send("tap btn_exit", "tap btn_client");
			game.Run("tap btn_server");
			Until(() => game.Screen().Contains("text tm_name1: " + GuestName.Substring(0, 28) + "\n"), "the guest to join again");
			var races = game.Run("tap btn_raceInfo", "wait 1", "screen");
			var names = new[] { "Freestyle 2", "Breast Stroke 2", "Butterfly 2", "Back Stroke 2", "Individual Medley 4",
				"Freestyle 4", "Breast Stroke 4", "Butterfly 4", "Back Stroke 4", "Individual Medley 8" };
			Assert.Equal(names.Select(n => "text tm_race: " + n + " laps"), races.Split('\n').Where(l => l.StartsWith("text tm_race")));
			var columns = EngineHost.AllGameObjects().Where(g => g.name.StartsWith("btn_info") && g.activeInHierarchy).Select(g => g.transform.localPosition.x);
			// The ten active race buttons must form two columns of five.
			Assert.Equal(new[] { 5, 5 }, columns.GroupBy(x => x).Select(c => c.Count()));
			// "btn_info 4" picks the fourth entry, Back Stroke over 2 laps.
			var room = game.Run("tap btn_info 4", "wait 1", "screen");
			Assert.Contains("text tm_style: Back Stroke\n", room);
			Assert.Contains("text tm_laps: 2 laps\n", room);

			Start(game, new[] { guest }, "sprite spr_content: s_04");
			// This time the host swims with drags rather than taps.
			Assert.Contains("popup Waiting", game.Run("wait 3.5", "tap btn_drive", "repeat 150 drag btn_left 0 2.5; drag btn_right 0 2.5", "screen"));
			// The guest leaves mid-race and returns to the main menu. The host must still finish
			// and report that an opponent dropped out.
			guest.Send("tap btn_exit", "tap btn_restart");
			guest.Expect("button btn_howToPlay");
			Until(() => game.Screen().Contains("popup WinMultiplayer"), "the end of the race without the guest");
			Assert.Contains("text GameMessage: One opponent dropped out | of the race", game.Screen());
		}
	}
}

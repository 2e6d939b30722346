/*
 * Plays whole races through the scripted Game harness: helpers send typed commands (taps, keys,
 * drags, waits) and read back the text screen dump, which the tests match with Regex. Practice
 * reaches a practice countdown through the menus, while Stage sets static PlayerAttributes fields
 * and loads scene 3 directly. Both are followed by Dive and then Swim, in that order: Dive waits
 * out the countdown and drives in, and Swim strokes until a Win popup shows. Player looks up
 * swimmer0 again on every read, so it always reflects the scene now loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Races in the race scene that the start builds, by typed commands: practice, championship and
/// world final, from the countdown to the result popups.
/// </summary>
public class RaceTests
{
	/// <summary>
	/// Reuses the given game when one is passed, otherwise creates one; either way the caller owns
	/// and disposes it.
	/// </summary>
	static Game Practice(string style, Game game = null)
	{
		// Accepting an existing game lets a test return to the menus and start a second practice
		// on the same run, keeping the saved best times.
		game = game ?? new Game();
		game.Run("tap btn_swim", "tap btn_practice", "tap " + style, "wait 1.5");
		return game;
	}

	/// <summary>
	/// Waits for the go, dives and surfaces.
	/// </summary>
	static void Dive(Game game, float late = 0f)
	{
		// Three seconds reaches the go, and late delays the drive further; late 12 sends "wait
		// 15", which the place theory uses to lose. The last 1.5 s leaves time to surface.
		game.Run("wait " + (3f + late), "tap btn_drive", "wait 1.5");
	}

	/// <summary>
	/// Strokes a hand at a time until a result popup shows, tapping the turn button when it shows;
	/// returns the screen then.
	/// </summary>
	static string Swim(Game game, Action<string> watch = null)
	{
		// Each pass waits 0.1 s of game time, so 3000 passes allow about 300 s of racing before
		// giving up.
		for (int i = 0; i < 3000; i++) {
			game.Run("key LeftArrow", "wait 0.05", "key RightArrow", "wait 0.05");
			var screen = game.Screen();
			// The watcher sees every screen, including the final one with the popup, before the
			// win check returns.
			if (watch != null)
				watch(screen);
			// Contains matches substrings, so "popup WinChampionship" also ends the loop.
			if (screen.Contains("popup Win"))
				return screen;
			if (screen.Contains("button btn_turn"))
				game.Run("tap btn_turn");
		}
		throw new Exception("the race never ended");
	}

	/// <summary>
	/// Opens the stage popup of championship level (0-based) as the stage list does, and races it.
	/// </summary>
	static string Stage(Game game, int level, float late = 0f, Action<string> watch = null)
	{
		// These statics are set before LoadLevel so the race scene finds the chosen stage and mode
		// when it starts.
		PlayerAttributes.StageChoosed = PlayerAttributes.Instance.GetStageValue(level);
		PlayerAttributes.GameMode = GamePlayMode.Championship;
		LoadSceneManager.SceneId = 2;
		Application.LoadLevel(3);
		// On the stage popup btn_restart starts the race, as it does in the championship test.
		game.Run("wait 1.5", "tap btn_restart");
		Dive(game, late);
		return Swim(game, watch);
	}

	static string Text(string screen, string name)
	{
		// Captures the rest of the line after the label, since "." stops at a newline, and Trim
		// drops a trailing carriage return. A missing label yields an empty string. The name goes
		// into the pattern unescaped.
		return Regex.Match(screen, "text " + name + ": (.*)").Groups[1].Value.Trim();
	}

	static float Bar(Game game)
	{
		// Invariant culture keeps '.' as the decimal point whatever the machine's locale; a
		// missing bar gives an empty string and float.Parse throws.
		return float.Parse(Regex.Match(game.Screen(), "bar speedBar: (.*)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// First throws when no object is named swimmer0.
	/// </summary>
	static Swimmer Player { get { return EngineHost.AllGameObjects().First(g => g.name == "swimmer0").GetComponent<Swimmer>(); } }

	/// <summary>
	/// Each style is paired with a different one, so the best time is shown for the raced style but
	/// not shared with the other.
	/// </summary>
	[Theory]
	[InlineData("btn_free", "btn_breast")]
	[InlineData("btn_butterfly", "btn_free")]
	[InlineData("btn_breast", "btn_backStrocke")]
	[InlineData("btn_backStrocke", "btn_butterfly")]
	public void PracticeRunsFromTheCountdownToTheWinPopupAndKeepsTheBestPerStyle(string style, string other)
	{
		using (var game = Practice(style)) {
			Assert.Contains("sprite text: ready", game.Screen());
			Dive(game);
			var bar = Bar(game);
			game.Run("repeat 10 key LeftArrow; wait 0.05; key RightArrow; wait 0.05");
			// Ten stroke pairs must raise the speed bar by more than 0.1.
			Assert.True(Bar(game) > bar + 0.1f);
			var screen = Swim(game);
			Assert.Contains("text tm_timeLabel: New Record:", screen);
			// Times read minutes:seconds:hundredths, so the dive takes 0.10–0.99 s, the split
			// 10–19 s, the turn under 4 s and the whole race 20–39 s.
			Assert.Matches(@"^00:00:[1-9]\d$", Text(screen, "tm_dive"));
			Assert.Matches(@"^00:1\d:\d\d$", Text(screen, "tm_split"));
			Assert.Matches(@"^00:0[0-3]:\d\d$", Text(screen, "tm_turn"));
			var time = Text(screen, "tm_time");
			Assert.Matches(@"^00:[23]\d:\d\d$", time);
			game.Run("tap btn_restart", "wait 1.5");
			Assert.Contains("text timeBest: MY BEST:" + time, game.Screen());
			// btn_restart here confirms the exit popup, as in the pause test, before the second
			// practice starts on the same game.
			game.Run("tap btn_menu", "tap btn_mainMen", "tap btn_restart", "wait 1.5");
			Assert.Contains("text timeBest: MY BEST:00:00:00", Practice(other, game).Screen());
		}
	}

	[Fact]
	public void DriveBeforeTheGoCostsFiveSecondsAndKeepsTheDriveButton()
	{
		using (var game = Practice("btn_free")) {
			game.Run("tap btn_drive");
			var screen = game.Screen();
			Assert.Contains("text GameMessage: False start +5 sec!!!", screen);
			Assert.Contains("text time: TIME:00:05:00", screen);
			Assert.Contains("button btn_drive", screen);
			// A false start leaves the player waiting, and the penalty is already on the clock
			// before the race begins.
			Assert.Equal(Swimmer.State.kWaitingStart, Player.state);
			Assert.Contains("sprite splash: go", game.Run("wait 3", "screen"));
			Assert.DoesNotContain("button btn_drive", game.Run("tap btn_drive", "wait 1.5", "screen"));
		}
	}

	[Fact]
	public void ChampionshipStagePaysCoinsOnTheFirstWinOnlyAndOpensTheNextStage()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_championship", "tap btn_open", "wait 5");
			var screen = game.Screen();
			Assert.Contains("popup Championship", screen);
			Assert.Contains("sprite spr_content: s_01", screen);
			Assert.DoesNotContain("text tm_time:", screen);
			// The best time is set on the chosen stage and the popup is shown again; 61.5 s
			// renders as 01:01:50.
			var best = PlayerAttributes.StageChoosed;
			best.bestTime = 61.5f;
			((PopUpChampionship)PopUpNavigation.Instance.ShowPopUp(PopUpTypes.Championship)).Stage = best;
			Assert.Contains("text tm_time: Your current best time: 01:01:50", game.Screen());
			// Checks the screen captured before the popup was re-shown.
			Assert.Contains("sprite text: ready", screen);
			var stage = PlayerAttributes.StageChoosed.settings;
			var lanes = EngineHost.AllGameObjects().Select(g => g.GetComponent<Swimmer>()).Where(s => s != null);
			// Lanes come in scene order: the player has no AI settings, and the other two lanes
			// take the stage's AI1 and AI2.
			Assert.Equal(new[] { null, stage.AI1, stage.AI2 }, lanes.Select(s => s.currentAISettings));
			game.Run("tap btn_restart");
			Dive(game);
			Assert.DoesNotContain("sprite WorldRecordLine", game.Screen());
			screen = Swim(game);
			Assert.Contains("sprite first: first_place", screen);
			Assert.Contains("text tm_coins: 200", screen);
			Assert.Contains("sprite spr_WorldRecord: new_record_womens", screen);
			Assert.Contains("sprite WorldRecordLine", screen);
			Assert.Equal(200, PlayerAttributes.Instance.Coins);
			Assert.Equal(1, PlayerAttributes.Instance.GetStageValue(0).place);

			// The win popup's own restart reopens the stage popup, which now shows the time just
			// swum as the best.
			game.Run("tap btn2_restart", "wait 1.5");
			Assert.Contains("text tm_time: Your current best time: " + Text(screen, "tm_time"), game.Screen());
			game.Run("tap btn_restart");
			Dive(game);
			// The stage is already won, so a second win pays nothing and the balance stays at 200.
			Assert.DoesNotContain("text tm_coins", Swim(game));
			Assert.Equal(200, PlayerAttributes.Instance.Coins);

			game.Run("tap btn_mainMen", "wait 1.5", "tap btn_swim", "tap btn_championship");
			// The line-ending pattern accepts both \n and \r\n dumps.
			Assert.Matches(@"Stage 2\r?\nbutton btn_open", game.Screen());
		}
	}

	[Fact]
	public void AWorldFinalWinIsReportedToTheLeaderboard()
	{
		using (var game = new Game()) {
			// Marking levels 0 to 10 won unlocks the twelfth stage, whose popup shows s_12 after
			// the second btn_open.
			for (int level = 0; level < 11; level++) {
				var won = PlayerAttributes.Instance.GetStageValue(level);
				won.place = 1;
				PlayerAttributes.Instance.SetStageValue(won);
			}
			game.Run("tap btn_swim", "tap btn_championship", "tap btn_open", "tap btn_open", "wait 1.5");
			Assert.Contains("sprite spr_content: s_12", game.Screen());
			game.Run("tap btn_restart");
			Dive(game);
			var screen = Swim(game);
			Assert.Contains("sprite first: first_place", screen);
			Assert.Contains("text tm_coins: 1700", screen);
			// The report carries the time with two decimals on its own line of the harness output.
			Assert.Matches(@"\[leaderboard\] Backstroke reported: \d+\.\d\d\r?\n", game.Output);
		}
	}

	[Fact]
	public void PauseStopsTimeAndRestartOrMainMenuAskFirst()
	{
		using (var game = Practice("btn_free")) {
			Dive(game);
			game.Run("tap btn_menu");
			var time = Text(game.Screen(), "time");
			Assert.Contains("popup Pause", game.Run("wait 1", "screen"));
			// Pausing sets timeScale to 0, so the clock label must read the same a second later.
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(time, Text(game.Screen(), "time"));
			game.Run("tap btn_resume", "wait 1");
			Assert.Equal(1f, Time.timeScale);
			Assert.NotEqual(time, Text(game.Screen(), "time"));
			// Escape opens the exit popup rather than the pause popup; on the exit popup
			// btn_mainMen goes back to the pause popup, while two btn_restart taps restart the
			// race with the clock at zero.
			Assert.DoesNotContain("popup Pause", game.Run("key Escape", "tap btn_restart", "screen"));
			Assert.Contains("popup Exit", game.Screen());
			Assert.Contains("popup Pause", game.Run("tap btn_mainMen", "screen"));
			game.Run("tap btn_restart", "tap btn_restart", "wait 1.5");
			Assert.Contains("text time: TIME:00:00:00", game.Screen());
			// Sending the game to the background pauses it too; from there btn_mainMen and a
			// confirming btn_restart reach the main menu.
			Assert.Contains("popup Pause", game.Run("background", "screen"));
			game.Run("tap btn_mainMen", "tap btn_restart", "wait 1.5");
			Assert.Contains("button btn_swim", game.Screen());
		}
	}

	[Fact]
	public void TheWinPopupsMainMenuButtonOpensTheMainMenu()
	{
		using (var game = Practice("btn_free")) {
			Dive(game);
			Swim(game);
			game.Run("tap btn_mainMen", "wait 1.5");
			Assert.Contains("button btn_swim", game.Screen());
		}
	}

	[Theory]
	[InlineData("btn_butterfly", "-3 0", "3 0")]
	[InlineData("btn_breast", "0 -3", "0 3")]
	public void StrokeButtonDragsCountOnlyWhenTheyReachTheStrokesEnd(string style, string left, string wrong)
	{
		using (var game = Practice(style)) {
			Dive(game);
			var speed = Player.velocity;
			// Only a leading minus is stripped, so the right hand mirrors horizontal drags: "-3 0"
			// gives "3 0", while "0 -3" stays "0 -3" and both hands drag the same way.
			var right = left.StartsWith("-") ? left.Substring(1) : left;
			game.Run("repeat 10 drag btn_left " + left + " btn_right " + right);
			Assert.True(Player.velocity > speed + 2.5f);
			// Both hands stroke together, so a stroke after a pause counts too.
			game.Run("wait 0.4");
			speed = Player.velocity;
			game.Run("drag btn_left " + left + " btn_right " + right);
			Assert.True(Player.velocity > speed);
			// A drag the wrong way and a press let go where it was are no strokes.
			foreach (var bad in new[] { wrong, "0 0" }) {
				// Each bad case first regains speed with ten good drags; then twenty bad drags
				// must cut velocity below 70%.
				game.Run("repeat 10 drag btn_left " + left + " btn_right " + right);
				speed = Player.velocity;
				game.Run("repeat 20 drag btn_left " + bad + " btn_right " + bad);
				Assert.True(Player.velocity < speed * 0.7f, bad);
			}
		}
	}

	[Theory]
	[InlineData("btn_butterfly", "Wrong series")]
	[InlineData("btn_backStrocke", "Together smoothly and evenly")]
	public void ABrokenRhythmSlowsThePlayerWithTheStylesMessage(string style, string message)
	{
		using (var game = Practice(style)) {
			Dive(game);
			game.Run("repeat 20 key LeftArrow; wait 0.05; key RightArrow; wait 0.05");
			var speed = Player.velocity;
			// Two right presses 0.4 s apart with no left between break the alternating rhythm.
			game.Run("repeat 2 wait 0.4; key RightArrow");
			Assert.True(Player.velocity < speed * 0.7f);
			Assert.Contains("text GameMessage: " + message, game.Screen());
		}
	}

	[Theory]
	[InlineData(0, 3, "new_record_mens", 1)]
	[InlineData(12, 0, null, 2)]
	public void ThePlaceTheWorldRecordAndTheShopPromotionFollowTheTime(float late, int items, string badge, int promotion)
	{
		using (var game = new Game()) {
			// Sets every upgrade item to the same level: 3 for the winning row, 0 for the losing
			// row.
			foreach (UpgradeItems item in Enum.GetValues(typeof(UpgradeItems)))
				PlayerAttributes.Instance.SetLevelForItem(item, items);
			// Starting at index 1, only the losing row moves the promotion on to 2.
			PlayerAttributes.ShopPromotionIndex = 1;
			var screen = Stage(game, 0, late);
			Assert.Equal(badge != null, screen.Contains("sprite first:"));
			Assert.Contains(badge != null ? "sprite spr_WorldRecord: " + badge : "text tm_place: You came in 3rd", screen);
			Assert.DoesNotContain(badge != null ? "text tm_place" : "spr_WorldRecord", screen);
			Assert.Equal(promotion, PlayerAttributes.ShopPromotionIndex);
			// A second lost race shows the shop's promotion badge on the stage list, once.
			var stages = game.Run("tap btn_mainMen", "wait 1.5", "tap btn_swim", "tap btn_championship", "wait 1", "screen");
			Assert.Equal(promotion == 2, stages.Contains("sprite spr_promotion"));
			// Leaving and reopening the list hides the badge, so it shows once; setting the index
			// back to 2 shows it on the multiplayer screen.
			Assert.DoesNotContain("sprite spr_promotion", game.Run("tap btn_back", "tap btn_championship", "screen"));
			PlayerAttributes.ShopPromotionIndex = 2;
			Assert.Contains("sprite spr_promotion", game.Run("tap btn_back", "tap btn_multiplayer", "screen"));
		}
	}

	[Fact]
	public void MedleyChangesStyleAndControlsAtEachWall()
	{
		using (var game = new Game()) {
			var styles = new List<string>();
			Stage(game, 4, 0f, screen => {
				var swim = Regex.Match(screen, @"sprite animBody: (\w+)_body").Groups[1].Value;
				var style = swim + "/" + Regex.Match(screen, @"sprite left: (\w+)_area").Groups[1].Value;
				// Only screens whose body sprite names a swimming style count, and a style is
				// added only when it differs from the last one, so each change is recorded once.
				if (Enum.GetNames(typeof(SwimmingStyle)).Any(n => n.ToLower() == swim) && styles.LastOrDefault() != style)
					styles.Add(style);
			});
			Assert.Equal(new[] { "butterfly/butterfly", "backstroke/backstroke", "breaststroke/breaststroke", "freestyle/freestyle" }, styles);
		}
	}

	[Fact]
	public void TheTurnButtonShowsNearEachWallButTheFinish()
	{
		using (var game = new Game()) {
			var near = new HashSet<int>();
			Stage(game, 5, 0f, screen => {
				var player = Player;
				// Distance to the wall being faced: a positive x scale faces the wall at 251.7,
				// otherwise the wall at -11.2; at x = 240 facing right that is 11.7.
				var ahead = player.transform.localScale.x > 0 ? 251.7f - player.transform.position.x : player.transform.position.x + 11.2f;
				// Only the first screen of each loop that shows the button is checked, because
				// HashSet.Add returns false after that.
				if (screen.Contains("button btn_turn") && near.Add(player.loop))
					Assert.InRange(ahead, 0f, Swimmer.PoolTurnAreaLength);
			});
			Assert.Equal(new[] { 0, 1, 2 }, near.OrderBy(l => l));
		}
	}
}

/*
 * Starts the game in this process through Game and drives it with typed commands such as "tap",
 * "wait" and "repeat". It then checks the menu title, lines of the text screen dump, what the game
 * printed and engine state. The helpers read that dump: Count finds whole lines, Title extracts
 * the tm_title text, and Copies counts cloned objects. SetPlace writes a stage result into
 * PlayerAttributes, and it must run before the championship screens are opened. Each test builds
 * its own Game, whose constructor resets static state and waits two seconds. The last test instead
 * runs a separate process with no network.
 */
using AppContext = System.AppContext;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Multiline makes ^ and $ anchor at each line, and the escaped text matches literally. So only
	/// lines exactly equal to line count: "button btn_open" does not count "button btn_open 2".
	/// </summary>
	static int Count(string screen, string line)
	{
		return Regex.Matches(screen, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count;
	}

	/// <summary>
	/// When the dump has no tm_title line the match fails, and Groups[1].Value is then the empty
	/// string.
	/// </summary>
	static string Title(Game game)
	{
		return Regex.Match(game.Screen(), "^text tm_title: (.*)$", RegexOptions.Multiline).Groups[1].Value;
	}

	/// <summary>
	/// Counts engine objects named name followed by "(Clone)", e.g. "About(Clone)" for
	/// Copies("About").
	/// </summary>
	static int Copies(string name)
	{
		return EngineHost.AllGameObjects().Count(g => g.name == name + "(Clone)");
	}

	/// <summary>
	/// Stage numbers here are 1-based, while StageVal takes a 0-based index: SetPlace(1, 2) stores
	/// place 2 for StageVal(0).
	/// </summary>
	static void SetPlace(int stage, int place)
	{
		PlayerAttributes.Instance.SetStageValue(new StageVal(stage - 1) { place = place });
	}

	[Fact]
	public void StartPrintsTheManagersAndOpensTheMainMenu()
	{
		// The Game constructor has already run Program.Start and "wait 2", so Output holds
		// everything printed at start-up.
		using (var game = new Game()) {
			foreach (var manager in new[] { "UINavigationController", "PlayerAttributes", "SoundController", "GameCenterSingletone", "SceneId = 1" })
				Assert.Contains(manager, game.Output);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Equal("Main Menu", Title(game));
			Assert.Contains("button btn_swim", game.Screen());
		}
	}

	[Fact]
	public void MainMenuButtonsOpenTheirScreensBackReturnsAndBackOnTheMenuQuits()
	{
		using (var game = new Game()) {
			var menu = EngineHost.AllGameObjects().First(g => g.name == "MainMenu").transform;
			// The game-center button must not be shown, and the about button must sit exactly
			// where it would be.
			Assert.True(menu.Find("btn_back").localPosition == new Vector3(-4f, -4f, 0f));
			Assert.True(menu.Find("btn_about").localPosition == menu.Find("btn_gameCenter").localPosition);
			Assert.DoesNotContain("btn_gameCenter", game.Screen());
			// Each pair is "button:expected title". Every screen must open from the main menu and
			// return to it on back.
			foreach (var pair in new[] { "btn_howToPlay:How to Play", "btn_about:About", "btn_settings:Settings", "btn_swim:Game Mode" }) {
				game.Run("tap " + pair.Split(':')[0]);
				Assert.Equal(pair.Split(':')[1], Title(game));
				game.Run("tap btn_back");
				Assert.Equal("Main Menu", Title(game));
			}
			// Back on the main menu itself asks the host to quit.
			game.Run("tap btn_back");
			Assert.True(EngineHost.QuitRequested);
		}
	}

	[Fact]
	public void AboutShowsItsTextAndOpensItsAddress()
	{
		using (var game = new Game()) {
			game.Run("tap btn_about");
			// The about text must end with "visit:" followed by a line break; the link then comes
			// from btn_url.
			Assert.Matches("text tm_text: In .*, you control your actual speed, turns and dives\\. .* For more tips to .* visit:\n", game.Screen());
			Assert.Contains("OpenURL: http://www.swimtips.example/", game.Run("tap btn_url"));
		}
	}

	[Fact]
	public void HowToPlayPagesThroughAndHidesTheArrowsAtTheEnds()
	{
		using (var game = new Game()) {
			game.Run("tap btn_howToPlay");
			var screen = game.Screen();
			// The first page shows no previous arrow and no text, only the page sprite.
			Assert.Contains("sprite spr_content: how_to_play_01", screen);
			Assert.DoesNotContain("button btn_prev", screen);
			Assert.DoesNotContain("text tm_text", screen);
			game.Run("tap btn_next");
			Assert.Contains("sprite spr_content: how_to_play_02", game.Screen());
			Assert.Contains("button btn_prev", game.Screen());
			// Three more taps go from page 2 to page 5, the last, where the next arrow is hidden.
			game.Run("repeat 3 tap btn_next");
			Assert.Contains("sprite spr_content: how_to_play_05", game.Screen());
			Assert.DoesNotContain("button btn_next", game.Screen());
			game.Run("tap btn_prev");
			Assert.Contains("sprite spr_content: how_to_play_04", game.Screen());
			Assert.Contains("OpenURL: http://www.studio-site.example/?app=", game.Run("tap btn_url"));
		}
	}

	[Fact]
	public void GameModeOpensPracticeChampionshipShopAndMultiplayerWithANetwork()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim");
			foreach (var pair in new[] { "btn_practice:Practice", "btn_championship:Championship", "btn_shop:Swim Shop", "btn_multiplayer:Multiplayer" }) {
				// This process has a network, so none of the Game Mode screens may print the Wi-fi
				// alert. The no-network case is the last test.
				var printed = game.Run("tap " + pair.Split(':')[0]);
				Assert.Equal(pair.Split(':')[1], Title(game));
				Assert.DoesNotContain("Wi-fi", printed);
				game.Run("tap btn_back");
				Assert.Equal("Game Mode", Title(game));
			}
		}
	}

	[Fact]
	public void TheRaceListTakesAnOddCountOfRacesAndReportsAChoiceOnce()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim");
			// The race list keeps its buttons in a private btn_info array, which is reached by
			// reflection. The array is cut to two buttons, the first one and a clone under the
			// same parent. The list is then given three races, so it has to add a third button
			// itself.
			var races = (MultiplayerRaceInfoController)ControllersArchive.GetByType(ControllerTypes.MultiplayerRaceInfoController);
			var field = typeof(MultiplayerRaceInfoController).GetField("btn_info", BindingFlags.NonPublic | BindingFlags.Instance);
			var first = ((tk2dUIItem[])field.GetValue(races))[0];
			var second = (tk2dUIItem)Object.Instantiate(first);
			second.transform.parent = first.transform.parent;
			field.SetValue(races, new[] { first, second });
			races.levelsInfo = new Dictionary<int, string> { { 0, "Freestyle" }, { 1, "Breast Stroke" }, { 2, "Butterfly" } };
			var chosen = new List<int>();
			races.OnLevelSettingsChoosed += chosen.Add;
			UINavigationController.Instance.PushViewController(races, true);
			game.Run("wait 1");
			var buttons = (tk2dUIItem[])field.GetValue(races);
			// Expected layout after the push: the list now has three buttons. The first two sit in
			// the left column, and the third goes to the right column on the first button's row.
			Assert.Equal(new[] { true, true, false }, buttons.Select(b => b.transform.localPosition.x < 0));
			Assert.Equal(first.transform.localPosition.y, buttons[2].transform.localPosition.y);
			// Exactly one choice, 1, must be reported, and the list must close back to Game Mode.
			game.Run("tap btn_info 2", "wait 1");
			Assert.Equal(new[] { 1 }, chosen);
			Assert.Equal("Game Mode", Title(game));
		}
	}

	[Fact]
	public void EachPracticeStyleKeepsItsStyleAndLoadsTheRace()
	{
		// Each pair is "button:SwimmingStyle name". Each style gets a fresh Game because the tap
		// loads the race scene.
		foreach (var pair in new[] { "btn_free:Freestyle", "btn_butterfly:Butterfly", "btn_breast:Breaststroke", "btn_backStrocke:Backstroke" }) {
			using (var game = new Game()) {
				var style = (SwimmingStyle)System.Enum.Parse(typeof(SwimmingStyle), pair.Split(':')[1]);
				// The stored style is first set to a different one, the next value wrapping after
				// four, so the assertion proves that the tap set it.
				PlayerAttributes.PracticeSwimmingStyle = (SwimmingStyle)(((int)style + 1) % 4);
				var printed = game.Run("tap btn_swim", "tap btn_practice", "tap " + pair.Split(':')[0], "wait 2");
				Assert.Equal(style, PlayerAttributes.PracticeSwimmingStyle);
				Assert.Equal(GamePlayMode.Practice, PlayerAttributes.GameMode);
				// The race is scene 2; the engine prints "SceneId = 2" when loading it.
				Assert.Contains("SceneId = 2", printed);
				Assert.Equal(2, Application.loadedLevel);
			}
		}
	}

	[Fact]
	public void ChampionshipShowsTwelveStagesAndAnOpenStageLoadsItsRace()
	{
		using (var game = new Game()) {
			// Stage 1 finished in place 2. The expected dump then has stage 1 complete with two
			// stars, stage 2 as the only open stage, and one World Final sprite.
			SetPlace(1, 2);
			game.Run("tap btn_swim", "tap btn_championship");
			var stages = Object.FindObjectsOfType<StageItem>().OrderBy(s => s.index).ToList();
			Assert.Equal(Enumerable.Range(1, 12), stages.Select(s => s.index));
			Assert.Equal(3, stages.Select(s => s.transform.localPosition.y).Distinct().Count());
			// Stages form rows of four, and each stage must share the y of its row's first stage.
			// For stage 7, index 7 - 1 - (6 % 4) = 4 picks stages[4], which is stage 5.
			Assert.All(stages, s => Assert.Equal(stages[s.index - 1 - (s.index - 1) % 4].transform.localPosition.y, s.transform.localPosition.y));
			var screen = game.Screen();
			Assert.Equal(new[] { 1, 1, 2, 1 }, new[] { "button btn_open", "button btn_complete", "sprite on: star_on", "sprite WorldFinal: world_final" }.Select(l => Count(screen, l)));
			// In the dump, stage 2's label must come directly before the open button.
			Assert.Contains("text tm_stage: Stage 2\nbutton btn_open", screen);
			var printed = game.Run("tap btn_open", "wait 2");
			Assert.Contains("SceneId = 2", printed);
			// Tapping stage 2 stores level 1, the same 0-based numbering SetPlace uses.
			Assert.Equal(1, PlayerAttributes.StageChoosed.level);
			Assert.Equal(GamePlayMode.Championship, PlayerAttributes.GameMode);
		}
	}

	[Fact]
	public void ShopAndMoreCoinsOpenAndShowTheCoins()
	{
		using (var game = new Game()) {
			// Coins are set before the shop opens. Setting them again later, at the 99 check, must
			// update the label shown on More Coins without reopening it.
			PlayerAttributes.Instance.Coins = 1234;
			game.Run("tap btn_swim", "tap btn_shop");
			Assert.Equal("Swim Shop", Title(game));
			Assert.Contains("text tm_coins: 1234", game.Screen());
			// Back leads to Game Mode. Championship's buy button then opens More Coins.
			game.Run("tap btn_back", "tap btn_championship", "tap btn_buy");
			Assert.Equal("More Coins", Title(game));
			Assert.Contains("text tm_coins: 1234", game.Screen());
			PlayerAttributes.Instance.Coins = 99;
			Assert.Contains("text tm_coins: 99", game.Screen());
		}
	}

	[Fact]
	public void ScreensForOneVisitGoAwayOnBackAndSharedOnesStay()
	{
		using (var game = new Game()) {
			// About was opened twice but must exist once. After back no copy remains, so it is
			// built per visit.
			game.Run("tap btn_about", "tap btn_back", "tap btn_about");
			Assert.Equal(1, Copies("About"));
			game.Run("tap btn_back");
			Assert.Equal(0, Copies("About"));
			// How to Play was left on page 2, yet reopening it must start again at page 1.
			game.Run("tap btn_howToPlay", "tap btn_next", "tap btn_back", "tap btn_howToPlay");
			Assert.Contains("sprite spr_content: how_to_play_01", game.Screen());
			game.Run("tap btn_back", "tap btn_swim");
			var gameMode = Object.FindObjectOfType<GamePlayModeController>();
			// Buy is tapped twice. The two backs still lead through Championship to Game Mode, so
			// no second More Coins stays on the stack. Game Mode must be the same instance
			// throughout.
			game.Run("tap btn_championship", "tap btn_buy", "tap btn_buy");
			foreach (var title in new[] { "Championship", "Game Mode" }) {
				game.Run("tap btn_back");
				Assert.Equal(title, Title(game));
			}
			Assert.Same(gameMode, Object.FindObjectOfType<GamePlayModeController>());
		}
	}

	[Fact]
	public void HowToPlayKeepsThePageInBoundsAfterAPageIsPicked()
	{
		using (var game = new Game()) {
			// Picking page 5 directly must give the same arrows as paging there. Next on the last
			// page must leave it on page 5.
			game.Run("tap btn_howToPlay", "tap page_5");
			Assert.Contains("sprite spr_content: how_to_play_05", game.Screen());
			Assert.DoesNotContain("button btn_next", game.Screen());
			Assert.Contains("button btn_prev", game.Screen());
			game.Run("tap btn_next");
			Assert.Contains("sprite spr_content: how_to_play_05", game.Screen());
			Assert.DoesNotContain("button btn_next", game.Screen());
		}
	}

	[Fact]
	public void StagesOpenAfterAPlacedStageStarsFollowThePlaceAndShowAgainUpdated()
	{
		using (var game = new Game()) {
			// Stages 1, 2 and 4 are placed, so stages 3 and 5 open. The expected dump has three
			// complete stages and four stars in all.
			SetPlace(1, 1);
			SetPlace(2, 4);
			SetPlace(4, 3);
			game.Run("tap btn_swim", "tap btn_championship");
			var screen = game.Screen();
			Assert.Equal(new[] { 2, 3, 4 }, new[] { "button btn_open", "button btn_complete", "sprite on: star_on" }.Select(l => Count(screen, l)));
			Assert.Contains("text tm_stage: Stage 3\nbutton btn_open", screen);
			Assert.Contains("text tm_stage: Stage 5\nbutton btn_open", screen);
			game.Run("tap btn_back");
			// After placing stage 3 and reopening, only stage 5 stays open. Complete stages go up
			// to four and stars to six, and the twelve stage items are rebuilt rather than added
			// to.
			SetPlace(3, 2);
			game.Run("tap btn_championship");
			screen = game.Screen();
			Assert.Equal(new[] { 1, 4, 6 }, new[] { "button btn_open", "button btn_complete", "sprite on: star_on" }.Select(l => Count(screen, l)));
			Assert.Equal(12, Object.FindObjectsOfType<StageItem>().Length);
		}
	}

	[Fact]
	public void WorldFinalOpensItsStagesInTurnAndItsFirstStageIsARace()
	{
		using (var game = new Game()) {
			// Stages 1 to 11 finish first and stage 12 second. Its complete button, addressed as
			// "btn_complete 12", then opens World Final.
			for (int stage = 1; stage <= 11; stage++)
				SetPlace(stage, 1);
			SetPlace(12, 2);
			game.Run("tap btn_swim", "tap btn_championship", "tap btn_complete 12");
			var screen = game.Screen();
			Assert.Equal("World Final", Title(game));
			Assert.Contains("text tm_stage: Stage 1  |  Breast Stroke", screen);
			Assert.Contains("text tm_stage: Stage 2  |  Butterfly\nbutton btn_open", screen);
			Assert.Equal(new[] { 1, 1, 2 }, new[] { "button btn_open", "button btn_complete", "sprite on: star_on" }.Select(l => Count(screen, l)));
			game.Run("tap btn_back");
			// World Final is built per visit: back must leave no copy.
			Assert.Equal(0, Copies("WorldFinalMode"));
			// World Final's first stage, its only complete button, starts a race whose level is
			// 11, the 0-based index of stage 12.
			game.Run("tap btn_complete 12", "tap btn_complete", "wait 2");
			Assert.Equal(2, Application.loadedLevel);
			Assert.Equal(11, PlayerAttributes.StageChoosed.level);
		}
	}

	[Fact]
	public void MenusWorkAgainAfterARace()
	{
		using (var game = new Game()) {
			// Runs a practice race and returns to the main menu through the race's menu buttons.
			// Game Mode must still open and close after that.
			game.Run("tap btn_swim", "tap btn_practice", "tap btn_free", "wait 3", "tap btn_menu", "tap btn_mainMen", "tap btn_restart", "wait 3");
			Assert.Equal("Main Menu", Title(game));
			game.Run("tap btn_swim");
			Assert.Equal("Game Mode", Title(game));
			game.Run("tap btn_back");
			Assert.Equal("Main Menu", Title(game));
			// Back from Game Mode lands on the main menu and must not count as a quit.
			Assert.False(EngineHost.QuitRequested);
		}
	}

	/// <summary>
	/// A copy of the program in a network namespace of its own, where no interface is up.
	/// </summary>
	[Fact]
	public void WithoutANetworkMultiplayerAndFacebookLoginOnlyAlert()
	{
		// unshare -rn runs the child in a new user namespace as root and in a new network
		// namespace. The child reads commands from standard input, one per line.
		var start = new ProcessStartInfo("unshare", "-rn dotnet " + Path.Combine(AppContext.BaseDirectory, "SwimGame.dll")) {
			RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		start.Environment["PERSISTENT_DATA_PATH"] = Directory.CreateTempSubdirectory("swim").FullName;
		using (var process = Process.Start(start)) {
			process.StandardInput.Write("wait 2\ntap btn_swim\ntap btn_multiplayer\nscreen\ntap btn_back\ntap btn_settings\ntap btn_fbSignIn\nscreen\n");
			// Closing standard input ends the command list, so ReadToEnd returns once the child
			// exits, within the 60-second limit.
			process.StandardInput.Close();
			var output = process.StandardOutput.ReadToEnd();
			Assert.True(process.WaitForExit(60000));
			var screens = output.Split("[dialog]");
			// Splitting on "[dialog]" must give three pieces, so each screen command showed
			// exactly one dialog. The first shows the multiplayer alert over Game Mode, the second
			// the internet alert over Settings with the name field.
			Assert.Equal(3, screens.Length);
			Assert.StartsWith(" Please check your Wi-fi connection for play multiplayer mode", screens[1]);
			Assert.Contains("button btn_practice", screens[1]);
			Assert.StartsWith(" Please check your internet connection", screens[2]);
			Assert.Contains("text inputLabel: Player", screens[2]);
		}
	}
}

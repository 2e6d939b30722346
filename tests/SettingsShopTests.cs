/*
 * Tests settings, the shop, store purchases, ads and localization through the Game harness. Tests
 * of persistence run a second Game on the first one's DataPath so it reads the same save files.
 * Paid makes the store answer as paid only for the length of one action. TopSpeed starts a
 * practice race and reads the player's maximum speed, so upgrade bonuses can be compared against a
 * run without them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsShopTests
{
	static bool Muted()
	{
		// Muting is read from the AudioSource on the SoundController instance.
		return SoundController.Instance.GetComponent<AudioSource>().mute;
	}

	/// <summary>Races practice freestyle from the game mode screen; the player's top speed.</summary>
	static float TopSpeed(Game game)
	{
		game.Run("tap btn_practice", "tap btn_free", "wait 2");
		return EngineHost.AllGameObjects().First(g => g.name == "swimmer0").GetComponent<Swimmer>().getMaxV();
	}

	static void Paid(Action action)
	{
		// The flag is static, so the finally block resets it even when an assertion inside the
		// action throws, and later store taps fail again.
		AndroidInAppPurchaseManager.TestAnswersPaid = true;
		try {
			action();
		} finally {
			AndroidInAppPurchaseManager.TestAnswersPaid = false;
		}
	}

	[Fact]
	public void SettingsAreKeptAcrossStartsAndSetTheName()
	{
		string path;
		using (var game = new Game()) {
			// The data path is taken inside the first using so the second Game can reopen the same
			// save folder.
			path = game.DataPath;
			game.Run("tap btn_settings", "tap btn_sound");
			Assert.False(Muted());
			Assert.Contains("[music] picker opened", game.Run("tap btn_ipod"));
			Assert.True(Muted());
			// Six backspaces go before the new name, and the label must then read exactly Ann.
			game.Run("tap textInput", "type \b\b\b\b\b\bAnn", "tap btn_back", "tap btn_settings");
			Assert.Contains("text inputLabel: Ann\n", game.Screen());
			Assert.Contains("[facebook] logged in", game.Run("tap btn_fbSignIn"));
			var name = Environment.UserName;
			// A Facebook login replaces the name with the system user name cut to 19 characters;
			// Math.Min covers shorter names.
			Assert.Contains("text inputLabel: " + name.Substring(0, Math.Min(19, name.Length)) + "\n", game.Screen());
		}
		using (var game = new Game(path)) {
			Assert.True(Muted());
			game.Run("tap btn_settings");
			var screen = game.Screen();
			Assert.Contains("sprite off: music_off", screen);
			Assert.Contains("sprite off: sound_off", screen);
		}
	}

	[Fact]
	public void ShopSellsLevelOneForCoinsAndSendsTheRestToTheStore()
	{
		float plain;
		using (var game = new Game()) {
			game.Run("tap btn_swim");
			// Top speed is measured on a fresh game with no upgrades, as the base for the goggles
			// bonus.
			plain = TopSpeed(game);
		}
		using (var game = new Game()) {
			PlayerAttributes.Instance.Coins = 2000;
			// With 2000 coins the 1500-coin goggles leave 500.
			game.Run("tap btn_swim", "tap btn_shop", "tap goggles_1");
			var screen = game.Screen();
			Assert.Contains("text tm_description: Aqua Blast goggles", screen);
			Assert.Contains("text tm_bonus: Swimming max speed: +2.00%", screen);
			Assert.Contains("text tm_coast: 1500", screen);
			game.Run("tap btn_buy");
			Assert.Equal(1, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles));
			Assert.Contains("text tm_coins: 500", game.Screen());
			// Exactly one screen line may equal the buy button after the purchase.
			Assert.Single(game.Screen().Split('\n'), "button btn_buy");

			// The cap costs more than the 500 coins left, so the buy opens More Coins and the
			// balance is unchanged.
			game.Run("tap cap_1", "tap btn_buy");
			Assert.Contains("text tm_title: More Coins", game.Screen());
			Assert.Equal(500, PlayerAttributes.Instance.Coins);
			game.Run("tap btn_back", "tap goggles_2");
			// Level 2 goes to the store, which fails while Paid is off, so the goggles stay at
			// level 1.
			Assert.Contains("[dialog] Product Purchase Failed", game.Run("tap btn_buy", "wait 0.1"));
			Assert.Contains("[dialog] Products were restored", game.Run("tap btn_restore", "wait 0.1"));
			Assert.Equal(1, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles));

			game.Run("tap btn_back");
			// Goggles level 1 adds 2%, compared to four decimal places.
			Assert.Equal(plain * 1.02f, TopSpeed(game), 4);
		}
	}

	[Fact]
	public void MoreCoinsPacksGoToTheStoreAndAddTheirCoinsOnlyWhenPaid()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_shop", "tap btn_buy");
			Assert.Contains("[dialog] Product Purchase Failed", game.Run("tap btn_coins_pack500", "wait 0.1"));
			Assert.Equal(0, PlayerAttributes.Instance.Coins);
			Paid(() => {
				int coins = 0;
				foreach (var pack in new[] { 500, 1500, 3500, 7500 }) {
					game.Run("tap btn_coins_pack" + pack, "wait 0.1");
					coins += pack;
					Assert.Equal(coins, PlayerAttributes.Instance.Coins);
				}
				// The four packs add up: 500 + 1500 + 3500 + 7500 = 13000.
				Assert.Contains("text tm_coins: 13000", game.Screen());
			});
		}
	}

	[Fact]
	public void MainMenuShowsRemoveAdsAndHidesTheBannerWhileItShows()
	{
		using (var game = new Game()) {
			var screen = game.Screen();
			Assert.Contains("button btn_removeAds", screen);
			Assert.DoesNotContain("btn_moreApps", screen);
			Assert.Contains("[ads] banner shown", game.Run("tap btn_settings"));
			Assert.Contains("[ads] banner hidden", game.Run("tap btn_back"));
			Assert.Contains("[dialog] Product Purchase Failed", game.Run("tap btn_removeAds", "wait 0.1"));
			Assert.Contains("button btn_removeAds", game.Screen());
		}
	}

	[Fact]
	public void LangPicksTheLanguageOfTheLabels()
	{
		using (var game = new Game(null, "de_DE.UTF-8")) {
			Assert.Contains("text tm_title: Hauptmenü", game.Screen());
			game.Run("tap btn_settings");
			Assert.Contains("text tm_music: Musik", game.Screen());
		}
	}

	[Fact]
	public void WithoutTheLocalizationFileTheLabelsKeepTheirOwnText()
	{
		var file = Path.Combine(Application.streamingAssetsPath, "Localization.plist");
		// The table is moved aside and moved back in finally, so a failing assertion still
		// restores it.
		File.Move(file, file + ".away");
		try {
			using (var game = new Game(null, "de_DE.UTF-8")) {
				game.Run("tap btn_settings");
				Assert.Contains("text tm_music: Music", game.Screen());
				Assert.DoesNotContain("NullReferenceException", game.Output);
			}
		} finally {
			File.Move(file + ".away", file);
		}
	}

	[Fact]
	public void CoinsLevelsStagesAndPreferencesAreReadBackOnTheNextStart()
	{
		string path;
		using (var game = new Game()) {
			path = game.DataPath;
			PlayerAttributes.Instance.Coins = 1600;
			// 1600 coins minus the 1500-coin goggles leaves the 100 checked at the next start.
			game.Run("tap btn_swim", "tap btn_shop", "tap btn_buy");
			var stage = PlayerAttributes.Instance.GetStageValue(0);
			stage.place = 2;
			PlayerAttributes.Instance.SetStageValue(stage);
			game.Run("tap btn_back", "tap btn_back", "tap btn_settings", "tap btn_music");
			// Both save files must already exist before the game is disposed.
			Assert.True(File.Exists(Path.Combine(game.DataPath, "base.data")));
			Assert.True(File.Exists(Path.Combine(game.DataPath, "PlayerPrefs.txt")));
		}
		using (var game = new Game(path)) {
			Assert.Contains("text tm_coins: 100", game.Run("tap btn_swim", "tap btn_shop", "screen"));
			Assert.Equal(1, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles));
			Assert.Equal(2, PlayerAttributes.Instance.GetStageValue(0).place);
			Assert.False(PlayerAttributes.IsMusic);
		}
	}

	[Fact]
	public void NameIsShownCutTo19AndAnEmptyNameBecomesPlayer()
	{
		using (var game = new Game()) {
			// A 20-character name is stored whole but shown cut to its first 19 characters.
			game.Run("tap btn_settings", "tap textInput", "type \b\b\b\b\b\bSwimmerOfTheYear2026", "tap btn_back", "tap btn_settings");
			Assert.Contains("text inputLabel: SwimmerOfTheYear202\n", game.Screen());
			Assert.Equal("SwimmerOfTheYear2026", PlayerAttributes.PlayerName);
			// Twenty backspaces empty the name, and the label falls back to Player.
			game.Run("tap textInput", "type " + new string('\b', 20), "tap btn_back", "tap btn_settings");
			Assert.Contains("text inputLabel: Player\n", game.Screen());
		}
	}

	[Fact]
	public void PaidLevelsRaiseTheirOwnItemAndLevelsOnlyGoUp()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_shop", "tap suit_3");
			// Paid purchases set the chosen item's level directly, so the suit reaches 3 and the
			// cap 2 with no lower levels bought.
			Paid(() => game.Run("tap btn_buy", "wait 0.1", "tap cap_2", "tap btn_buy", "wait 0.1"));
			Assert.Equal(3, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Suits));
			Assert.Equal(2, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Cap));
			Assert.Equal(0, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Goggles));
			// Setting a lower level leaves the suit at 3.
			PlayerAttributes.Instance.SetLevelForItem(UpgradeItems.Suits, 1);
			Assert.Equal(3, PlayerAttributes.Instance.GetLevelForItem(UpgradeItems.Suits));
		}
	}

	[Fact]
	public void RemoveAdsPaidHidesItsButtonAndTheBannerForGood()
	{
		string path;
		using (var game = new Game()) {
			path = game.DataPath;
			// A paid remove-ads also holds at the next start, read from the same data path.
			Paid(() => game.Run("tap btn_removeAds", "wait 0.1"));
			Assert.DoesNotContain("btn_removeAds", game.Screen());
			Assert.DoesNotContain("banner shown", game.Run("tap btn_settings"));
		}
		using (var game = new Game(path))
			Assert.DoesNotContain("btn_removeAds", game.Screen());
	}

	[Theory]
	[InlineData("es_ES.UTF-8", "Menú principal")]
	[InlineData("ro_RO.UTF-8", "Meniu principal")]
	[InlineData("fr_FR.UTF-8", "Main Menu")]
	public void EachTableReadsItsLanguageAndOthersReadEnglish(string lang, string title)
	{
		// Spanish and Romanian have their own titles, while French falls back to English.
		using (var game = new Game(null, lang))
			Assert.Contains("text tm_title: " + title + "\n", game.Screen());
	}
}

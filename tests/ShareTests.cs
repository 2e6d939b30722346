using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares of a result from the result popups: the Facebook post and the Instagram picture.
/// </summary>
public class ShareTests
{
	// Strokes until the player has finished, taking the turn when its button shows.
	const string Swim = "repeat 80 key LeftArrow; wait 0.2; key RightArrow; wait 0.2; tap btn_turn";
	static readonly Color Blue = new Color(0f, 0f, 1f, 1f);
	const string NoInstagram = "[dialog] Instagram unavailable. You need to install Instagram in your device in order to share this image.";

	[Fact]
	public void FacebookButtonPostsThePracticeResult()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_practice", "tap btn_free", "wait 4.5", "tap btn_drive", Swim);
			var time = Regex.Match(game.Screen(), @"text tm_time: (\S+)").Groups[1].Value;
			Assert.Contains("[facebook] post: I just practiced swimming the 50 m. Freestyle with a time of " + time + " can you beat that?", game.Run("tap btn_fb"));
		}
	}

	[Fact]
	public void InstagramButtonOfAChampionshipResultSaysInstagramIsMissingOncePerTap()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_championship", "tap btn_open", "wait 2", "tap btn_restart", "wait 4.5", "tap btn_drive", Swim);
			Assert.Contains("popup WinChampionship", game.Screen());
			// The game stops listening once answered: a second tap shows one more alert, not two.
			var printed = game.Run("tap btn_inst", "tap btn_inst");
			Assert.Equal(2, Regex.Matches(printed, Regex.Escape(NoInstagram)).Count);
		}
	}

	[Fact]
	public void FacebookTextTellsTheChampionshipLevelAndTheLapsAndMedleyOfAMultiplayerRace()
	{
		using (var game = new Game()) {
			game.Run("tap btn_swim", "tap btn_practice", "tap btn_free", "wait 2");
			PlayerAttributes.GameMode = GamePlayMode.Championship;
			var win = (PopUpWin)PopUpNavigation.Instance.ShowPopUp(PopUpTypes.WinChampionship);
			win.SetDescriptionValues(PlayerAttributes.Instance.GetStageValue(4), 61.5f, SwimmingStyle.Butterfly);
			Assert.Contains("post: Just won Championship Level 5 with a time of 01:01:50, can you beat that?", game.Run("tap btn_fb"));
			win.gameObject.SetActive(false);

			PlayerAttributes.GameMode = GamePlayMode.Multiplayer;
			var multi = (PopUpWinMultiplayer)PopUpNavigation.Instance.ShowPopUp(PopUpTypes.WinMultiplayer);
			// Stage 10 swims two laps of each style: the change of style comes at its third lap.
			multi.SetDescriptionValues(PlayerAttributes.Instance.GetStageValue(9), 250f, SwimmingStyle.Butterfly);
			Assert.Contains("post: I just beat my friend at the 400 m. Medley with a time of 04:10:00. Who's next?", game.Run("tap btn_fb"));
			multi.SetDescriptionValues(PlayerAttributes.Instance.GetStageValue(5), 100f, SwimmingStyle.Freestyle);
			Assert.Contains("post: I just beat my friend at the 200 m. Freestyle with a time of 01:40:00. Who's next?", game.Run("tap btn_fb"));
		}
	}

	[Fact]
	public void InstagramPictureCopiesTheFontGlyphsOntoACopyOfThePostTexture()
	{
		var font = new Font("Arial");
		var glyphs = (Texture2D)font.material.mainTexture;
		var post = new Texture2D(512, 512);
		post.SetPixels(Enumerable.Repeat(Blue, 512 * 512).ToArray());
		const string text = "Style: Free Style\nYour time: 00:26:99";

		var picture = TestDrawing.DrawText(text, font, glyphs, post);

		Assert.All(post.GetPixels(), p => Assert.Equal(Blue, p));
		var drawn = picture.GetPixels();
		var changed = Enumerable.Range(0, drawn.Length).Where(i => drawn[i] != Blue).ToArray();
		// Every opaque pixel of each glyph lands once, as the glyph's colour, in the lower half
		// (the text goes 60% down the picture, and rows count from the bottom).
		Assert.Equal(text.Where(c => c != '\n').Sum(c => Opaque(font, glyphs, c)), changed.Length);
		Assert.All(changed, i => Assert.True(drawn[i] == Color.white && i / 512 < 256));
	}

	static int Opaque(Font font, Texture2D glyphs, char c)
	{
		CharacterInfo info;
		font.GetCharacterInfo(c, out info, font.fontSize);
		var pixels = glyphs.GetPixels();
		int w = glyphs.width, h = glyphs.height, n = 0;
		for (int y = (int)(info.uv.y * h); y < (int)((info.uv.y + info.uv.height) * h); y++)
			for (int x = (int)(info.uv.x * w); x < (int)((info.uv.x + info.uv.width) * w); x++)
				n += pixels[y * w + x].a > 0 ? 1 : 0;
		return n;
	}
}

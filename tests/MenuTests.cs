using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartPrintsTheManagersAndOpensTheMainMenu()
	{
		using (var game = new Game()) {
			var screen = game.Screen();
			Assert.Contains("button btn_swim", screen);
			Assert.Contains("button btn_howToPlay", screen);
		}
	}
}

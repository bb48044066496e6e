/*
 * Starts the game and checks it shows the logo, then the loading bar, then the main menu without
 * errors.
 */
using System.Linq;
using Xunit;

public class StartupTests
{
	[Fact]
	public void StartsThroughLogoAndLoadingToTheMainMenu()
	{
		using (var game = new Game())
		{
			Assert.True(game.Until(() => game.Screen().Contains("weldetra_anm_003"), 2), "logo");
			Assert.True(game.Until(() => game.Is("LoadingProcess.IsEnabled") == "True", 5), "loading bar");
			game.ToMainMenu();
			Assert.Contains("UI_MainMenu/buttong/menu_play_new", game.Screen());
			Assert.Empty(game.Errors());
		}
	}
}

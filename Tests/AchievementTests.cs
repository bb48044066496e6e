/*
 * Drives the achievement system through the Game harness: the list opened from the main menu and
 * paged with Up and Down, the popups a game start raises one after another, and per-row thresholds
 * that are reported once and kept on disk. The helpers call AchievementManager's static methods by
 * reflection and turn what they return into row IDs.
 */
using System.Collections;
using System.Linq;
using Xunit;

public class AchievementTests
{
	static bool IsGet(Game game, int id) { return (bool)game.Call("AchievementManager.CheckAchievementGet", id); }
	/// <summary>
	/// IDs of rows newly earned since the previous check, so an immediate second call returns none.
	/// </summary>
	static int[] NewRows(Game game) { return ((IEnumerable)game.Call("AchievementManager.CheckAchievement")).Cast<object>().Select(d => (int)Game.Of(d, "ID")).ToArray(); }
	static void Count(Game game, string name, int n) { game.Call("AchievementManager.AddVarCount", name, n); }

	[Fact]
	public void XOnTheMainMenuOpensTheListUpDownTurnItsPagesBackClosesIt()
	{
		using (var game = new Game().ToMainMenu())
		{
			Count(game, "finish teaching mode", 1);
			game.Platform.Command("points 40");
			game.Send("1 X");
			string screen = game.Screen();
			Assert.Contains("TitleText text \"目前达成的成就  1 / 50\"", screen);
			Assert.Contains("PageGroup2/Achive_Bar1/Text1a text \"新手上路\"", screen);
			Assert.Contains("BtnText4 text \"1 / 7\"", screen);
			// The points come from the platform on another thread, so this waits in real time too.
			Assert.True(game.Within(() => game.Screen().Contains("BtnText7 text \"40\"")), "the platform's reward points");
			game.Send("1 Down", 1);
			Assert.Contains("BtnText4 text \"2 / 7\"", game.Screen());
			Assert.Contains("PageGroup2/Achive_Bar1/Text1a text \"挑战不断\"", game.Screen()); // row 9
			game.Send("1 Up", 1);
			Assert.Contains("BtnText4 text \"1 / 7\"", game.Screen());
			game.Send("1 Back");
			Assert.DoesNotContain("Achivement_System", game.Screen());
			Assert.Equal("MainMenu", game.Is("UIProcess.MenuType"));
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void AGameStartEarnsAchievementsThatPopUpOneAtATime()
	{
		using (var game = new Game().ToMainMenu())
		{
			game.Set("MainProcess.GameMode", 1);
			game.Call("UIProcess.StartGame");
			Assert.True(game.Until(() => game.Screen().Contains("Achivement(Clone)"), 15), "popup");
			Assert.Contains("Text1a text \"单打入门\"", game.Screen()); // play nomal mode 1
			Assert.DoesNotContain("\"初次登场\"", game.Screen());
			Assert.True(game.Until(() => game.Screen().Contains("Text1a text \"初次登场\""), 10), "next popup"); // logingame 1
			Assert.DoesNotContain("\"单打入门\"", game.Screen());
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void EachRowIsEarnedAtItsCountReportedOnceAndKeptAfterARestart()
	{
		string data;
		// No controllers, so nothing but the counters drives the manager.
		using (var game = new Game(controllers: 0))
		{
			data = game.DataPath;
			// "logingame   1" has rows 2, 3 and 4 at 1, 10 and 50 games.
			Count(game, "logingame   1", 1);
			Assert.Equal(new[] { 2 }, NewRows(game));
			Assert.Empty(NewRows(game));
			// Brings the count to 9, one short of row 3's threshold of 10.
			Count(game, "logingame   1", 8);
			Assert.True(IsGet(game, 2));
			Assert.False(IsGet(game, 3));
		}
		// Reusing the first run's data path is what lets the saved counts and earned rows be read
		// back.
		using (var game = new Game(controllers: 0, dataPath: data))
		{
			Assert.True(IsGet(game, 2));
			Assert.Empty(NewRows(game));
			// The tenth game earns row 3, while row 4 still needs 50.
			Count(game, "logingame   1", 1);
			Assert.Equal(new[] { 3 }, NewRows(game));
			Assert.False(IsGet(game, 4));
		}
	}
}

/*
 * Opens Setting from the main menu and moves its four rows (music, sound, resolution, quality)
 * with Left and Right, checking the levels after Save, Cancel and Default, that only Save reaches
 * the data folder, and that each level stops at its ends. Resolution and quality are applied while
 * they change, so Cancel must put the screen size back as well.
 */
using System;
using Xunit;

public class SettingsTests
{
	// Music, sound, resolution, quality.
	static string Levels(Game game)
	{
		// Invariant culture, so 0.5 is written with a dot on any machine.
		return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.0} {1:0.0} {2} {3}", game.Get("SoundProcess.MusicLevel"),
			game.Get("SoundProcess.SoundLevel"), game.Get("GlobalSetting.ResolutionLevel"), game.Get("GlobalSetting.QualityLevel"));
	}

	static void Open(Game game)
	{
		// Setting is the third main menu button.
		game.Send("1 Down"); game.Send("1 Down"); game.Send("1 Enter");
		Assert.Equal("Setting", game.Is("UIProcess.MenuType"));
	}

	[Fact]
	public void SaveKeepsTheSettingsAfterARestartCancelRestoresDefaultResets()
	{
		string data;
		using (var game = new Game().ToMainMenu())
		{
			data = game.DataPath;
			Assert.Equal("0.5 0.5 1 0", Levels(game));
			Open(game);
			// Music +0.1 to 0.6, sound -0.1 to 0.4, resolution 1 to 0, quality 0 to 1, then Down
			// to the button row and two Rights to Save.
			foreach (string key in new[] { "Right", "Down", "Left", "Down", "Left", "Down", "Right", "Down", "Right", "Right" }) game.Send("1 " + key, 0.1f);
			game.Send("1 Enter");                                        // Save
			Assert.Equal("MainMenu", game.Is("UIProcess.MenuType"));
			Assert.Equal("0.6 0.4 0 1", Levels(game));
			Open(game);
			game.Send("1 Right", 0.1f); game.Send("1 Down", 0.1f); game.Send("1 Right", 0.1f); game.Send("1 Down", 0.1f); game.Send("1 Right", 0.1f);
			// Resolution 1 is shown as 1280x720 at once, before any Save.
			Assert.Equal("0.7 0.5 1 1 1280x720", Levels(game) + " " + game.Get("UnityEngine.Screen.width") + "x" + game.Get("UnityEngine.Screen.height"));
			game.Send("1 Back");                                         // Cancel
			// Back brings back the saved levels and the 800x480 of resolution 0.
			Assert.Equal("0.6 0.4 0 1 MainMenu 800x480", Levels(game) + " " + game.Is("UIProcess.MenuType") + " " + game.Get("UnityEngine.Screen.width") + "x" + game.Get("UnityEngine.Screen.height"));
			Open(game);
			for (int i = 0; i < 4; i++) game.Send("1 Down", 0.1f);
			game.Send("1 Right", 0.1f); game.Send("1 Enter");           // Default
			// Default resets the levels but stays on Setting; the Back after it cancels, so the
			// restart still reads 0.6 0.4 0 1.
			Assert.Equal("0.5 0.5 1 0 Setting", Levels(game) + " " + game.Is("UIProcess.MenuType"));
			game.Send("1 Back");
		}
		using (var game = new Game(dataPath: data).ToMainMenu())
		{
			Assert.Equal("0.6 0.4 0 1", Levels(game));
			// The saved quality level 1 is named Good.
			Assert.Equal("800x480 Good", game.Get("UnityEngine.Screen.width") + "x" + game.Get("UnityEngine.Screen.height") + " " + game.Get("UnityEngine.QualitySettings.currentLevel"));
		}
	}

	[Fact]
	public void LevelsStopAtTheirEnds()
	{
		using (var game = new Game().ToMainMenu())
		{
			Open(game);
			string[] ends = new string[2];
			for (int end = 0; end < 2; end++)
			{
				for (int row = 0; row < 4; row++)
				{
					// Twelve presses run past every row's range, for example 0.5 to 1.0 for music
					// takes only five.
					for (int i = 0; i < 12; i++) game.Send(end == 0 ? "1 Right" : "1 Left", 0.05f);
					game.Send("1 Down", 0.05f);
				}
				ends[end] = Levels(game);
				game.Send("1 Down", 0.05f); // from the buttons' row back to the top
			}
			Assert.Equal(new[] { "1.0 1.0 2 1", "0.0 0.0 0 0" }, ends);
		}
	}
}

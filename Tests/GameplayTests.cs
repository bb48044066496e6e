using System;
using System.Linq;
using Xunit;

// The games (modes 1 to 4), the pause and end screens, and the rules they rest on: ranking, throw
// rating, item choice.
public class GameplayTests
{
	static object Player(Game game, int id) { return ((Array)game.Get("MainProcess.Players")).GetValue(id); }
	static int Score(Game game, int id) { return (int)Game.Of(Player(game, id), "GameScore"); }
	static string Step(Game game) { return game.Is("MainProcess.GameStep"); }
	// A step of a running game (after the main menu the last game's step is still there).
	static void WaitFor(Game game, string step, float seconds = 30) { Assert.True(game.Until(() => game.Get("MainProcess.Me") != null && Step(game) == step, seconds), step); }
	// The clip the avatar plays (Win, Lose, ...).
	static string Action(Game game, int id) { return "" + Game.Of(Game.Of(Game.Of(Player(game, id), "Player"), "NowAction"), "ActionName"); }

	// Ready and a throw message, n times; after each rack of five the player walks to the next one.
	static void Throw(Game game, int id, int n, string throwLine)
	{
		for (int i = 0; i < n && Step(game) == "Playing"; i++)
		{
			game.Send(id + " Ready", 0.2f);
			game.Send(id + " " + throwLine, 0.3f);
			if ((int)game.Get("MainProcess.BallCount") % 5 == 0) game.Run(1);
		}
	}

	// The result screen ignores a press in its first 0.3 s; Enter then moves on.
	static void ToResult(Game game, string menu)
	{
		WaitFor(game, "ShowResult", 120);
		game.Run(0.5f);
		Assert.Equal(menu, game.Is("UIProcess.MenuType"));
	}

	static Game StartFromMenu(int controllers, params string[] lines)
	{
		var game = new Game(controllers: controllers).ToMainMenu();
		Game.SetField(game.Call("ShopProcess.GetItem", "E04"), "CanUsed", true); // training finished
		foreach (string line in lines) game.Send(line.TrimEnd('+'), line.EndsWith("+") ? 2.5f : 0.5f);
		return game;
	}

	[Fact]
	public void SingleGameScoresAndMissesEndsWithItsResultAndKeepsTheRankingAfterARestart()
	{
		string data;
		using (var game = StartFromMenu(1, "1 Enter", "1 Down", "1 Enter", "1 Enter+", "1 Enter+", "1 Enter"))
		{
			data = game.DataPath;
			WaitFor(game, "Standby");
			Assert.Contains("GamingMessage/time_start texture basketeball_text_3", game.Screen());
			WaitFor(game, "Playing", 10);
			Throw(game, 1, 1, "Throw:0.03");
			Assert.Contains("throw_resule texture PERFECT", game.Screen());
			game.Run(1.5f);
			Assert.Equal(1, Score(game, 1));
			Assert.DoesNotContain("throw_resule", game.Screen()); // closed after a second
			Throw(game, 1, 1, "Throw:-0.2");
			Assert.Contains("throw_resule texture TOO LATE", game.Screen());
			game.Run(1.5f);
			Assert.Equal(1, Score(game, 1));
			// The timer's digits as its time passes 100 s.
			game.Call("UIProcess.SetTime", 99.99f); game.Call("UIProcess.SetTime", 100f);
			Throw(game, 1, 4, "Throw:0");
			Throw(game, 1, 1, "Throw:0.06");
			Throw(game, 1, 18, "Throw:0");
			Assert.Equal("25", game.Is("MainProcess.BallCount"));
			// Each milestone of throw ratings counts once, on the throw that reaches it.
			Assert.Equal("1 1", game.Call("UnityEngine.PlayerPrefs.GetInt", "AchievementVar Great Count 1") + " " + game.Call("UnityEngine.PlayerPrefs.GetInt", "AchievementVar Perfect count 5"));
			WaitFor(game, "EndWait", 10);
			Assert.Equal("Win", Action(game, 1));
			// 19 normal balls and 5 money balls of 2: 29.
			ToResult(game, "Result1");
			string screen = game.Screen();
			for (int i = 0; i < 6; i++) Assert.Contains("icon_1/text" + (i + 1) + " texture text_" + "190529"[i], screen);
			game.Send("1 Enter", 1);
			Assert.Equal("Ranking", game.Is("UIProcess.MenuType"));
			Assert.Contains("UI_Ranking/icon_1/Score11 texture text_9", game.Screen());
			Assert.Equal("29 Male00 29", game.Call("UnityEngine.PlayerPrefs.GetInt", "RecordScore0") + " " + game.Call("UnityEngine.PlayerPrefs.GetString", "RecordName0") + " " + game.Call("UnityEngine.PlayerPrefs.GetInt", "RecordTopScore"));
			game.Send("1 Enter", 1);
			Assert.Equal("End", game.Is("UIProcess.MenuType"));
			game.Send("1 Back");                  // the end screen's "main menu"
			Assert.Equal("MainMenu", game.Is("UIProcess.MenuType"));
			Assert.Empty(game.Errors());
		}
		using (var game = new Game(dataPath: data).ToMainMenu())
		{
			game.Key("F10"); game.Click("Single Play");
			WaitFor(game, "StartWait");
			game.Key("F10"); game.Click("UI:Ranking");
			Assert.Contains("UI_Ranking/icon_1/Score10 texture text_2", game.Screen());
			Assert.Contains("UI_Ranking/icon_1_1/Score01 texture text_9", game.Screen());
		}
	}

	[Fact]
	public void BackPausesAndThePauseButtonsContinueRestartGoToTheMenuAndLeave()
	{
		using (var game = new Game().ToMainMenu())
		{
			game.Key("F10"); game.Click("Single Play");
			WaitFor(game, "Playing");
			Throw(game, 1, 1, "Throw:0");
			game.Send("1 Back");
			Assert.Equal("Pause 0", game.Is("UIProcess.MenuType") + " " + game.Is("UnityEngine.Time.timeScale"));
			Assert.Contains("UI_Pause/btn/btn_continue", game.Screen());
			game.Send("1 Enter", 1.5f);              // continue
			Assert.Equal("Gaming 1 1", game.Is("UIProcess.MenuType") + " " + game.Is("UnityEngine.Time.timeScale") + " " + Score(game, 1));
			game.Send("1 Back"); game.Send("1 Down"); game.Send("1 Enter"); // restart
			WaitFor(game, "StartWait");
			Assert.Equal(0, Score(game, 1));
			game.Send("1 Back"); game.Send("1 Down"); game.Send("1 Down"); game.Send("1 Enter"); // main menu
			Assert.Equal("MainMenu 1", game.Is("UIProcess.MenuType") + " " + game.Is("UnityEngine.Time.timeScale"));
			game.Key("F10"); game.Click("Single Play");
			WaitFor(game, "StartWait");
			game.Send("1 Back"); game.Send("1 Up"); game.Send("1 Enter"); // leave
			Assert.True(game.Until(() => game.Quit, 5), "quit");
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void TwoPlayersPlayInTurnToResult2()
	{
		using (var game = StartFromMenu(2, "1 Enter", "1 Down", "1 Down", "1 Enter", "1 Enter+", "1 Enter+", "1 Enter", "2 Enter+", "2 Enter+", "2 Enter"))
		{
			WaitFor(game, "Playing");
			Throw(game, 1, 25, "Throw:0");
			Assert.True(game.Until(() => game.Is("MainProcess.NowPlayerIndex") == "2" && Step(game) == "Playing", 30), "player 2");
			Assert.Contains("player_start texture 2p game player", game.Screen());
			Throw(game, 2, 25, "Throw:-0.2");
			WaitFor(game, "EndWait", 10);
			Assert.Equal("Lose", Action(game, 2)); // 0 against player 1's 30
			ToResult(game, "Result2");
			string screen = game.Screen();
			for (int i = 0; i < 6; i++)
			{
				Assert.Contains("icon_1_1/text" + (i + 1) + " texture text_" + "200530"[i], screen);
				Assert.Contains("icon_2/text" + (i + 1) + " texture text_0", screen);
			}
			Assert.Empty(game.Errors());
		}
	}

	// Challenge 10: ten good throws make 12 (two money balls), three make 3.
	[Theory]
	[InlineData(10, "challenge successful", "ResultGift")]
	[InlineData(3, "challenge failed", "Result1")]
	public void ChallengeTenIsReachedOrMissed(int throws, string picture, string afterResult)
	{
		using (var game = new Game().ToMainMenu())
		{
			game.Key("F10"); game.Click("Challenge:10");
			WaitFor(game, "Playing");
			Throw(game, 1, throws, "Throw:0");
			WaitFor(game, "EndWait", 120);
			Assert.Contains("GamingMessage/resule_end texture " + picture, game.Screen());
			ToResult(game, "Result1");
			game.Send("1 Enter", 1);
			Assert.Equal(afterResult, game.Is("UIProcess.MenuType"));
			Assert.Equal(throws == 10, (bool)Game.Of(game.Call("ShopProcess.GetItem", "C01"), "CanUsed"));
			game.Send("1 Enter", 1);
			Assert.Equal("End", game.Is("UIProcess.MenuType"));
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void PkFromTheTestMenuPlaysBothAtOnceToResult4()
	{
		using (var game = new Game(controllers: 2).ToMainMenu())
		{
			Game.SetField(Player(game, 1), "ItemType", 1);
			game.Key("F10"); game.Click("PK");
			WaitFor(game, "Playing");
			Assert.Equal("GamingPK", game.Is("UIProcess.MenuType"));
			game.Call("UIProcess.SetTime", 99.99f); game.Call("UIProcess.SetTime", 100f);
			// The copy that refills a taken ball's slot shows half a second after the take.
			Func<bool> refillShown = () => (bool)Game.Of(Game.Of(((Array)Game.Of(((Array)game.Get("MainProcess.BallSockets")).GetValue(5), "Balls")).GetValue(0), "gameObject"), "active");
			for (int i = 0; i < 3; i++)
			{
				game.Send("1 Ready", 0.1f); game.Send("2 Ready", 0.1f);
				Assert.True(i > 0 || !refillShown(), "refill at once");
				game.Send("1 Throw:0", 0.1f); game.Send("2 Throw:0.2", 1.5f);
			}
			Assert.True(refillShown(), "refill");
			// Every PK ball is a money ball; player 1's item plays on player 2's goal.
			Assert.Equal("6 0", Score(game, 1) + " " + Score(game, 2));
			Assert.True((bool)Game.Of(Game.Of(Game.Of(Player(game, 2), "BasketballGoal"), "animation"), "IsPlaying", "Item01"), "item");
			ToResult(game, "Result4");
			string screen = game.Screen();
			for (int i = 0; i < 4; i++)
			{
				Assert.Contains("icon_1_2/text" + (i + 1) + " texture text_" + "0306"[i], screen);
				Assert.Contains("icon_2/text" + (i + 1) + " texture text_0", screen);
			}
			Assert.Empty(game.Errors());
		}
	}

	// The daily top 5: a tie goes above, a full list drops its last, 0 and too low a score stay out;
	// in mode 2 player 1's place moves down when player 2 goes in above it.
	[Theory]
	[InlineData("9 8 7 0 0", 8, 0, "9 8 8 7 0", 1)]
	[InlineData("9 8 7 6 5", 12, 0, "12 9 8 7 6", 0)]
	[InlineData("9 8 7 6 5", 4, 0, "9 8 7 6 5", -1)]
	[InlineData("3 0 0 0 0", 0, 0, "3 0 0 0 0", -1)]
	[InlineData("9 5 0 0 0", 6, 7, "9 7 6 5 0", 2)]
	public void RankingPlacesAScore(string before, int score, int player2, string after, int place)
	{
		using (var game = new Game(controllers: 0))
		{
			object main = Game.Of(Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "Ranking"), "AddComponent", game.Type("MainProcess"));
			int[] scores = (int[])game.Get("MainProcess.RecordScores");
			int[] given = before.Split(' ').Select(int.Parse).ToArray();
			Array.Copy(given, scores, 5);
			for (int i = 0; i < 5; i++) ((string[])game.Get("MainProcess.RecordNames"))[i] = given[i] > 0 ? "Old" : "";
			Game.SetField(Player(game, 1), "GameScore", score);
			Game.SetField(Player(game, 2), "GameScore", player2);
			Game.SetField(Player(game, 1), "Name", "New");
			Game.Of(main, "CalculateRanking", 1);
			if (player2 > 0) Game.Of(main, "CalculateRanking", 2);
			Assert.Equal(after, string.Join(" ", scores));
			Assert.Equal(place, Game.Of(Player(game, 1), "NowRecordRanking"));
			if (place >= 0) Assert.Equal("New", ((string[])game.Get("MainProcess.RecordNames"))[place]);
			string saved = string.Join(" ", Enumerable.Range(0, 5).Select(i => game.Call("UnityEngine.PlayerPrefs.GetInt", "RecordScore" + i)));
			Assert.Equal(score == 0 ? "0 0 0 0 0" : after, saved);
		}
	}

	// The top 5 is read back only on the day it was written; the all-time top always.
	[Theory]
	[InlineData(0, 7)]
	[InlineData(1, 0)]
	public void RankingOfAnotherDayIsDropped(int daysAgo, int first)
	{
		using (var game = new Game(controllers: 0))
		{
			DateTime day = DateTime.Today.AddDays(-daysAgo);
			game.Call("UnityEngine.PlayerPrefs.SetInt", "RecordScoreDate", day.Year * 10000 + day.Month * 100 + day.Day);
			game.Call("UnityEngine.PlayerPrefs.SetInt", "RecordScore0", 7);
			game.Call("UnityEngine.PlayerPrefs.SetInt", "RecordTopScore", 20);
			object main = Game.Of(Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "Ranking"), "AddComponent", game.Type("MainProcess"));
			Game.Of(main, "ReadPlayerPref");
			Assert.Equal(first, ((int[])game.Get("MainProcess.RecordScores"))[0]);
			Assert.Equal("20", game.Is("MainProcess.RecordTopScore"));
		}
	}

	// The phone's jump timing: 999 none, 99 a wrong throw, early/late beyond 0.075 (these miss),
	// perfect under 0.05, great up to 0.075; reading clears it.
	[Theory]
	[InlineData(999f, 0)]
	[InlineData(99f, 4)]
	[InlineData(0.08f, 2)]
	[InlineData(-0.08f, 3)]
	[InlineData(0.03f, 5)]
	[InlineData(-0.049f, 5)]
	[InlineData(0.06f, 6)]
	[InlineData(-0.075f, 6)]
	public void ThrowTimingIsRated(float offset, int rating)
	{
		using (var game = new Game(controllers: 0))
		{
			object player = Activator.CreateInstance(game.Type("PlayerData"));
			Game.SetField(player, "ThrowJumpHigh", offset);
			Assert.Equal(rating, Game.Of(player, "GetThrowJumpHighResule"));
			Assert.Equal(0, Game.Of(player, "GetThrowJumpHighResule"));
		}
	}

	// A won challenge (PlayerPrefs Challenge2) unlocks its level and its reward; only a usable item
	// can be chosen, and choosing one marks it alone as used and gives it to that player.
	[Fact]
	public void ChallengesUnlockTheirRewardsAndOnlyUsableItemsCanBeChosen()
	{
		using (var game = new Game(controllers: 0))
		{
			game.Call("UnityEngine.PlayerPrefs.SetString", "Challenge2", "1");
			game.Call("ShopProcess.Init");
			Func<string, bool> usable = key => (bool)Game.Of(game.Call("ShopProcess.GetItem", key), "CanUsed");
			Assert.Equal("True True False False", string.Join(" ", new[] { "E02", "C02", "E01", "C01" }.Select(usable)));
			object clothing = Enum.Parse(game.Type("ItemDataType"), "Clothing");
			Assert.False((bool)game.Call("ShopProcess.ChooseItem", 1, clothing, 1));
			Assert.True((bool)game.Call("ShopProcess.ChooseItem", 2, clothing, 2));
			Assert.Equal("0 2", Game.Of(Player(game, 1), "ClothingType") + " " + Game.Of(Player(game, 2), "ClothingType"));
			Assert.Equal("False True", Game.Of(game.Call("ShopProcess.GetItem", "C00"), "IsUsed") + " " + Game.Of(game.Call("ShopProcess.GetItem", "C02"), "IsUsed"));
		}
	}
}

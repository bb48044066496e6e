/*
 * Drives the game through its menus by sending controller buttons ("N Key" comes from controller
 * N), debug keys and clicks, then reads game state back by name to check where each input led. The
 * tests cover the main menu buttons, the mode, sex, hand and item choices and their save across a
 * restart, the exit path to both controllers, and the debug keys with the test menu. The last test
 * builds scene components directly on new GameObjects and runs frames to check their motion,
 * sound, skybox and achievement counter. Restart tests keep the first game's DataPath and hand it
 * to the second game.
 */
using System;
using System.Linq;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Indexed by controller number; these tests read 1 for 1P and 2 for 2P.
	/// </summary>
	static object Player(Game game, int id) { return ((Array)game.Get("MainProcess.Players")).GetValue(id); }

	[Fact]
	public void MainMenuButtonsOpenTheirScreens()
	{
		using (var game = new Game("menu-newcomer").ToMainMenu())
		{
			// Play before training is finished, Shop, Setting, Guide (training); Back returns.
			string[] opens = { "ChooseHand", "ChooseItem", "Setting", "ChooseHand" };
			// Each pass presses Down i times from the first button, so it relies on Back leaving
			// the cursor on the first button again; for example, i = 2 presses Down twice to reach
			// Setting.
			for (int i = 0; i < opens.Length; i++)
			{
				for (int d = 0; d < i; d++) game.Send("1 Down");
				game.Send("1 Enter");
				Assert.Equal(opens[i], game.Is("UIProcess.MenuType"));
				// The first and fourth passes both open ChooseHand, so GameMode 5 is what tells
				// the Guide apart from Play.
				if (i == 3) Assert.Equal("5", game.Is("MainProcess.GameMode")); // training
				game.Send("1 Back");
				Assert.Equal("MainMenu", game.Is("UIProcess.MenuType"));
			}
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void ChoiceScreensSaveEachPlayersSettingAndReadItBackAfterARestart()
	{
		string data;
		using (var game = new Game(controllers: 2).ToMainMenu())
		{
			data = game.DataPath;
			// With E04 usable, Play opens ChooseMode instead of the training hand choice that the
			// newcomer in the test above gets.
			Game.SetField(game.Call("ShopProcess.GetItem", "E04"), "CanUsed", true);
			game.Send("1 Enter");
			Assert.Equal("ChooseMode", game.Is("UIProcess.MenuType"));
			game.Send("1 Enter");                        // challenge
			game.Send("1 Down"); game.Send("1 Enter", 1.5f); // level 20
			Assert.Equal("2", game.Is("MainProcess.ChallengeMode"));
			Assert.Equal("ChooseSex", game.Is("UIProcess.MenuType"));
			// Two Backs step from ChooseSex back over the level list to ChooseMode.
			game.Send("1 Back"); game.Send("1 Back");
			Assert.Equal("ChooseMode", game.Is("UIProcess.MenuType"));
			game.Send("1 Down"); game.Send("1 Down"); game.Send("1 Enter"); // two players
			game.Send("1 Down"); game.Send("1 Enter", 2.5f);  // 1P female
			game.Send("1 Enter", 1.5f);                       // 1P right hand (the default)
			Assert.Equal("ChooseItem", game.Is("UIProcess.MenuType"));
			game.Send("1 Enter");                             // OK
			// After 1P's item OK, the choice passes to player 2, and from here controller 2 sends
			// the input.
			Assert.Equal("ChooseSex 2", game.Is("UIProcess.MenuType") + " " + game.Is("UIProcess.ChoosePlayerID"));
			game.Send("2 Enter", 2.5f);                       // 2P male
			// Up moves off the default right hand to the left one.
			game.Send("2 Up"); game.Send("2 Enter", 1.5f);   // 2P left hand
			game.Send("2 Enter");                             // start
			Assert.True(game.Until(() => game.Is("MainProcess.GameStep") == "StartWait", 20), "game start");
			Assert.Equal("2", game.Is("MainProcess.GameMode"));
		}
		// Only the data folder is carried over, so anything read back must have been saved there
		// by the first game.
		using (var game = new Game(dataPath: data).ToMainMenu())
		{
			// Polled, because the saved choice may be read in after the main menu appears.
			Assert.True(game.Until(() => (int)Game.Of(Player(game, 1), "SexType") == 1, 5), "read back");
			// The order is 1P sex, 1P hand, 2P sex, 2P hand: 1P female (1) right (1), then 2P male
			// (0) left (0).
			Assert.Equal("1 1 0 0", string.Join(" ", new[] { Player(game, 1), Player(game, 2) }.SelectMany(p => new[] { Game.Of(p, "SexType"), Game.Of(p, "HandType") })));
		}
	}

	[Fact]
	public void ExitFadesClosesBothControllersAndQuits()
	{
		using (var game = new Game(controllers: 2).ToMainMenu())
		{
			// Up from the first button selects Exit.
			game.Send("1 Up");
			game.Send("1 Enter", 0.1f);
			// The fade is on screen 0.1 after Enter, before the game quits.
			Assert.Contains("FadeBlack", game.Screen());
			Assert.True(game.Until(() => game.Quit, 2), "quit");
			// Received is shared with the platform side, so each read takes its lock.
			Func<bool> closed = () => { lock (game.Platform.Received) return game.Platform.Received.Contains("Dev 1 CloseGame") && game.Platform.Received.Contains("Dev 2 CloseGame"); };
			// CloseGame arrives outside the frame loop, so this polls in real time, up to 2000
			// sleeps of 1 ms.
			for (int i = 0; i < 2000 && !closed(); i++) System.Threading.Thread.Sleep(1);
			Assert.True(closed(), "CloseGame to both controllers");
		}
	}

	[Fact]
	public void DebugKeysAndTestMenuStartAGame()
	{
		// A null user, so the UserID "test" checked next can only come from F5.
		using (var game = new Game(user: null).ToMainMenu())
		{
			game.Key("F5");
			Assert.Equal("test", Game.Of(game.Get("GameFifo.UserInfo"), "UserID"));
			game.Key("F11"); game.Key("F12");
			Assert.Contains("box     \"", game.Screen()); // the log overlay
			game.Key("F10");
			game.Click("Female"); game.Click("Left");
			// SexType 1 is female and HandType 0 is left, the same mapping as the restart test's
			// "1 1 0 0".
			Assert.Equal("1 0", Game.Of(Player(game, 1), "SexType") + " " + Game.Of(Player(game, 1), "HandType"));
			game.Click("UI:ChooseMode");
			Assert.Equal("ChooseMode", game.Is("UIProcess.MenuType"));
			game.Click("Single Play");
			Assert.True(game.Until(() => game.Is("MainProcess.GameStep") == "StartWait", 20), "game start");
			// GameMode 1 is single play, and the test menu is hidden once the game starts.
			Assert.Equal("1 False", game.Is("MainProcess.GameMode") + " " + game.Is("MenuTest.IsShowTest"));
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void SceneComponentsDoTheirJob()
	{
		using (var game = new Game())
		{
			// Every object gets an Animation before the named component; the PlayerAnimation check
			// later reads it through animation.
			Func<string, object> add = name =>
			{
				object go = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), name);
				Game.Of(go, "AddComponent", game.Type("UnityEngine.Animation"));
				return Game.Of(go, "AddComponent", game.Type(name));
			};
			// Walks a dotted path from the component's transform, so "localScale.y" reads
			// transform.localScale.y.
			Func<object, string, float> at = (c, path) => { object v = Game.Of(c, "transform"); foreach (string m in path.Split('.')) v = Game.Of(v, m); return (float)v; };
			object rotate = add("Rotate"), sample = add("MoveSample"), anim = add("PlayerAnimation"), sound = add("ItemSound"), tool = add("PribeLorTool"), tool2 = add("PribeLorTool");
			add("SampleInfo"); add("AchivementTestBug");
			Type key = game.Type("UnityEngine.Keyframe");
			Array keys = Array.CreateInstance(key, 2);
			// The keys (0,0) and (1,1) give a straight curve, so the scale follows the curve's
			// position linearly.
			keys.SetValue(Activator.CreateInstance(key, 0f, 0f), 0); keys.SetValue(Activator.CreateInstance(key, 1f, 1f), 1);
			Game.SetField(tool, "mCurve", Activator.CreateInstance(game.Type("UnityEngine.AnimationCurve"), new object[] { keys }));
			Game.SetField(tool, "mMoveScaleY", true);
			// From 2 to 6 in half a second, only once played.
			Game.SetField(tool2, "mCurve", Game.Of(tool, "mCurve"));
			Game.SetField(tool2, "mMoveScaleY", true);
			Game.SetField(tool2, "mStartValue", 2f); Game.SetField(tool2, "mTargetValue", 6f); Game.SetField(tool2, "mPlayTime", 0.5f); Game.SetField(tool2, "mAutoPlay", false);
			Game.SetField(sound, "SoundClip", game.Call("UnityEngine.Resources.Load", "Audio/voc_menu_move"));
			// Index 1 is expected to select the skybox named Skybox02.
			object sky = Game.Component(game.Call("UnityEngine.Resources.Load", "PrefabScene/MainProcess"), game.Type("SkyboxControl"));
			Game.Of(sky, "setSkybox", 1);
			Assert.Equal("Skybox02", "" + Game.Of(game.Get("UnityEngine.RenderSettings.skybox"), "name"));

			game.Run(0.55f);
			Assert.InRange(at(tool, "localScale.y"), 0.4f, 0.6f); // the curve half way
			Assert.InRange(at(rotate, "localEulerAngles.y"), 44, 46);   // 45 degrees at once, then every second
			// Without autoplay tool2 has not moved, so its scale is still 1.
			Assert.Equal(1f, at(tool2, "localScale.y"));
			Game.Of(tool, "Stop"); Game.Of(tool2, "Play");
			game.Run(0.25f);
			// A quarter second into the half-second play: 2 + (6 - 2) × 0.25 / 0.5 = 4.
			Assert.InRange(at(tool2, "localScale.y"), 3.5f, 4.5f);
			game.Run(0.4f);
			Assert.InRange(at(tool, "localScale.y"), 0.4f, 0.6f); // stopped
			Assert.InRange(at(sample, "position.x"), 1.9f, 2.1f);  // iTween: 2 to the right ...
			// 1.2 seconds have run in all, so the second 45-degree step has come: 90.
			Assert.InRange(at(rotate, "localEulerAngles.y"), 89, 91);
			game.Run(1f);
			// After 2.2 seconds in all, the sample is back near 0.
			Assert.InRange(at(sample, "position.x"), -0.1f, 0.1f); // ... and back
			Assert.Contains("iTween can spin", game.Screen());
			Assert.True(game.Until(() => (bool)Game.Of(Game.Of(anim, "animation"), "IsPlaying", "Special"), 5), "player animation");
			game.Set("ItemSound.IsEnabled", true); // after the loading, whose item screen switches it off
			Assert.True(game.Until(() => Game.Of(Game.Component(sound, game.Type("UnityEngine.AudioSource")), "clip") != null, 4), "item sound");

			// The name typed here and the value typed after the click become the PlayerPrefs key
			// and value checked below.
			game.Call("UnityEngine.GUI.HostType", "play nomal mode"); game.Run(0.1f);
			game.Call("UnityEngine.GUI.HostClickPoint", 230f, 110f); game.Run(0.1f);
			game.Call("UnityEngine.GUI.HostType", "3");
			game.Click("Check");
			Assert.Equal(3, game.Call("UnityEngine.PlayerPrefs.GetInt", "AchievementVar play nomal mode"));
			Assert.Empty(game.Errors());
		}
	}
}

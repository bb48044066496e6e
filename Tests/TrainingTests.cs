/*
 * Covers the training mode: a full run through the Guide, answering each TrainingStep with the
 * input it waits for until the gift screen, the teacher's voice stopping when its text is hidden,
 * and the training scripts in both languages. The script test parses each language on a fresh
 * MainProcess and compares their rows and jump labels, ignoring the message text.
 */
using System;
using System.Collections;
using System.Linq;
using Xunit;

public class TrainingTests
{
	[Fact]
	public void GuideTeachesToTheEndAndGivesE04AndItsBall()
	{
		using (var game = new Game("trainee").ToMainMenu())
		{
			// Three Downs reach Guide, the fourth main menu button.
			game.Send("1 Down"); game.Send("1 Down"); game.Send("1 Down");
			game.Send("1 Enter");            // Guide
			game.Send("1 Enter");            // the hand (right, the default)
			Assert.True(game.Until(() => game.Is("MainProcess.TrainingStep") == "Conform", 30), "teacher speaks");
			Assert.Contains("label   \"大家好", game.Screen());
			object main = game.Get("MainProcess.Me"), teacher = Game.Of(main, "Teacher"), clips = Game.Of(teacher, "animation");
			// The teacher's jump plays its clip, then goes on to Idle.
			Game.Of(teacher, "setAction", "Jump");
			game.Run(0.5f);
			Assert.True((bool)Game.Of(clips, "IsPlaying", "Jump"), "jump");
			game.Run(1);
			Assert.True((bool)Game.Of(clips, "IsPlaying", "Idle"), "idle");
			// Rows that switch the teacher's detect light go on to the next row.
			ArrayList rows = (ArrayList)Game.Of(main, "TrainingCmds");
			// Inserted before the last row, so the run can only reach the gift if both rows move
			// on.
			rows.InsertRange(rows.Count - 1, new[] { "DETECTSHOW", "DETECTHIDE" });
			int wrongPos = 0;
			// The loop answers whatever step is current, for at most 400 rounds; steps with no
			// answer just run half a second.
			for (int i = 0; i < 400 && game.Is("MainProcess.GameStep") != "ShowGift"; i++)
			{
				string step = game.Is("MainProcess.TrainingStep");
				if (step == "Conform") game.Send("1 Enter");
				else if (step == "CheckPos") { if (wrongPos++ == 0) game.Key("F"); else game.Send("1 GoodPos"); }
				else if (step == "CheckJump") game.Key("G");
				else if (step == "CheckThrow") game.Send("1 Throw:0.03");
				else if (step == "CheckFull") { game.Send("1 Ready"); game.Send("1 Throw:0.03"); }
				else game.Run(0.5f);
			}
			Assert.Equal("ResultGift", game.Is("UIProcess.MenuType"));
			Assert.Contains("UI_ResultGift/btn_ok", game.Screen());
			Assert.NotNull(game.Call("UnityEngine.GameObject.Find", "UIProcess/UI_ResultGift/resultresult/Ball"));
			Assert.True((bool)Game.Of(game.Call("ShopProcess.GetItem", "B02"), "CanUsed"), "its ball");
			// Finishing training sets its achievement counter to 1.
			Assert.Equal(1, game.Call("UnityEngine.PlayerPrefs.GetInt", "AchievementVar finish teaching mode"));
			game.Run(0.5f);
			game.Send("1 Enter", 1);
			Assert.Equal("MainMenu", game.Is("UIProcess.MenuType"));
			game.Send("1 Enter");
			// With E04 now owned, Play opens ChooseMode instead of training.
			Assert.Equal("ChooseMode", game.Is("UIProcess.MenuType")); // E04 is owned
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void HidingTheTeachersTextStopsItsVoice()
	{
		using (var game = new Game().ToMainMenu())
		{
			// F10 opens the test menu, whose Training Mode starts the teacher talking.
			game.Key("F10"); game.Click("Training Mode");
			object loop = Enum.Parse(game.Type("SoundType"), "LoopSound");
			Assert.True(game.Until(() => (bool)game.Call("SoundProcess.IsSoundPlaying", loop), 30), "the voice while it types");
			game.Call("GUITextProcess.Hide");
			game.Run(0.2f);
			Assert.False((bool)game.Call("SoundProcess.IsSoundPlaying", loop));
		}
	}

	// Both scripts (CHS and ENG by GlobalSetting.mLanquage) parse to the same rows and jumps, every jump
	// names a SUB label, and row 142 is the "finish teaching mode" row.
	[Fact]
	public void ScriptsJumpToTheirLabelsInBothLanguages()
	{
		using (var game = new Game())
		{
			string[] finish = { "MSGSLOW\tCongratulations, you finish!", "MSGSLOW\t恭喜你过关了!" };
			string[][] skeletons = new string[2][];
			for (byte lang = 0; lang < 2; lang++)
			{
				game.Set("GlobalSetting.mLanquage", lang);
				object go = Activator.CreateInstance(game.Type("UnityEngine.GameObject"), "Script" + lang);
				object main = Game.Of(go, "AddComponent", game.Type("MainProcess"));
				// Parses the script chosen by mLanquage, as set above.
				Game.Of(main, "TrainingStart");
				string[] rows = ((ArrayList)Game.Of(main, "TrainingCmds")).Cast<string>().ToArray();
				Hashtable subs = (Hashtable)Game.Of(main, "TrainingSubs");
				Assert.Equal(finish[lang], rows[142]);
				Assert.Equal("CONFORM", rows.Last());
				foreach (string[] row in rows.Select(r => r.Split('\t')))
				{
					if (row[0] == "GOTO" || row[0] == "FULLGOTO" || row[0] == "CHKREPEAT" || row[0] == "FULLCOUNT")
						foreach (string label in row.Skip(1)) Assert.True(subs.ContainsKey(label), row[0] + " " + label);
					// TrainingSubs maps each label to a row index, and that row must itself be the
					// SUB row.
					if (row[0] == "SUB") Assert.StartsWith("SUB", rows[(int)subs[row[1]]]);
				}
				// A check's result picks the column: 1-3 after CHKPOS/CHKJUMP/CHKTHROW, 1-6 after CHKFULL.
				for (int i = 0; i < rows.Length; i++)
					if (rows[i].StartsWith("CHK") && rows[i] != "CHKREPEAT\tFULL" && rows[i] != "CHKSTEP\t")
						Assert.Equal(rows[i] == "CHKFULL" ? 7 : 4, rows[i + 1].Split('\t').Length);
				// MSG and GREAT rows keep only their command, so the two languages compare by
				// structure alone.
				skeletons[lang] = rows.Select(r => r.StartsWith("MSG") || r.StartsWith("GREAT") ? r.Split('\t')[0] : r).ToArray();
			}
			Assert.Equal(skeletons[1], skeletons[0]);
		}
	}
}

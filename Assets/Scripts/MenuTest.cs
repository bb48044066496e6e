/*
 * Draws a debug IMGUI panel while the static IsShowTest is true. The left column holds one block
 * per player for editing appearance and equipment indices, plus rows that toggle
 * DeviceProcess.IsCheckDevice, start each game mode or quit. The right column, at x=900, switches
 * UI screens directly. Every button writes straight into MainProcess, DeviceProcess or UIProcess
 * state, so each effect depends on those classes rather than on anything kept here.
 */
using UnityEngine;

public class MenuTest : MonoBehaviour {
	public	static	bool	IsShowTest	= false;
	//-----------------------------------------
	void OnGUI () {
		if	(!IsShowTest) return;

		int mX = 100;
		int mY = 0;
	
		// Hiding only clears the flag; nothing in this class sets IsShowTest back to true.
		if (GUI.Button(new Rect(100+0,10+0, 100, 30), "Test:Hide")) {IsShowTest = false;}

		// Covers players 1 and 2 only. Each block advances mY by 50+5×30+20 = 220, so player 1
		// starts at y=50 and player 2 at y=270.
		for (int ii = 1;ii<3;ii++) {
			mY += 50;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P SexType : " + (MainProcess.Players[ii].SexType == 0 ? "Male" : "Female"));
			// jj is both the value written and the column index, so buttons sit at x =
			// mX+240+jj*60; jj=3 puts the key box at x=520, clear of the two choice buttons.
			int jj = 0;
			if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "Male")) {MainProcess.Players[ii].SexType = jj;}
			jj = 1;
			if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "Female")) {MainProcess.Players[ii].SexType = jj;}
			
			jj = 3;
			GUI.Box(new Rect(mX+240+jj*60,mY+0, 150, 25), "Play Key : " + (ii == 1 ? "Q" : "P"));
			mY += 30;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P HandType : " + (MainProcess.Players[ii].HandType == (int)DominantHand.Left ? "Left" : "Right"));
			jj = 0;
			if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "Left")) {MainProcess.Players[ii].HandType = jj;}
			jj = 1;
			if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "Right")) {MainProcess.Players[ii].HandType = jj;}
			
			mY += 30;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P ClothingType : " + MainProcess.Players[ii].ClothingType);
			// The loop bounds set the offered ranges: clothing and goal 0 to 7, ball 0 to 5, item
			// 0 to 4.
			for (jj = 0;jj<8;jj++) {
				if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "" + jj)) {MainProcess.Players[ii].ClothingType = jj;}
			}
			mY += 30;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P BallType : " + MainProcess.Players[ii].BallType);
			for (jj = 0;jj<6;jj++) {
				if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "" + jj)) {MainProcess.Players[ii].BallType = jj;}
			}
			mY += 30;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P GoalType : " + MainProcess.Players[ii].GoalType);
			for (jj = 0;jj<8;jj++) {
				if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "" + jj)) {MainProcess.Players[ii].GoalType = jj;}
			}
			mY += 30;
			GUI.Box(new Rect(mX+0,mY+0, 200, 25), ii.ToString() + "P ItemType : " + MainProcess.Players[ii].ItemType);
			for (jj = 0;jj<5;jj++) {
				if (GUI.Button(new Rect(mX+240+jj*60,mY+0, 50, 25), "" + jj)) {MainProcess.Players[ii].ItemType = jj;}
			}
			
			mY += 20;
		}
		
		// After the two blocks mY is 440, so this row sits at y=470 and the mode buttons at y=520.
		mY += 30;
		GUI.Box(new Rect(mX+0,mY+0, 200, 25), "Show QRCode : " + (DeviceProcess.IsCheckDevice ? "On" : "Off"));
		if (GUI.Button(new Rect(mX+240,mY+0, 50, 25), "On")) {DeviceProcess.IsCheckDevice = true;}
		if (GUI.Button(new Rect(mX+240+60,mY+0, 50, 25), "Off")) {DeviceProcess.IsCheckDevice = false;}
		
		mY += 50;
		// GameMode values: 1 single, 2 double, 3 challenge with ChallengeMode 1 to 3, 4 PK, 5
		// training. Double and training also set NowPlayerIndex to 1.
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "Single Play")) {
			MainProcess.GameMode = 1;
			UIProcess.StartGame();
		}
		if (GUI.Button(new Rect(mX+200,mY+0, 150, 30), "Double Play")) {
			MainProcess.NowPlayerIndex = 1;
			MainProcess.GameMode = 2;
			UIProcess.StartGame();
		}
		// The three challenge buttons share one column at y offsets 0, 40 and 80, so they stay
		// clear of the Quit row 50 pixels below.
		if (GUI.Button(new Rect(mX+400,mY+0, 150, 30), "Challenge:10")) {
			MainProcess.GameMode = 3;
			MainProcess.ChallengeMode = 1;
			UIProcess.StartGame();
		}
		if (GUI.Button(new Rect(mX+400,mY+40, 150, 30), "Challenge:20")) {
			MainProcess.GameMode = 3;
			MainProcess.ChallengeMode = 2;
			UIProcess.StartGame();
		}
		if (GUI.Button(new Rect(mX+400,mY+80, 150, 30), "Challenge:30")) {
			MainProcess.GameMode = 3;
			MainProcess.ChallengeMode = 3;
			UIProcess.StartGame();
		}
		if (GUI.Button(new Rect(mX+600,mY+00, 150, 30), "PK")) {
			MainProcess.GameMode = 4;
			UIProcess.StartGame();
		}
		
		mY += 50;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "Quit")) {
			GlobalSetting.ExitGame();
		}
		if (GUI.Button(new Rect(mX+200,mY+0, 150, 30), "Training Mode")) {
			MainProcess.NowPlayerIndex = 1;
			MainProcess.GameMode = 5;
			UIProcess.StartGame();
		}

		// The right column restarts at y=100, and each screen button sits 40 pixels below the
		// previous one.
		mX = 900;
		mY = 100;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:None")) {UIProcess.ChangeMenu(UIMenuType.None);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:MainMenu")) {UIProcess.ChangeMenu(UIMenuType.MainMenu);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:Gaming")) {UIProcess.ChangeMenu(UIMenuType.Gaming);}
		mY += 40;
		// Fills both players with fixed counts 12, 34 and 56 before switching, so the result
		// screen has data. Result2 and Result4 use the same values.
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:Result1")) {
			MainProcess.Players[1].NormalBallCount = 12;
			MainProcess.Players[1].MoneyBallCount = 34;
			MainProcess.Players[1].GameScore = 56;
			MainProcess.Players[2].NormalBallCount = 12;
			MainProcess.Players[2].MoneyBallCount = 34;
			MainProcess.Players[2].GameScore = 56;
			UIProcess.ChangeMenu(UIMenuType.Result1);
			
			UIProcess.SetScore(MainProcess.Players[1]);
			UIProcess.SetScore(MainProcess.Players[2]);
		}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:Result2")) {
			MainProcess.Players[1].NormalBallCount = 12;
			MainProcess.Players[1].MoneyBallCount = 34;
			MainProcess.Players[1].GameScore = 56;
			MainProcess.Players[2].NormalBallCount = 12;
			MainProcess.Players[2].MoneyBallCount = 34;
			MainProcess.Players[2].GameScore = 56;
			UIProcess.ChangeMenu(UIMenuType.Result2);
			
			UIProcess.SetScore(MainProcess.Players[1]);
			UIProcess.SetScore(MainProcess.Players[2]);
		}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:Result4")) {
			MainProcess.Players[1].NormalBallCount = 12;
			MainProcess.Players[1].MoneyBallCount = 34;
			MainProcess.Players[1].GameScore = 56;
			MainProcess.Players[2].NormalBallCount = 12;
			MainProcess.Players[2].MoneyBallCount = 34;
			MainProcess.Players[2].GameScore = 56;
			UIProcess.ChangeMenu(UIMenuType.Result4);

			UIProcess.SetScore(MainProcess.Players[1]);
			UIProcess.SetScore(MainProcess.Players[2]);
		}
		
		mY += 40;
		// Only player 1's score is passed to the ranking screen.
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:Ranking")) {UIProcess.ChangeMenu(UIMenuType.Ranking); UIProcess.SetScore(MainProcess.Players[1]);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:ResultGift")) {
			UIProcess.ChangeMenu(UIMenuType.ResultGift);
			UIProcess_ResultGift.SetGift("C01");
		}

		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:ChooseMode")) {UIProcess.ChangeMenu(UIMenuType.ChooseMode);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:ChooseChallenge")) {UIProcess.ChangeMenu(UIMenuType.ChooseChallenge);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "UI:ChooseItem")) {UIProcess.ChangeMenu(UIMenuType.ChooseItem);}
		mY += 40;
		if (GUI.Button(new Rect(mX+0,mY+0, 150, 30), "SetEndResule")) {
	   }
	}
}

/*
 * Leaderboard with five ranked rows plus a separate top-record row. SetScore makes the background
 * animation loop on the row of the current player, and of player 2 in GameMode 2, and plays it
 * once elsewhere. It then fills icons and two-digit scores from the MainProcess record arrays and
 * blanks rows that have no name.
 */
using UnityEngine;

/// <summary>
/// 排行榜
/// </summary>
public class UIProcess_Ranking : UIProcess_Base
{

	//各名次的背景
	GameObject[] ScoreBGs = new GameObject[6];
	
	void Awake ()
	{
		//設置按鈕
		Buttons = new UIButton[1];
		Buttons[0] = new UIButton(0, transform.Find("btn_ok").gameObject, "btn_ok", "btn_ok_click");
		ButtonCount = Buttons.Length;
		BackIndex = 0;
		
		ScoreBGs[0] = transform.Find("icon_1/text_1").gameObject;
		ScoreBGs[1] = transform.Find("text_2").gameObject;
		ScoreBGs[2] = transform.Find("text_3").gameObject;
		ScoreBGs[3] = transform.Find("text_4").gameObject;
		ScoreBGs[4] = transform.Find("text_5").gameObject;
		
		ScoreBGs[5] = transform.Find("icon_1_1/text_1").gameObject;
		
		OnStart(UIMenuType.Ranking);
	}
	
	public override void SetScore(PlayerData player)
	{
		int nowScore = player.GameScore;
		int playerRank = player.NowRecordRanking;
			
		// -1 matches no row, so outside GameMode 2 only one rank is highlighted.
		int player2Rank = -1;
		if(MainProcess.GameMode == 2)
		{
			player2Rank = MainProcess.Players[2].NowRecordRanking;
			
			// nowScore becomes the higher of the two players' scores for the top-record check.
			if(nowScore < MainProcess.Players[2].GameScore)
				nowScore = MainProcess.Players[2].GameScore;
		}
		
		for(int i = 0; i <= 5; i++)
		{
			AnimationState state = ScoreBGs[i].animation[ScoreBGs[i].animation.clip.name];
			
			// Rows whose clip has no state are left unanimated.
			if(state)
			{
				if(i == playerRank || i == player2Rank)
				{
					state.wrapMode = WrapMode.Loop;
				}
				else if(i == 5 && nowScore == MainProcess.RecordTopScore)
				{
					state.wrapMode = WrapMode.Loop;
				}
				else
				{
					state.wrapMode = WrapMode.Once;
				}
				
				ScoreBGs[i].animation.Play();
			}
		}
		
		
		Debug.Log("RecordTopName=" + MainProcess.RecordTopName);
		
		string rowPath = "icon_1_1";
		
		if(MainProcess.RecordTopName != string.Empty)
		{
			// "00" formatting: 7 becomes "07", giving digits '0' and '7'. A score of 100 or more
			// gives three chars, and only the first two are shown.
			string scoreStr = MainProcess.RecordTopScore.ToString("00");
			
			SetNumberTexture2(transform.Find(rowPath + "/Score00").gameObject, scoreStr.Substring(0, 1));
			SetNumberTexture2(transform.Find(rowPath + "/Score01").gameObject, scoreStr.Substring(1, 1));
			SetTexture(transform.Find(rowPath + "/Icon0").gameObject, "Icon/" + MainProcess.RecordTopName);
		}
		else
		{
			SetNumberTexture2(transform.Find(rowPath + "/Score00").gameObject, string.Empty);
			SetNumberTexture2(transform.Find(rowPath + "/Score01").gameObject, string.Empty);
			SetTexture(transform.Find(rowPath + "/Icon0").gameObject, string.Empty);
		}

		for(int i = 0; i < MainProcess.RecordScores.Length; i++)
		{
			// Row 0 lives under "icon_1", and the others under "text_2" to "text_5". Child names
			// embed i+1, so i=2 uses "text_3/Icon3", "Score30" and "Score31".
			rowPath = i == 0 ? "icon_1" : "text_" + (i+1);
			
			string scoreStr = MainProcess.RecordScores[i].ToString("00");
			
			// An empty name clears that row's icon and both digits instead of drawing a zero
			// score.
			if(MainProcess.RecordNames[i] != string.Empty)
			{
				SetTexture(transform.Find(rowPath + "/Icon" + (i+1)).gameObject, "Icon/" + MainProcess.RecordNames[i]);
				SetNumberTexture2(transform.Find(rowPath + "/Score" + (i+1) + "0").gameObject, scoreStr.Substring(0, 1));
				SetNumberTexture2(transform.Find(rowPath + "/Score" + (i+1) + "1").gameObject, scoreStr.Substring(1, 1));



			}
			else
			{

				SetTexture(transform.Find(rowPath + "/Icon" + (i+1)).gameObject, string.Empty);
				SetNumberTexture2(transform.Find(rowPath + "/Score" + (i+1) + "0").gameObject, string.Empty);
				SetNumberTexture2(transform.Find(rowPath + "/Score" + (i+1) + "1").gameObject, string.Empty);
			}
		}
		
	}
}

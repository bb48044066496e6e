/*
 * In-game HUD for one player, showing a four-digit timer, a two-digit score, a 30-segment bar and
 * a new-record marker. SetTime and SetScore do nothing unless this menu is the current one. They
 * cache the last string drawn, so digit textures change only when a value changes.
 */
using UnityEngine;

/// <summary>
/// 遊戲中（人數、進球數、球種）
/// </summary>
public class UIProcess_Gaming : UIProcess_Base
{
	//角色圖片
	GameObject PlayerIcon;
	//紀錄更新中
	GameObject RecordUpdating;

	//得分的物件
	GameObject[] ScoreObjects = new GameObject[2];
	//和前一個分數
	string OldScore = string.Empty;
	
	//新版得分條
	GameObject[] ScoreBarObjects = new GameObject[30];
	
	GameObject[] TimeObjects = new GameObject[4];
	/// <summary>
	/// "xxxxxx" never equals a digit string, so the first SetTime redraws all four digits.
	/// </summary>
	string OldTime = "xxxxxx";

	void Awake ()
	{
		//遊戲時間
		for(int i = 1; i <= 4; i++)
		{
			TimeObjects[i - 1] = transform.Find("guide1_time/guide1_time_text" + i).gameObject;
		}


		//顯示角色圖片
		PlayerIcon = transform.Find("guide1_time/icon_role_ m").gameObject;

		//進球數
		for(int i = 1; i <= 2; i++)
		{
			ScoreObjects[i - 1] = transform.Find("game_score_bar/guide1_score_text" + i).gameObject;
		}
		
		// 得分條
		for(int i = 1; i <= 30; i++)
		{
			ScoreBarObjects[i - 1] = transform.Find("game_score_bar/game_score_bar" + i.ToString("00")).gameObject;
		}

		RecordUpdating = transform.Find("record_updating").gameObject;

		OnStart(UIMenuType.Gaming);
	}
	
	//顯示時
	public override void Show ()
	{
		base.Show();

		//顯示角色圖片
		PlayerIcon.renderer.material.mainTexture = GetPicture("Icon/" + MainProcess.Players[MainProcess.NowPlayerIndex].GetPrefrabName());

		RecordUpdating.SetActiveRecursively (MainProcess.IsOverScore);
	}

	public override void SetTime(float t)
	{
		if(UIProcess.MenuType != MenuType) return;

		if(t < 0)t = 0;
		// Time in hundredths: 12.345 becomes 1234 and then "1234". From 100 seconds on the string
		// has five chars, and only the last four are shown.
		int now = (int)(t * 100);
		string nowStr = now.ToString("0000");
		
		if(OldTime == nowStr) return;


		for(int i = 0; i < 4; i++)
		{
			// Compares the right-aligned last four chars of the old and new strings and redraws
			// only digits that differ.
			int pos = nowStr.Length - 4 + i;
			if(OldTime.Substring(OldTime.Length - 4 + i, 1) != nowStr.Substring(pos, 1))
			{
				SetNumberTexture(TimeObjects[i], nowStr.Substring(pos, 1));
			}
		}
		
		OldTime = nowStr;
	}

	//設定分數
	public override void SetScore(PlayerData player)
	{
		if(UIProcess.MenuType != MenuType) return;
		
		// Scores over 99 give three chars, and only the last two are drawn.
		string nowScore = player.GameScore.ToString("00");		
		if(OldScore == nowScore) return;
		
		OldScore = nowScore;
	
		//進球數
		SetNumberTexture(ScoreObjects[0], nowScore.Substring(nowScore.Length - 2, 1));
		SetNumberTexture(ScoreObjects[1], nowScore.Substring(nowScore.Length - 1, 1));
		
		// 得分條
		int score = player.GameScore;
		// Only one subtraction is made: 31 shows 1, while 61 leaves 31 and lights all 30 segments.
		if (score > 30) score = score - 30;	// 當球進的數大於三十格，要再扣掉30，如31 - 30 = 1 所以得分為1

		for(int i = 1; i <= 30; i++)
		{
			// Lights segments 1..score and turns off the rest, so a score of 0 clears the bar.
			ScoreBarObjects[i - 1].renderer.enabled = i <= score;
		}
		
		//有創造新紀錄
		RecordUpdating.SetActiveRecursively (MainProcess.IsOverScore);
	}
	
}

/*
 * Two-player HUD with a shared timer and, for each player, an icon, score digits and a 30-segment
 * bar. UIPlayer groups one player's objects, and Players is indexed directly by player ID 1 or 2.
 * SetScore finds the row by player.ID and caches the last score per player. The bar wraps after 30
 * and 60 and changes tint each time.
 */
using UnityEngine;

/// <summary>
/// 對戰模式遊戲中（時間、進球數）
/// </summary>
public class UIProcess_GamingPK : UIProcess_Base
{
    class UIPlayer
    {
        //---------------
        //PK模式用
        //---------------
        public GameObject PlayerIcon;
        //進球數
        public GameObject[] ScoreObjects = new GameObject[2];
        //和前一個分數
        public string OldScore = string.Empty;

        //新版得分條
        public GameObject[] ScoreBarObjects = new GameObject[30];
    }

    /// <summary>
    /// Size 3 so that IDs 1 and 2 index it directly. Slot 0 is never filled and stays null.
    /// </summary>
    UIPlayer[] Players = new UIPlayer[3];
    
    GameObject[] TimeObjects = new GameObject[4];
    string OldTime = "xxxxxx";

	void Awake ()
	{
        //遊戲時間
        for (int i = 1; i <= 4; i++)
        {
            TimeObjects[i - 1] = transform.Find("guide1_time/guide1_time_text" + i).gameObject;
        }

		//PK模式用
		for(int i = 1; i <= 2; i++)
		{
            Players[i] = new UIPlayer();
			//顯示角色圖片
            Players[i].PlayerIcon = transform.Find("game_score_" + i + "/icon_role_ m").gameObject;

			//進球數
			for(int j = 1; j <= 2; j++)
			{
                Players[i].ScoreObjects[j - 1] = transform.Find("game_score_" + i + "/guide1_score_text" + j).gameObject;
			}
			
			// 得分條
			for(int j = 1; j <= 30; j++)
			{
				Players[i].ScoreBarObjects[j - 1] = transform.Find("game_score_" + i + "/game_score_bar" + j.ToString("00")).gameObject;
			}
		}

		OnStart(UIMenuType.GamingPK);
	}
	
	//顯示時
	public override void Show ()
	{
		//顯示角色圖片

		for(int i = 1; i <= 2; i++)
		{
			// MainProcess.Players uses the same IDs 1 and 2. Here icons are set before base.Show.
			Players[i].PlayerIcon.renderer.material.mainTexture = GetPicture("Icon/" + MainProcess.Players[i].GetPrefrabName());
		}
        base.Show();
	}

    public override void SetTime(float t)
    {
        if (UIProcess.MenuType != MenuType) return;

        if (t < 0) t = 0;
        // Time in hundredths, as four digits: 7.5 becomes 750 and then "0750". Only digits that
        // change are redrawn.
        int now = (int)(t * 100);
        string nowStr = now.ToString("0000");

        if (OldTime == nowStr) return;

        for (int i = 0; i < 4; i++)
        {
            int pos = nowStr.Length - 4 + i;
            if (OldTime.Substring(OldTime.Length - 4 + i, 1) != nowStr.Substring(pos, 1))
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
		
		string nowScore = player.GameScore.ToString("00");		
		// player.ID must be 1 or 2, since slot 0 is null.
		if(Players[player.ID].OldScore == nowScore) return;
		
		Players[player.ID].OldScore = nowScore;
		
		//進球數
		SetNumberTexture(Players[player.ID].ScoreObjects[0], nowScore.Substring(nowScore.Length - 2, 1));
		SetNumberTexture(Players[player.ID].ScoreObjects[1], nowScore.Substring(nowScore.Length - 1, 1));

        // 得分條
        int score = player.GameScore;
		Color color = Color.white;
        // First wrap: 45 shows 15 in a light tint. A second wrap follows: 65 gives 35, then 5 in a
        // stronger tint. Above 90 the value stays over 30 and every segment lights.
        if (score > 30)
        { 
			score = score - 30;	// 當球進的數大於三十格，要再扣掉30，如31 - 30 = 1 所以得分為1，51 - 30 - 30 = 1， 所以得分為1
			color = new Color32(255, 170, 255, 255);	//加時
		}
        if (score > 30)
        { 
			score = score - 30;	// 當球進的數大於三十格，要再扣掉30，如31 - 30 = 1 所以得分為1，51 - 30 - 30 = 1， 所以得分為1
			color = new Color32(255, 50, 255, 255);		//決勝
		}
		
		for(int i = 1; i <= 30; i++)
		{
			Players[player.ID].ScoreBarObjects[i - 1].renderer.enabled = i <= score;
			// The tint is set on every segment, lit or not, so all segments share the current
			// colour.
			Players[player.ID].ScoreBarObjects[i - 1].renderer.material.color = color;
		}
	}
}

using UnityEngine;

/// <summary>
/// 結果畫面
/// </summary>
public class UIProcess_Result1: UIProcess_Base
{
	void Awake ()
	{
		Buttons = new UIButton[1];
		Buttons[0] = new UIButton(0, transform.Find("btn_ok").gameObject, "btn_ok", "btn_ok_click");
		base.ButtonCount = Buttons.Length;
		BackIndex = 0;
		
		OnStart(UIMenuType.Result1);
	}
	
	public override void SetScore(PlayerData player)
	{
		string krs = "icon_1/";
		// This screen draws only player 1; calls for player 2 are ignored.
		if(player.ID == 2) return;
		// Six digits: normal balls, money balls and score, two each; 3, 4 and 12 give 030412. A
		// count over 99 shifts every later digit.
		string score = player.NormalBallCount.ToString("00") + player.MoneyBallCount.ToString("00") + player.GameScore.ToString("00");
		
		SetTexture(transform.Find(krs + "icon_player").gameObject, "Icon/" + player.GetPrefrabName());
		SetTexture(transform.Find(krs + "icon_moneyball").gameObject, "Icon/Basketball" + player.BallType.ToString("00"));
		
		for(int i = 0; i < 6; i++)
		{
			GameObject go = transform.Find(krs + "text" + (i + 1)).gameObject; 
			SetNumberTexture2(go, score.Substring(i, 1));
		}
	}
}

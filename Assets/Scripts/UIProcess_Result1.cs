/*
 * Single-player result screen. SetScore skips player 2 and fills the player icon, the money-ball
 * icon and six digits.
 */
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
		ButtonCount = Buttons.Length;
		BackIndex = 0;
		
		OnStart(UIMenuType.Result1);
	}
	
	public override void SetScore(PlayerData player)
	{
		string iconPath = "icon_1/";
		if(player.ID == 2) return;
		// Three two-digit fields in a row: normal balls, money balls and score. For example 3, 1,
		// 12 give "030112", drawn as text1 to text6.
		string score = player.NormalBallCount.ToString("00") + player.MoneyBallCount.ToString("00") + player.GameScore.ToString("00");
		
		SetTexture(transform.Find(iconPath + "icon_player").gameObject, "Icon/" + player.GetPrefrabName());
		SetTexture(transform.Find(iconPath + "icon_moneyball").gameObject, "Icon/Basketball" + player.BallType.ToString("00"));
		
		for(int i = 0; i < 6; i++)
		{
			SetNumberTexture2(transform.Find(iconPath + "text" + (i + 1)).gameObject, score.Substring(i, 1));
		}
	}
}

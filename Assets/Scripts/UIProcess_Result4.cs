/*
 * Result screen with four digits per player. SetScore draws into "icon_2/" for player 2 and into
 * "icon_1_2/" otherwise.
 */
using UnityEngine;

/// <summary>
/// 結果畫面
/// </summary>
public class UIProcess_Result4: UIProcess_Base
{
	void Awake ()
	{
		Buttons = new UIButton[1];
		Buttons[0] = new UIButton(0, transform.Find("btn_ok").gameObject, "btn_ok", "btn_ok_click");
		ButtonCount = Buttons.Length;
		BackIndex = 0;
        OnStart(UIMenuType.Result4);
    }
	
	public override void SetScore(PlayerData player)
	{
		string iconPath = "icon_1_2/";
		
		if(player.ID == 2)
			iconPath = "icon_2/";
		
		// Only money balls and score are shown, two digits each: 5 and 18 give "0518", drawn as
		// text1 to text4.
		string score = player.MoneyBallCount.ToString("00") + player.GameScore.ToString("00");
		
		SetTexture(transform.Find(iconPath + "icon_player").gameObject, "Icon/" + player.GetPrefrabName());
		SetTexture(transform.Find(iconPath + "icon_moneyball").gameObject, "Icon/Basketball" + player.BallType.ToString("00"));
		
		for(int i = 0; i < 4; i++)
		{
			SetNumberTexture2(transform.Find(iconPath + "text" + (i + 1)).gameObject, score.Substring(i, 1));
		}
	}
}

/*
 * Main menu whose five buttons each carry their own slot number. Show starts the menu music. Play
 * goes to mode selection when item Challenge/4 is usable. Otherwise play sets GameMode 5 and goes
 * to hand selection, the same route the guide button takes. The other buttons open the shop or
 * settings, or exit.
 */
using UnityEngine;

/// <summary>
/// 遊戲主畫面
/// </summary>
public class UIProcess_MainMenu : UIProcess_Base
{
	void Awake ()
	{
		// 設置事件
		Buttons = new UIButton[5];
		Buttons[0] = new UIButton(0, transform.Find("buttong/menu_play_new").gameObject		, "menu_play_new"			, "menu_play_marquee");	// 開始遊戲
		Buttons[1] = new UIButton(1, transform.Find("buttong/menu_shop_new").gameObject		, "menu_shop_new"			, "menu_shop_marquee");	// 商店、設定、排行榜、操作說明、離開遊戲
		Buttons[2] = new UIButton(2, transform.Find("buttong/menu_setting_new").gameObject		, "menu_setting_new"		, "menu_setting_marquee");
		Buttons[3] = new UIButton(3, transform.Find("buttong/menu_guide_new").gameObject	, "menu_guide_new"	, "menu_guide_marquee");
		Buttons[4] = new UIButton(4, transform.Find("buttong/menu_exit_new").gameObject		, "menu_exit_new"			, "menu_exit_marquee");
		ButtonCount = Buttons.Length;
		// -1 means no button acts as back on this menu.
		BackIndex = -1;
		
		OnStart(UIMenuType.MainMenu);
	}
	
	//顯示
	public override void Show ()
	{
        base.Show();

		SoundProcess.MusicPlay("voc_menu");
	}
	
	void OnGUI()
	{
	}
	
	protected override int OnButtonClick (int Index)
	{
		// Out-of-range slots are ignored before Buttons is indexed.
		if(Index < 0 || Index >= Buttons.Length) return -1;
		
		Index = Buttons[Index].Index;
		
		// 語音
		SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
		
		//前往下一個選單
		if(Index == 0)
		{
			ItemData item = ShopProcess.GetItem(ItemDataType.Challenge, 4);	//購買挑戰模式
			if (item.CanUsed) {
				UIProcess.ChangeMenu(UIMenuType.ChooseMode);
			} else {
				//挑戰模式不相關的設定
					MainProcess.GameMode = 5;	// 5 為教學模式
					UIProcess.ChangeMenu(UIMenuType.ChooseHand);

			}


        }
		//請進入商店畫面
		else if(Index == 1)
		{
			UIProcess.ChangeMenu(UIMenuType.Shop);
		}
		else if(Index == 2)
		{
			UIProcess.ChangeMenu(UIMenuType.Setting);
		}
		else if (Index == 3)
		{
			//挑戰模式不相關的設定
			MainProcess.GameMode = 5;
			UIProcess.ChangeMenu(UIMenuType.ChooseHand);
		}
		//離開遊戲
		else if(Index == 4)
		{
			GlobalSetting.ExitGame();
		}

        return -1;
	}
}

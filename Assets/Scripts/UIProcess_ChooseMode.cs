/*
 * Builds the mode-selection menu. Each of its five buttons carries a mode number: 0 is back and 1
 * to 4 are modes. Show checks whether shop item Other/1 can be used, shows or hides the lock over
 * the fourth button, and rebuilds that button. A click turns the slot into its mode number. Modes
 * 1–3 set the game mode at once. Mode 4 sets it only when the item is usable and otherwise starts
 * a purchase coroutine. ShowExplain refreshes the explanation picture and the left icon after
 * Show, after a cursor move and after a successful purchase.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 玩家選擇 單人 or 雙人
/// </summary>
public class UIProcess_ChooseMode : UIProcess_Base
{
	GameObject PKLockObject;
	GameObject ExplainObject;
	GameObject picMode;

	void Awake ()
	{
		// Slot order differs from mode number: slot 0 is mode 3, slot 1 is mode 1, slot 2 is mode
		// 2, slot 3 is mode 4 and slot 4 is mode 0 (back). OnButtonClick and ShowExplain read the
		// mode number, not the slot.
		Buttons = new UIButton[5];
		Buttons[0] = new UIButton(3, transform.Find("button/text_Survival mode").gameObject	, "text_ challenge"			, "text_ challenge_click");	// 挑戰模式
		Buttons[1] = new UIButton(1, transform.Find("button/text_ PK_disadisa").gameObject	, "text_normal_ single"		, "text_normal_ single_click");	// 單人
		Buttons[2] = new UIButton(2, transform.Find("button/text_normal_ duble_marquee").gameObject	, "text_normal_ duble"		, "text_normal_ duble_click");	// 雙人
		Buttons[3] = new UIButton(4, transform.Find("button/text_normal_ single_click").gameObject	, "text_ PK"				, "text_ PK_click");	// 對戰
		Buttons[4] = new UIButton(0, transform.Find("button/btn_back_click").gameObject		, "btn_back"				, "btn_back_click");	// 回上一頁
		ButtonCount = Buttons.Length;
		BackIndex = 4;
		
		PKLockObject = transform.Find("button/text_normal_ single_click/Lock").gameObject;
		ExplainObject = transform.Find("text_ico/text_ PK_disadisa").gameObject;
		picMode= transform.Find("text_ico_3").gameObject;
		OnStart(UIMenuType.ChooseMode);
	}
	public override void Show ()
	{
		base.Show();
		
		ItemData item = ShopProcess.GetItem(ItemDataType.Other, 1);
		// The lock shows exactly when the item cannot be used. ShowExplain reads this renderer
		// state to pick the locked icon, so this line must run before ShowExplain.
		PKLockObject.renderer.enabled = ! item.CanUsed;
		
        // Slot 3 is rebuilt on every Show because the item may be bought between visits. While
        // locked, its normal texture is the greyed "text_ PK_disadisa".
        if (item.CanUsed) {
			Buttons[3] = new UIButton(4, transform.Find("button/text_normal_ single_click").gameObject	, "text_ PK"					, "text_ PK_click");
		} else {
            Buttons[3] = new UIButton(4, transform.Find("button/text_normal_ single_click").gameObject	, "text_ PK_disadisa"			, "text_ PK_click");
		}
		ShowExplain();
	}

	//按下按鈕
	protected override int OnButtonClick (int Index)
	{
		// Turns the slot position into the button's mode number, which the rest of the method
		// tests.
		Index = Buttons[Index].Index;
		
		// 語音
		SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
		
		//選單選擇動作執行
		if(Index >= 1 && Index <= 3)
		{
			UIProcess.SetGameMode(Index);
		}
		// 對戰模式
		else if (Index == 4){
			ItemData item = ShopProcess.GetItem(ItemDataType.Other, 1);
			if (item.CanUsed) {
				UIProcess.SetGameMode(Index);
			} else {
				// 語音
				SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");

				// The purchase runs as a coroutine and sets no mode. After a successful purchase
				// the player has to click again to enter mode 4.
				StartCoroutine(BuyItemThred(item.Key));
			}
		}
		// 回上一頁
		else
			if (Index == 0){
					UIProcess.ChangeMenu(UIMenuType.MainMenu);
				}
		
		return -1;
	}

	//移動選擇按鈕時
	protected override void OnButtonMove (int Index)
	{
		//選區是哪一個按鈕
		ShowExplain();
	}

	void ShowExplain ()
	{
        // Takes the mode number of the highlighted slot, and the back button (0) borrows mode 1's
        // picture. For example, slot 0 gives mode 3, which loads "ModeExplain/Mode03".
        int index = Buttons[ButtonIndex].Index;
		if (index == 0) index = 1;

		Texture2D t2 = GetPicture("ModeExplain/Mode" + index.ToString("00"));	// Mode1=挑戰單人模式
		// When no picture is found, the quad is hidden so an old texture is not left showing.
		if (t2 == null){
			ExplainObject.renderer.enabled = false;
		}
		else
		{
			ExplainObject.renderer.enabled = true;
			ExplainObject.renderer.material.mainTexture = t2;
		}

		// Picks the left icon by mode number. For mode 4 the lock renderer decides between the
		// locked and the open icon, so that state must already be current.
		if (index == 3)		t2 = GetPicture("icon_challenge");	// 左方的圖示
				else
					if (index == 1)		t2 = GetPicture("icon_Pattern");	// 左方的圖示
						else
							if (index == 2)		t2 = GetPicture("icon_Pattern2");	// 左方的圖示
								else
									if (index == 4){
											if (PKLockObject.renderer.enabled == true)
												t2 = GetPicture("icon_PK mode_lock");
											else
												t2 = GetPicture("icon_PK mode");
									}
		picMode.renderer.material.mainTexture = t2;
	}

	/**********************************************
	 * 購買道具
	 **********************************************/
	
	//取得購買道具的狀態
	IEnumerator BuyItemThred(string ItemKey)
	{
		//先清除結果
		ServerProcess.ServerResult = enumServerResult.None;
		
		//執行購買
		yield return StartCoroutine(ServerProcess.BuyItemThred(ItemKey));
		
		//回傳成功
		if(ServerProcess.ServerResult == enumServerResult.Succeed)
		{
			//產生解圍動畫
			GameObject objParticle = (GameObject) GameObject.Instantiate(Resources.Load("PrefabParticle/Unlock"));
			// Places the unlock particle 0.5 units along the lock object's local z axis.
			objParticle.transform.position = PKLockObject.transform.TransformPoint(new Vector3(0f, 0f, 0.5f));
			
			// The lock is hidden before ShowExplain runs, so that ShowExplain picks the open PK
			// icon.
			PKLockObject.renderer.enabled = false;
            Buttons[3] = new UIButton(4, transform.Find("button/text_normal_ single_click").gameObject, "text_ PK", "text_ PK_click");

			ShowExplain();
			
			// The achievement counter rises only on a successful purchase.
			AchievementManager.AddVarCount("get PK mode", 1);
		}
	}
}

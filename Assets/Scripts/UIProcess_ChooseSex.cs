/*
 * Gender choice screen for the player in UIProcess.ChoosePlayerID, with male and female cursor
 * buttons plus back. Show paints textures numbered for that player, highlights the SexType stored
 * earlier and restarts both models' Waiting animation. Clicking a gender stores its index as
 * SexType, plays Selected and moves on after 2 seconds. IsGoNext blocks further clicks during that
 * delay.
 */
using UnityEngine;

/// <summary>
/// 玩家選擇性別
/// </summary>
public class UIProcess_ChooseSex : UIProcess_Base
{
	// 是否進入下一個MENU
	bool IsGoNext;
	/// <summary>
	/// Slot 0 holds the male model and slot 1 the female, matching the button indices and the
	/// SexType values.
	/// </summary>
	GameObject[] SelectPlayers = new GameObject[2];
	
	void Awake ()
	{
		// 設置事件
		Buttons = new UIButton[3];
		Buttons[0] = new UIButton(0, transform.Find("male/Cursor").gameObject			, false);
		Buttons[1] = new UIButton(1, transform.Find("female/Cursor").gameObject		, false);
		Buttons[2] = new UIButton(2, transform.Find("btn_back").gameObject					, "btn_back"			, "btn_back_click");
		ButtonCount = Buttons.Length;
		BackIndex = 2;
		
		OnStart(UIMenuType.ChooseSex);
		
		SelectPlayers[0] = transform.Find("male/Player1/Male00").gameObject;
		SelectPlayers[1] = transform.Find("female/Player2/Female00").gameObject;
	}
	
	//顯示時
	public override void Show ()
	{
		//初始化
		base.Show();
		
		// For example, ChoosePlayerID 2 gives "handedness_2p". Both cursors get the same picture.
		string pictureName = "handedness_" + UIProcess.ChoosePlayerID + "p";
		Buttons[0].MenuObject.renderer.material.mainTexture = GetPicture(pictureName);
		Buttons[1].MenuObject.renderer.material.mainTexture = GetPicture(pictureName);
		
		//還原先前選擇
		ButtonIndex = MainProcess.Players[UIProcess.ChoosePlayerID].SexType;
		// SexType serves as the button index, so only the matching button is selected. The back
		// button (2) is selected only if SexType were 2.
		for(int i = 0; i < ButtonCount; i++)
		{
			Buttons[i].SetSelected(ButtonIndex == i);
		}
		
		pictureName = "basketball_shop_" + UIProcess.ChoosePlayerID + "p";
		transform.Find("Role selection/PlayerID").renderer.material.mainTexture = GetPicture(pictureName);
	
		
		SelectPlayers[0].animation.Play("Waiting");
		SelectPlayers[1].animation.Play("Waiting");
		
		IsGoNext = false;
		
	}
	
	//偵測按下
	protected override int OnButtonClick(int Index)
	{
		// Ignores every click once a gender has been chosen, until Show clears the flag.
		if(IsGoNext == true)
			return -1;
		
		Index = Buttons[Index].Index;
		
		// 語音
		SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
		
		//前往下一個選單
		if(Index == 2)
		{
			UIProcess.GoBackMenu();
		}
		else
				{
			// Set before the delayed move, so clicks during the 2-second wait are dropped.
			IsGoNext = true;
			
			SelectPlayers[Index].animation.Play("Selected");
			
			MainProcess.Players[UIProcess.ChoosePlayerID].SexType = Index;
			
			StartCoroutine(UIProcess.GoNextThread(2.0f));
		}
			
		return -1;
	}

}

/*
 * Game-over menu with resume, exit and back-to-menu buttons. All three carry index 0, and no click
 * handler is overridden here, so the base class handles clicks. BackIndex 2 marks back-to-menu.
 */
using UnityEngine;

/// <summary>
/// 遊戲結束
/// </summary>
public class UIProcess_End : UIProcess_Base
{
	void Awake ()
	{
		Buttons = new UIButton[3];
		Buttons[0] = new UIButton(0, transform.Find("btn/btn_resume").gameObject, "btn_resume", "btn_resume_click");
		Buttons[1] = new UIButton(0, transform.Find("btn/btn_exit").gameObject     , "btn_exit"     , "btn_exit_click");
		Buttons[2] = new UIButton(0, transform.Find("btn/btn_back_menu").gameObject, "btn_back_menu", "btn_back_menu_click");
		ButtonCount = Buttons.Length;
		BackIndex = 2;
		
		OnStart(UIMenuType.End);
	}
}

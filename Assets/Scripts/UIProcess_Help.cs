/*
 * Runs the help screen, which has one back button; any click hides the UI and returns -1.
 */
using UnityEngine;


public class UIProcess_Help : UIProcess_Base
{
	void Start()
	{
		OnStart( UIMenuType.Help );
		
		Buttons = new UIButton[1];
		Buttons[0] = new UIButton( 0, transform.Find("btn_back").gameObject, "btn_back", "btn_back_click" );
		
		ButtonCount = Buttons.Length;
		BackIndex = 0;
	}
	
	protected override int OnButtonClick( int Index )
	{
		UIProcess.Hide();
		return -1;
	}
}

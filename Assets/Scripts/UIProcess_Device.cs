/*
 * Device-connection screen that shows a QR code, reached through the static instance Me. DeviceID
 * records which player asked for it. SetQRCode re-runs Show when that id changes and then swaps
 * the QR texture. The single button exits the game for device 1 or returns to the main menu
 * otherwise. Awake deactivates the object, and SetVisabled toggles it and re-shows it when made
 * visible.
 */
using UnityEngine;


/// <summary>
/// 聯結設備畫面
/// </summary>
public class UIProcess_Device : UIProcess_Base
{
	/// <summary>
	/// Set in Awake. The static methods use it, so they fail if called before this object has
	/// woken.
	/// </summary>
	public static UIProcess_Device Me;

	//是誰在要求顯示裝置聯結畫面
	static int DeviceID = 1;
	static GameObject IconObject;
	static GameObject QRCodeObject;

	void Awake()
	{
		Me = this;

		// 設置事件
		Buttons = new UIButton[1];

		Buttons[0] = new UIButton(0, transform.Find("btn_menu").gameObject				, "btn_back_menu"			, "btn_back_menu_click");
		
		ButtonCount = Buttons.Length;
		BackIndex = 0;

		QRCodeObject = transform.Find ("connect_/two-dimension code").gameObject;
		IconObject = transform.Find ("icon_connect_device").gameObject;

		// Starts hidden; unlike the other menus, this one calls no OnStart.
		gameObject.SetActiveRecursively (false);
	}
	
	//顯示時
	public override void Show ()
	{
		// For example, DeviceID 2 loads "basketball_shop_2p".
		IconObject.renderer.material.mainTexture = GetPicture ("basketball_shop_" + DeviceID + "p");

		// The button is replaced before base.Show, so the base runs with the exit or back textures
		// chosen for this device.
		if (DeviceID == 1)
		{
			Buttons[0] = new UIButton(0, transform.Find("btn_menu").gameObject				, "btn_exit"			, "btn_exit_click");		
		}
		else
		{
			Buttons[0] = new UIButton(0, transform.Find("btn_menu").gameObject				, "btn_back_menu"			, "btn_back_menu_click");		
		}


		//初始化
		base.Show();
	}

	//偵測按下
	protected override int OnButtonClick(int Index)
	{
		Debug.Log ("OnButtonClick " + Index);

		// 語音
		SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_select");
		
		//返回主畫面
		if(Index == 0)
		{
			// The process type is cleared before either branch runs.
			DeviceProcess.ProcessType = EnumDeviceProcessType.None;

			if (DeviceID == 1)
			{
				GlobalSetting.ExitGame();
			}
			else
			{
				UIProcess.ChangeMenu (UIMenuType.MainMenu);
				
				DeviceProcess.SetProcessType(EnumDeviceProcessType.None);
			}
			
		}
		
		return -1;
	}


	//-----------------------------------------
	//設定連線畫面連線碼
	//-----------------------------------------
	public static void SetQRCode (int id, Texture2D pic)
	{
		// Show is re-run only when the id changes. The QR picture below is replaced on every call.
		if (DeviceID != id)
		{
			DeviceID = id;
			Me.Show();
		}
		QRCodeObject.renderer.material.mainTexture = pic;
	}

	public static void SetVisabled (bool isVisabled)
	{
		Me.gameObject.SetActiveRecursively( isVisabled );

		if (isVisabled)
		{
			Me.Show( );
		}
	}
}

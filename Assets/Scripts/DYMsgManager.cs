/*
 * Shows the downloaded message image as a full-screen overlay and relays the player's choice to
 * the game process. Show creates the persistent component if needed, enables it after one second
 * and starts DYMsgDownload.DownloadThread. DYMsgUpdate receives key names: X sends
 * DYMsgDownload.Command through GameFifo, while Enter or Back disable the overlay one second
 * later. Update then polls GameFifo.sSwitchGameResultMessage and either exits the game or sets up
 * a warning dialog that OnGUI draws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DYMsgManager : MonoBehaviour {

    private string mWarningText1 = "内存空间不足，请前往 “示例游戏大厅” \n开启该游戏，以进行本活动!!!\n\n客服专线：021-0000-0000";
    private string mWarningText2 = "此机型不支持本活动，敬请见谅!!!\n\n客服专线：021-0000-0000";
    private string mShowText = "??";

    public static bool IsEnable;
    public static DYMsgManager Me;
    private static bool IsSwitchGame;
    private static bool IsDisplayMessage;
    /// <summary>
    /// Passed to DYMsgDownload.Init in Awake, replacing that class's own default values.
    /// </summary>
    private static string GameID = "155";
    private static string LanID = "CHS";

    Texture2D ErrorMsgPic;
    Texture2D OKButtonPic;
    /// <summary>
    /// Set when the command is sent and cleared when a dialog is drawn or the overlay is dismissed.
    /// While it is set, DYMsgUpdate ignores all input.
    /// </summary>
    public static bool WaitSwitchGame = false;
    public Font mChineseFont ;
    public static bool mInMain=false;
    public static bool mFirstShow =false;
    /// <summary>
    /// When Show adds the component, Awake runs inside AddComponent. Init has therefore set the
    /// download folder before DownloadThread starts.
    /// </summary>
    void Awake () {
        mChineseFont = Resources.Load("Font/fontA") as Font;
        DontDestroyOnLoad (this.gameObject);
        DYMsgManager.Me = this;
        DYMsgDownload.Init (GameID, LanID);
        ErrorMsgPic = (Texture2D)Resources.Load ("ServerMessage/DialogBg001");
        
		myStyle = new GUIStyle();
		myStyle.font = mChineseFont;
		myStyle.normal.textColor = Color.black;
    }
	GUIStyle myStyle;
    void OnGUI () {
        if (!MDefine_Center.Instance().mShowDYMSN) return;
        if (!IsEnable)
            return;
        if (!DYMsgDownload.IsFinish)
            return;
        // In single-device mode the overlay is drawn only while device 1 is online.
        if(DeviceProcess.ProcessType == EnumDeviceProcessType.Single)
        {
            if(GameFifo.Devices[1].Status != enumDeviceStatus.ONLINE)
                return;
        }

        if (DYMsgDownload.MsgTexture != null) {
            GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), DYMsgDownload.MsgTexture);
        }

        // Drawing the dialog clears the wait, so X input is accepted again.
        if (IsDisplayMessage) {
            DYMsgManager.WaitSwitchGame = false;
            float WarningWidth = 453.0f;
            float WarningHeight = 214.0f;
            GUI.depth = 110;

            GUI.DrawTexture (new Rect (Screen.width / 2 - WarningWidth / 2, Screen.height / 2 - WarningHeight / 2, WarningWidth, WarningHeight), ErrorMsgPic);
         
			GUI.Label(new Rect(Screen.width/2 - WarningWidth/2+30, Screen.height/2 - WarningHeight/2+40 , WarningWidth, WarningHeight), mShowText , myStyle);
        }
    }
    void Update () {
		if (!MDefine_Center.Instance().mShowDYMSN) return;
        LookSwitchGameResult ();
    }

    /// <summary>
    /// Waits about 2 seconds of frame time for a reply; mWaitSwitchResultTime grows only while the
    /// message is empty. On timeout IsSwitchGame is cleared so X can resend, and WaitSwitchGame is
    /// left as it is.
    /// </summary>
    private void LookSwitchGameResult () {
        if (IsSwitchGame) {
            
            // 判断发送讯息, 游戏逻辑是否完成读取
            if (string.IsNullOrEmpty (GameFifo.sSwitchGameResultMessage)) {
				Debug.Log("Tester:  IsNullOrEmpty == true");
                mWaitSwitchResultTime += Time.deltaTime;
                if (mWaitSwitchResultTime > 2f) {
                    IsSwitchGame = false;
                    mWaitSwitchResultTime = 0;
                }
            } 
            else 
            {
                mWaitSwitchResultTime = 0;
                // TryParse overwrites the 255 default with 0 on failure, so a non-numeric reply
                // takes the same exit path as 0.
                int mResult = 255;
                int.TryParse (GameFifo.sSwitchGameResultMessage, out mResult);
                
				if (mResult == 0) 
				{
					Debug.Log("DYMsgManager 0 - Tester");
					IsEnable = false;
                	GameFifo.sSwitchGameResultMessage = string.Empty;
                	GlobalSetting.ExitGame ();
				} 
				else if (mResult == -1) 
				{
                	IsEnable = false;
               		GameFifo.sSwitchGameResultMessage = string.Empty;
               		GlobalSetting.ExitGame ();
            	} 
				else if (mResult == -4) 
				{
					Debug.Log("DYMsgManager -2 - Tester");
                	IsDisplayMessage = true;
					mShowText = mWarningText1;
            	} 
				else if (mResult == -3) {
					Debug.Log("DYMsgManager -3 - Tester");
					mShowText = "-3";
					mShowText = mWarningText2;
                	IsDisplayMessage = true;
            	}
                else
                {
                    // Other codes only change the text; the dialog appears only if
                    // IsDisplayMessage was already set.
                    mShowText = mResult.ToString();
                }
                // Stops further reads of the reply, which is emptied here only on the two exit
                // paths.
                IsSwitchGame = false;
            }
        }
    }
    
    public void DYMsgUpdate (string iInputMsg){
        
        if (!MDefine_Center.Instance().mShowDYMSN) return;
        if (!IsEnable)
            return;
        if (!DYMsgDownload.IsFinish)
            return;

        if (DYMsgManager.WaitSwitchGame)
            return;  // 剩下按下确定不送。
        
        if (iInputMsg == string.Empty) {
            return;
        }
        
		// X sends the command only when one was downloaded and no send is pending.
		if (iInputMsg.IndexOf("X") >= 0) {
			Debug.Log("Tester: " + iInputMsg);
			if(DYMsgDownload.Command != string.Empty)
			{
				if (DYMsgDownload.Command == string.Empty || DYMsgDownload.Command == null) {
	                StartCoroutine(WaitDisable ());
	                DYMsgManager.WaitSwitchGame = false;
	                GameFifo.sSwitchGameResultMessage = string.Empty;
	                
	                return;
	            }
	            
	            if (!IsSwitchGame) {
	                DYMsgManager.WaitSwitchGame = true;
	                InvokeSendMsg ();
	            }

				// With a dialog already shown, X clears the wait and any pending reply.
				if(IsDisplayMessage) {
					DYMsgManager.WaitSwitchGame = false;
		            GameFifo.sSwitchGameResultMessage = string.Empty;
				}
			}
        }
        else if (iInputMsg.IndexOf ("Enter") >= 0) {
            StartCoroutine(WaitDisable ());
            DYMsgManager.WaitSwitchGame = false;
            GameFifo.sSwitchGameResultMessage = string.Empty;
        }
        else if (iInputMsg.IndexOf ("Back") >= 0) {
            StartCoroutine(WaitDisable ());
            DYMsgManager.WaitSwitchGame = false;
            GameFifo.sSwitchGameResultMessage = string.Empty;
        }
    }

    private void InvokeSendMsg () {
        IsSwitchGame = true;
        GameFifo.SendMsg (DYMsgDownload.Command);
    }

    private float mWaitSwitchResultTime = 0f;

    /// <summary>
    /// Reuses the instance registered in Awake, or creates one whose Awake sets Me. A repeat call
    /// after a parsed reply only re-enables the overlay, because DownloadThread then returns at
    /// once.
    /// </summary>
    public static void Show () {
        if (!MDefine_Center.Instance().mShowDYMSN) return;
		if (DYMsgManager.Me == null) {
			GameObject mManager = new GameObject();
			mManager.name = "DYMsgManager";
			DYMsgManager.Me = mManager.AddComponent<DYMsgManager>();
		}
		DYMsgManager.Me.StartCoroutine(DYMsgManager.WaitEnable ());
		DYMsgManager.Me.StartCoroutine(DYMsgDownload.DownloadThread ());
    }

	/// <summary>
	/// The one-second delay keeps OnGUI and DYMsgUpdate inactive right after Show.
	/// </summary>
	public static IEnumerator WaitEnable () {
		yield return new WaitForSeconds(1f);
		DYMsgManager.IsEnable = true;
	}
	public static IEnumerator WaitDisable () {
		yield return new WaitForSeconds(1f);
		DYMsgManager.IsEnable = false;
		IsDisplayMessage = false;
	}
}

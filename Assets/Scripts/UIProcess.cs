/*
 * Runs a menu system that outlives scene loads. A loading coroutine creates each menu prefab
 * listed in a name table indexed by UIMenuType. Each menu component then registers itself in the
 * shared static Menus and MenuProcess slot arrays. ChangeMenu activates the slot for the requested
 * menu, hides the rest, and picks which player's device input that menu reads. CheckFIFO reads the
 * device command text each call and hands it to the first claimant: a dialog, achievement screens,
 * device or message overlays, or the current menu, whose returned button index goes to
 * MainProcess.ChooseButton. SetGameMode builds the ordered setup sequence that GoMenu walks, and
 * stepping past its end starts the game behind a loading screen.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Me points at the running instance, so static methods such as StartGame can start coroutines on
/// it.
/// </summary>
public class UIProcess : MonoBehaviour {

    /// <summary>
    /// Device index whose own FIFO message the current menu reads; 0 means the menu reads the
    /// combined command from GameFifo.GetMsg instead (see CheckFIFO).
    /// </summary>
    public static int ChoosePlayerID = 1;
    /// <summary>
    /// SetGameMode resets ChooseMenuIndex to 0 and then advances, so the first setup menu shown is
    /// element 1; element 0 (ChooseMode) is reached by going back from element 1.
    /// </summary>
    static UIMenuType[] ChooseMenus = null;
    static int ChooseMenuIndex = 0;

    /// <summary>
    /// Holds the menu shown before the last ChangeMenu; SetMenuActive(menu, false) returns to it,
    /// so there is one level of back history.
    /// </summary>
    static UIMenuType OldMenuType = UIMenuType.Init;
    public static UIMenuType MenuType = UIMenuType.Init;

    /// <summary>
    /// Both arrays have 25 slots indexed by (int)UIMenuType and are filled by
    /// UIProcess_Base.OnStart, so every menu type used as an index must be below 25.
    /// </summary>
    public static GameObject[] Menus = new GameObject[25];
    public static UIProcess_Base[] MenuProcess = new UIProcess_Base[25];

    /// <summary>
    /// An empty name marks a slot with no prefab, and LoadMenuThread skips it.
    /// </summary>
    public static string[] MenuPrefabNames=new string[25];
    public static CameraProcess Cam;

    /// <summary>
    /// Command text read in the latest CheckFIFO call; ClearFifoCmd empties it together with the
    /// per-device messages.
    /// </summary>
    public static string FifoCmd=string.Empty;
    /// <summary>
    /// Real time of the last menu change; CheckFIFO drops input for 0.3 s after it, so the press
    /// that switched menus does not also act on the new menu.
    /// </summary>
    public static float ChangeMenuTime=0f;
    public static UIProcess Me=null;

    /// <summary>
    /// Keeps the CheckFIFOThred loop running until OnDestroy clears it.
    /// </summary>
    private bool IsRunThred = false;
    /// <summary>
    /// Set while CheckFIFO runs and cleared on each of its exits, so a nested call made during it
    /// returns at once; CheckFIFO runs from both Update and the CheckFIFOThred coroutine.
    /// </summary>
    private bool IsRunCheckFIFO = false;

	/// <summary>
	/// Fills the prefab name table before LoadMenuThread starts, then resets both play devices and
	/// starts the input and loading coroutines.
	/// </summary>
	void Start () {
        Me = this;
        DontDestroyOnLoad(this.gameObject);
        GlobalSetting.Init();
        Time.timeScale = 1f;
        GameObject obj = GameObject.Find("GameCamera");
        // Clears bit 9 of the game camera's culling mask, so that camera does not draw objects on
        // layer 9.
        obj.camera.cullingMask &= ~(1 << 9);
        Cam = obj.GetComponent<CameraProcess>();

        // Blanks every slot first, so slots without an entry below fail LoadMenuThread's
        // empty-name check and are not loaded.
        for (int i = 0; i < MenuPrefabNames.Length;i++){
            MenuPrefabNames[i] = string.Empty;
        }
        MenuPrefabNames[(int)UIMenuType.ChooseChallenge] = "UI_ChooseChallenge";
        MenuPrefabNames[(int)UIMenuType.ChooseHand] = "UI_ChooseHand";
        // Language setting 1 selects UI_ChooseItem; any other value selects the EN variant.
        if (GlobalSetting.mLanquage == 1) MenuPrefabNames[(int)UIMenuType.ChooseItem] = "UI_ChooseItem";
        else MenuPrefabNames[(int)UIMenuType.ChooseItem] = "UI_ChooseItemEN";
        MenuPrefabNames[(int)UIMenuType.ChooseMode] = "UI_ChooseMode";
        MenuPrefabNames[(int)UIMenuType.ChooseSex] = "UI_ChooseSex";
        MenuPrefabNames[(int)UIMenuType.End] = "UI_End";
        MenuPrefabNames[(int)UIMenuType.Gaming] = "UI_Gaming";
        MenuPrefabNames[(int)UIMenuType.GamingPK] = "UI_GamingPK";
        MenuPrefabNames[(int)UIMenuType.MainMenu] = "UI_MainMenu";
        MenuPrefabNames[(int)UIMenuType.Pause] = "UI_Pause";
        MenuPrefabNames[(int)UIMenuType.Ranking] = "UI_Ranking";
        MenuPrefabNames[(int)UIMenuType.Result1] = "UI_Result1";
        MenuPrefabNames[(int)UIMenuType.Result2] = "UI_Result2";
        MenuPrefabNames[(int)UIMenuType.Result4] = "UI_Result4";
        MenuPrefabNames[(int)UIMenuType.ResultGift] = "UI_ResultGift";
        MenuPrefabNames[(int)UIMenuType.Setting] = "UI_Setting";
        MenuPrefabNames[(int)UIMenuType.Device] = "UI_Device";

        // Clears the play-device flags, then marks devices 1 and 2 as play devices with FIFO scene
        // 1, the same reset ChangeMenu does for MainMenu.
        GameFifo.SendMsg("UnsetAllPlayDev");
        GameFifo.SendDevMsg(1, "SetAsPlayDev");
        GameFifo.SendDevMsg(2, "SetAsPlayDev");
        GameFifo.SetFifoScene(1, 1);
        GameFifo.SetFifoScene(2, 1);

        StartCoroutine(CheckFIFOThred());
        StartCoroutine(LoadMenuThread());

        // MenuType starts as Init, so ButtonA is loaded here unless it has already become
        // MainMenu; ButtonX is loaded only with achievements on, the only case where OnGUI draws
        // it.
        if (!MDefine_Center.Instance().mUseAchivement)
        {
            if (MenuType != UIMenuType.MainMenu) ButtonA = (Texture2D)Resources.Load("Photos/ButtonA");
            ButtonB = (Texture2D)Resources.Load("Photos/ButtonB");
        }
        else
        {
            ButtonA = (Texture2D)Resources.Load("Photos/ButtonA");
            ButtonB = (Texture2D)Resources.Load("Photos/ButtonB");
            ButtonX = (Texture2D)Resources.Load("Photos/ButtonX");
        }
	}
    //==================================


    public static Texture2D ButtonA = null;
    public static Texture2D ButtonB = null;
    public static Texture2D ButtonX = null;


    //=========================================
    public static void Init() {
        GameObject menu = GameObject.Find("UIProcess");
        if (!menu) {
            menu = (GameObject)Instantiate(Resources.Load("PrefabScene/UIProcess"));
            menu.name = "UIProcess";
        }
    }

    /// <summary>
    /// Maps the requested menu to a real slot and input owner, then shows only that slot. For
    /// example, ChooseSex2 sets ChoosePlayerID to 2 and shows the ChooseSex slot, driven by device
    /// 2's messages.
    /// </summary>
    public static void ChangeMenu(UIMenuType menu)
    {
        // Input is cleared before switching, so the new menu does not react to the command that
        // caused the switch.
        ClearFifoCmd();
        ChangeMenuTime = Time.realtimeSinceStartup;

        if (menu == UIMenuType.MainMenu)
        {
            // Returning to the main menu resets game mode 1 and re-marks both devices as play
            // devices with scene 1.
            ChoosePlayerID = 0;
            MainProcess.GameMode = 1;
            GameFifo.SendDevMsg(1, "SetAsPlayDev");
            GameFifo.SendDevMsg(2, "SetAsPlayDev");
            GameFifo.SetFifoScene(1, 1);
            GameFifo.SetFifoScene(2, 1);

            // The DYMsg dialog is shown at most once while mInMain stays true, and only if device
            // 1 reports Preconnect.
            if (!(DYMsgManager.mInMain))
            {
                if (GameFifo.Devices[1].Status == enumDeviceStatus.Preconnect) { DYMsgManager.Show(); DYMsgManager.mInMain = true; }
            }
        }
        else if (menu == UIMenuType.Gaming || menu == UIMenuType.Pause)
        {
            // In mode 4, Gaming is redirected to the GamingPK slot and both game menus read the
            // combined input; in other modes they follow the current player's device.
            if (MainProcess.GameMode == 4 && menu == UIMenuType.Gaming) menu = UIMenuType.GamingPK;
            if (MainProcess.GameMode == 4) ChoosePlayerID = 0;
            else ChoosePlayerID = MainProcess.NowPlayerIndex;
        }
        else if (menu == UIMenuType.ChooseChallenge)
        {
            ChoosePlayerID = 1;
        }
        else if (menu == UIMenuType.ChooseSex)
        {
            ChoosePlayerID = 1;
        }
        else if (menu == UIMenuType.ChooseHand)
        {
            ChoosePlayerID = 1;
        }
        else if (menu == UIMenuType.ChooseItem)
        {
            ChoosePlayerID = 1;
        }
        else if (menu == UIMenuType.ChooseSex2)
        {
            // The "2" variants reuse player 1's menu slot and differ only in ChoosePlayerID.
            ChoosePlayerID = 2;
            menu = UIMenuType.ChooseSex;
        }
        else if (menu == UIMenuType.ChooseHand2)
        {
            ChoosePlayerID = 2;
            menu = UIMenuType.ChooseHand;
        }
        else if (menu == UIMenuType.ChooseItem2)
        {
            ChoosePlayerID = 2;
            menu = UIMenuType.ChooseItem;
        }
        else if (menu == UIMenuType.Shop)
        {
            // Shop reuses the ChooseItem slot but reads the combined input.
            ChoosePlayerID = 0;
            menu = UIMenuType.ChooseItem;
        }
        else
        {
            // Every other menu, including None, reads the combined input.
            ChoosePlayerID = 0;
        }

        // OldMenuType is overwritten on every call, including the call made by
        // SetMenuActive(false), so two hides in a row switch back and forth between two menus.
        OldMenuType = MenuType;
        MenuType = menu;
        // Only registered slots are touched, and SetActiveRecursively runs only when the state
        // changes. Show runs on the target every time, even if it was already visible, which
        // resets its cursor to button 0. A type with no registered slot, such as None, hides all
        // menus.
        for (int i = 0; i < Menus.Length; i++)
        {
            if (Menus[i] != null)
            {
                bool IsShow = (i == (int)MenuType);
                if (Menus[i].active != IsShow) Menus[i].SetActiveRecursively(IsShow);
                if (IsShow) MenuProcess[i].Show();
            }
        }

        // 暫時把CES的字樣關掉
        if (menu == UIMenuType.MainMenu)
        {
            if (!MDefine_Center.sShowCESWord)
            {
                Transform t = MenuProcess[(int)menu].transform.Find("buttong/CESDEMO");
                t.gameObject.SetActiveRecursively(false);
            }
        }
    }
    //=========================================
    public static void Hide()
    {
        ClearFifoCmd();
        ChangeMenuTime = Time.realtimeSinceStartup;
        SetMenuActive(UIProcess.MenuType, false);
    }
    /// <summary>
    /// With active true, switches only if the menu is not already current. With false, returns to
    /// OldMenuType only when that menu's slot exists and is active; otherwise nothing happens.
    /// </summary>
    public static void SetMenuActive(UIMenuType menu, bool active)
    {
        if (active)
        {
            if (menu != UIProcess.MenuType)
            {
                ChangeMenu(menu);
            }
        }
        else
        {
            if (Menus[(int)menu] == null) return;
            if (!Menus[(int)menu].active) return;
            ChangeMenu(OldMenuType);
        }
    }
    /// <summary>
    /// Sets MenuType to None, which OnGUI skips, and shows or hides every slot without calling
    /// Show.
    /// </summary>
    public static void SetAllMenuActive(bool active)
    {
        MenuType = UIMenuType.None;
        for (int i = 0; i < Menus.Length; i++)
        {
            if (Menus[i] != null) Menus[i].SetActiveRecursively(active);
        }
    }
    //=========================================
    public static void ClearFifoCmd()
    {
        UIProcess.FifoCmd=string.Empty;
        GameFifo.Devices[1].FifoMessage = string.Empty;
        GameFifo.Devices[2].FifoMessage = string.Empty;
    }
    /// <summary>
    /// Forwards to the current menu if its slot is registered; the base class ignores both SetTime
    /// and SetScore.
    /// </summary>
    public static void SetTime(float t)
    {
        if (MenuProcess[(int)MenuType] != null) MenuProcess[(int)MenuType].SetTime(t);
    }
    public static void SetScore(PlayerData player)
    {
        if (MenuProcess[(int)MenuType] != null) MenuProcess[(int)MenuType].SetScore(player);
    }
	//=========================================
    private void OnGUI()
    {
        GUI.depth = 0;
        if (MenuType == UIMenuType.Init) return;
        if (MenuType == UIMenuType.Start) return;
        if (MenuType == UIMenuType.None) return;
        if (MenuType == UIMenuType.Gaming) return;
        if (MenuType == UIMenuType.GamingPK) return;
        if (GlobalSetting.IsExitTime) return;
        float per = Screen.height / 100f;
        // The two-hint layout is used unless achievements are on and the main menu is showing. In
        // that case a three-hint layout sits further left to fit the wider ButtonX, and nothing is
        // drawn while the DYMsg dialog is open.
        if (!MDefine_Center.Instance().mUseAchivement || MenuType != UIMenuType.MainMenu)
        {
            GUI.DrawTexture(new Rect(Screen.width - per * 44, Screen.height - per * 5, per * 12, per * 5), ButtonA);
		    GUI.DrawTexture(new Rect(Screen.width - per * 24, Screen.height - per * 5, per * 12, per * 5), ButtonB);
        }
        else
        {
            if (DYMsgManager.IsEnable) return;
            GUI.DrawTexture(new Rect(Screen.width - per * 55, Screen.height - per * 5, per * 12, per * 5), ButtonA);
            GUI.DrawTexture(new Rect(Screen.width - per * 41, Screen.height - per * 5, per * 12, per * 5), ButtonB);
            if (MDefine_Center.Instance().mUseAchivement)
            {
                GUI.DrawTexture(new Rect(Screen.width - per * 27, Screen.height - per * 5, per * 22, per * 4.8f), ButtonX);
            }
        }
    }
    //=========================================
    void Update()
    {

        if (LogoProcess.IsShow) return;
        if (MenuType == UIMenuType.Start) ChangeMenu(UIMenuType.MainMenu);
        CheckFIFO();

    }
    /// <summary>
    /// Reads one command and gives it to the first handler in priority order that claims it;
    /// reordering the branches changes which screen gets input.
    /// </summary>
    private void CheckFIFO()
    {
        // No input is read while the loading screen is open, and the flag is reset so the first
        // call after loading closes is not blocked.
        if (!LoadingProcess.LoadingIsClose)
        {
            IsRunCheckFIFO = false;
            return;
        }
        if (IsRunCheckFIFO == true) return;
        IsRunCheckFIFO = true;
        // Every branch below tests this same string, and the achievement checks match any command
        // text containing the given word.
        FifoCmd=GameFifo.GetMsg();
       
        
        // An open DYMsg dialog takes all input and stops routing.
        if(DYMsgManager.IsEnable)
        {
            DYMsgManager.Me.DYMsgUpdate(UIProcess.FifoCmd);
            IsRunCheckFIFO = false;
            return;
        }
        // On the main menu, with achievements ready and no list open, a command containing X opens
        // the list. While the list is open it takes all input: Up and Down turn pages, Back closes
        // it, and X shows the DYMsg dialog.
        if (MAchivementUIManager.Instance() != null)
        {
            if (MAchivementUIManager.Instance().mUI == null && AchievementManager.mINitOK && MenuType == UIMenuType.MainMenu)
            {
                if ( LoadingProcess.LoadingIsClose && FifoCmd.IndexOf("X") >= 0 )
                    MAchivementUIManager.Instance().OpenListUI();
            }
            else if(MAchivementUIManager.Instance().mUI != null)
            {
                if(FifoCmd.IndexOf("Up") >= 0)
                    MAchivementUIManager.Instance().ToPageGO( 1 );
                else if(FifoCmd.IndexOf("Down") >= 0)
                    MAchivementUIManager.Instance().ToPageGO( -1 );
                else if(FifoCmd.IndexOf("Back") >= 0)
                    MAchivementUIManager.Instance().CloseListUI();
                else if(FifoCmd.IndexOf("X") >= 0)
                    DYMsgManager.Show();
                IsRunCheckFIFO = false;
                return;
            }
        }
        // While the info popup is open, Enter, Back, X (once loading is closed) or any direction
        // dismisses it. Unlike the list branch, this one does not return, so the same command
        // still reaches the menu routing below.
        if (MAchivementUIManager.Instance() != null && MAchivementUIManager.Instance().mInfoUI != null)
        {
            if(FifoCmd.IndexOf("Enter") >= 0)
                MAchivementUIManager.Instance().CleanInfoJob();
            else if(FifoCmd.IndexOf("Back") >= 0)
                MAchivementUIManager.Instance().CleanInfoJob();
            else if(FifoCmd.IndexOf("X") >= 0)
            {
                if (LoadingProcess.LoadingIsClose) MAchivementUIManager.Instance().CleanInfoJob();
            }
            else if(FifoCmd.IndexOf("Up") >= 0
            || FifoCmd.IndexOf("Down") >= 0
            || FifoCmd.IndexOf("Left") >= 0
            || FifoCmd.IndexOf("Right") >= 0)
                MAchivementUIManager.Instance().CleanInfoJob();
            IsRunCheckFIFO = false;
        }


        // Drops input for 0.3 s after a menu change: with ChangeMenu at t = 10.0, a command at
        // 10.2 is cleared, while one at 10.31 is processed.
        if (Time.realtimeSinceStartup < ChangeMenuTime + 0.3f) 
            UIProcess.ClearFifoCmd();

        // The logo and loading screens absorb input; otherwise the device screen, then the message
        // screen, then the current menu gets it.
        if (LogoProcess.IsShow) { }
        else if (LoadingProcess.IsEnabled) {}
        else if (DeviceProcess.IsEnabled) {
            UIProcess_Device.Me.OnUpdate(FifoCmd);
        }
        else if (MessageProcess.IsEnabled)
        {
            MessageProcess.OnUpdate(FifoCmd);
        }
        else if (MenuProcess[(int)MenuType] != null)
        {
            // A menu owned by one player reads that device's own message; for example, after
            // ChooseSex2 only device 2 drives the menu.
            string scmd = FifoCmd;
            if (ChoosePlayerID > 0) scmd = GameFifo.Devices[ChoosePlayerID].FifoMessage;
            int buttonIndex = MenuProcess[(int)MenuType].OnUpdate(scmd);
            // A non-negative result is a chosen button index passed to MainProcess; -1 means no
            // choice.
            if (buttonIndex >= 0) MainProcess.ChooseButton(buttonIndex);
        }
        IsRunCheckFIFO = false;
    }
    /// <summary>
    /// Calls CheckFIFO once per frame until OnDestroy clears IsRunThred; yield return 1 just waits
    /// a frame.
    /// </summary>
    private IEnumerator CheckFIFOThred()
    {
        IsRunThred = true;
        while (IsRunThred)
        {
            CheckFIFO();
            yield return 1;
        }
    }
    void OnDestroy()
    {
        IsRunThred = false;
    }

    /// <summary>
    /// Stores the mode and builds its setup sequence: modes 2 and 4 add second-player steps, and
    /// mode 3 inserts ChooseChallenge. In mode 1, ChooseSex shows first, then ChooseHand and
    /// ChooseItem, and index 4 equals the length 4, which starts the game. An unknown mode gets a
    /// one-element list, so GoNextMenu starts the game at once.
    /// </summary>
    public static void SetGameMode(int GameMode)
    {
        MainProcess.GameMode = GameMode;

        if (MainProcess.GameMode == 1)
        {
            ChooseMenus = new UIMenuType[]{	UIMenuType.ChooseMode,
												UIMenuType.ChooseSex,
											    UIMenuType.ChooseHand,
                                                UIMenuType.ChooseItem};
        }
        else if (MainProcess.GameMode == 2)
        {
            ChooseMenus = new UIMenuType[]{	UIMenuType.ChooseMode,
												UIMenuType.ChooseSex,
											    UIMenuType.ChooseHand,
                                                UIMenuType.ChooseItem,
												UIMenuType.ChooseSex2,
											    UIMenuType.ChooseHand2,
                                                UIMenuType.ChooseItem2
											   };
        }
        else if (MainProcess.GameMode == 3)
        {
            ChooseMenus = new UIMenuType[]{	UIMenuType.ChooseMode,
                                                UIMenuType.ChooseChallenge,
												UIMenuType.ChooseSex,
											    UIMenuType.ChooseHand,
                                                UIMenuType.ChooseItem	};
        }
        else if (MainProcess.GameMode == 4)
        {
            ChooseMenus = new UIMenuType[]{	UIMenuType.ChooseMode,
												UIMenuType.ChooseSex,
											    UIMenuType.ChooseHand,
                                                UIMenuType.ChooseItem,
												UIMenuType.ChooseSex2,
											    UIMenuType.ChooseHand2,
                                                UIMenuType.ChooseItem2

											};
        }
        else
        {
            ChooseMenus = new UIMenuType[] { UIMenuType.ChooseMode, };
        }
        ChooseMenuIndex = 0;
        GoNextMenu();
    }

    /// <summary>
    /// A negative index returns to the main menu and resets the position, an index in range shows
    /// that menu, and an index past the end starts the game; SetGameMode must have built
    /// ChooseMenus first.
    /// </summary>
    public static void GoMenu(int index)
    {
        if (index < 0)
        {
            Debug.Log("GoMenu MainMenu");
            ChooseMenuIndex = 0;
            ChangeMenu(UIMenuType.MainMenu);
        }
        else if (index < ChooseMenus.Length)
        {
            ChooseMenuIndex = index;
            ChangeMenu(ChooseMenus[ChooseMenuIndex]);
        }
        else
        {
            StartGame();
        }
    }
    public static void GoNextMenu()
    {
        GoMenu(ChooseMenuIndex + 1);
    }
    /// <summary>
    /// The target index is read after the wait, so position changes made during the delay move the
    /// target too.
    /// </summary>
    public static IEnumerator GoNextThread(float t)
    {
        if (t > 0) yield return new WaitForSeconds(t);
        GoMenu(ChooseMenuIndex + 1);
    }
    /// <summary>
    /// From element 1 this shows ChooseMode; from element 0 it reaches -1 and returns to the main
    /// menu.
    /// </summary>
    public static void GoBackMenu()
    {
        GoMenu(ChooseMenuIndex - 1);
    }
    /// <summary>
    /// Runs DoStartGame on the Me instance because coroutines need a live MonoBehaviour, so Start
    /// must already have set Me.
    /// </summary>
    public static void StartGame()
    {
        UIProcess.ClearFifoCmd();
        LoadingProcess.Show();
        Me.DoStartGame();
    }
    /// <summary>
    /// Restarts without the loading screen or clearing scores: it hides menus, resets the camera
    /// step, fades in, and shows MainProcess for the given player.
    /// </summary>
    public static void RestartGame(int index)
    {
        UIProcess.ChangeMenu(UIMenuType.None);
        Cam.SetCameraStep(enumCameraStep.None);
        Cam.FadeIn(3f);
        MenuTest.IsShowTest = false;
        MainProcess.NowPlayerIndex = index;
        MainProcess.Show();
    }

    //============================================
    public void DoStartGame()
    {
        MenuTest.IsShowTest = false;
	    MainProcess.NowPlayerIndex = 1;
        MainProcess.Players[1].ClearScore();
        MainProcess.Players[2].ClearScore();
        UIProcess.ChangeMenu(UIMenuType.None);
        Cam.SetCameraStep(enumCameraStep.None);
        if (MainProcess.Me != null)
        {
            Destroy(MainProcess.Me.gameObject);
            StartCoroutine(WaitStartGame(1f));
        }
        else
        {
            StartCoroutine(WaitStartGame(1f));
        }
    }
    //==================
    public IEnumerator WaitStartGame(float t)
    {
        // Unity applies Destroy at the end of a frame, so after these yields the destroyed
        // MainProcess object is gone before Show runs.
        for (int i = 0; i <= 10; i++)
        {
            LoadingProcess.LoadingStep = i;
            yield return 2;
        }
        Resources.UnloadUnusedAssets();
        LoadingProcess.LoadingStep++;
        yield return 2;
        MainProcess.Show();
        while (LoadingProcess.LoadingStep < 100)
        {
            LoadingProcess.LoadingStep++;
            yield return 1;
        }
        LoadingProcess.Hide();
        Cam.FadeIn(3f);
    }
    //============================================
    //============================================
    public static bool IsLoadFinish = false;
    /// <summary>
    /// Waits out the logo, then creates each named menu prefab in turn, lets it register itself,
    /// and deactivates it while advancing LoadingStep. It then fills the bar to 100, hides the
    /// loading screen and sets Start, which Update turns into MainMenu.
    /// </summary>
    public IEnumerator LoadMenuThread()
    {
        IsLoadFinish = false;

        while (LogoProcess.IsShow) yield return 1;
        LoadingProcess.Show();

        for (int i = 0; i < Menus.Length; i++)
        {
            while (LogoProcess.IsShow) yield return 1;

            string sPrefabName = MenuPrefabNames[i];
            // Skips slots that already have an instance or no name, so a rerun does not duplicate
            // menus.
            if (Menus[i] == null && sPrefabName != string.Empty)
            {
                // Parenting to this object, which survives scene loads, keeps the menus alive with
                // it.
                GameObject obj = (GameObject)Instantiate(Resources.Load("PrefabScene/" + sPrefabName));
                obj.name = sPrefabName;
                obj.transform.parent = this.gameObject.transform;
                obj.transform.localPosition = new Vector3(0, 0, 0);

                // The Device prefab is instantiated without being activated and adds no
                // progress for that step.
                if (i != (int)UIMenuType.Device) 
                {
                    obj.SetActiveRecursively(true);
                    LoadingProcess.LoadingStep += 2;
                }

                // MenuProcess[i] is read after this wait, so the menu component must have
                // registered itself through OnStart by then.
                yield return 2;
                if (i == (int)UIMenuType.ChooseItem)
                {

                    // ChooseItem runs Show once during loading, which resets its buttons and
                    // restarts its animation.
                    MenuProcess[i].Show();
                    LoadingProcess.LoadingStep += 2;
                    yield return 1;
                }
                

                // With LoadingStep starting at 0 and all 17 named slots empty, a regular menu adds
                // 3, ChooseItem 5 and Device 1, giving 51 here and 52 after unloading; the final
                // loop adds the rest one per frame.
                obj.SetActiveRecursively(false);
                LoadingProcess.LoadingStep++;
                yield return 1;
            }
        }

        Resources.UnloadUnusedAssets();
        LoadingProcess.LoadingStep++;
        yield return 1;

        IsLoadFinish = true;

        while (LoadingProcess.LoadingStep < 100)
        {
            LoadingProcess.LoadingStep++;
            yield return 1;
        }
        LoadingProcess.Hide();
        // The Start state is handled by Update, which switches to MainMenu.
        ChangeMenu(UIMenuType.Start);
    }

}
//-----------------------------------
public class UIProcess_Base :  MonoBehaviour
{
    /// <summary>
    /// Entries may be null; MoveButton skips them. ButtonCount is how many entries are navigated,
    /// and subclasses set both.
    /// </summary>
    protected UIButton[] Buttons;
    protected int ButtonCount;
    /// <summary>
    /// Cursor position; BackIndex is what OnUpdate returns for Back, and MoveTime, the time of the
    /// last move, sets the blink phase.
    /// </summary>
    protected int ButtonIndex;
    protected int BackIndex;
    protected float MoveTime;
    protected UIMenuType MenuType = UIMenuType.None;

    /// <summary>
    /// Texture cache shared by all menus and keyed by resource name; a load that returned null is
    /// cached as null too, because Contains tests keys.
    /// </summary>
    private static Hashtable Pictures = new Hashtable();

    /// <summary>
    /// Registers this menu and its object in the slot for eType, then hides itself so it stays
    /// invisible until ChangeMenu shows it.
    /// </summary>
    protected void OnStart(UIMenuType eType) {
        UIProcess.MenuProcess[(int)eType] = this;
        UIProcess.Menus[(int)eType] = this.gameObject;
        MenuType = eType;
        this.gameObject.SetActiveRecursively(false);
    }
    /// <summary>
    /// Deselects every button and puts the cursor on 0; button 0 then appears through OnUpdate's
    /// blink. A missing Animation component or clip throws inside the try and is ignored.
    /// </summary>
    public virtual void Show()
    {
        for (int i = 0; i < ButtonCount; i++)
        {
            if (Buttons[i] != null) Buttons[i].SetSelected(false);
        }
        ButtonIndex = 0;
        try {
            animation.Stop();
            AnimationState state = animation[animation.clip.name];
            state.normalizedTime = 0;
            animation.Play(animation.clip.name);
        }catch{
        }
    }
    /// <summary>
    /// Returns to the previous menu through UIProcess, but only if this menu's object is active.
    /// </summary>
    public virtual void Hide()
    {
        UIProcess.SetMenuActive(MenuType, false);
    }
    /// <summary>
    /// Blinks the cursor and maps exact command strings, unlike the substring checks in CheckFIFO.
    /// Up and Left move back, Down and Right move forward, Enter returns the click result for the
    /// cursor, Back returns it for BackIndex, and anything else returns -1.
    /// </summary>
    public virtual int OnUpdate(string sCmd)
    {
        if (ButtonCount == 0) return -1;
        if (Buttons[ButtonIndex].IsShowCursor)
        {
            // Tenths of a second since the last move, modulo 10, give half a second shown and half
            // hidden: 1.23 s gives 2 (shown), 1.7 s gives 7 (hidden).
            int step = (int)((Time.realtimeSinceStartup - MoveTime) * 10) % 10;
            Buttons[ButtonIndex].SetSelected(step < 5);
        }
        if (sCmd == "Enter")
        {
            return OnButtonClick(ButtonIndex);
        }
        else if (sCmd == "Up")
        {
            MoveButton(-1);
        }
        else if (sCmd == "Down")
        {
            MoveButton(1);
        }
        else if (sCmd == "Left")
        {
            MoveButton(-1);
        }
        else if (sCmd == "Right")
        {
            MoveButton(1);
        }
        else if (sCmd == "Back")
        {
            return OnButtonClick(BackIndex);
        }
        return -1;
    }
    /// <summary>
    /// Wraps around the ends and skips null entries by recursing with the same step. With 3 buttons
    /// at index 2, a step of 1 lands on 0. At least one entry must be non-null for the recursion to
    /// stop.
    /// </summary>
    protected void MoveButton(int step)
    {
        // Each move, including each skipped null entry, closes any achievement info popup and
        // plays the move sound.
        if (MAchivementUIManager.Instance() != null) MAchivementUIManager.Instance().CleanInfoJob();

        SoundProcess.SoundPlay(SoundType.Sound1, "voc_menu_move");
        if (Buttons[ButtonIndex] != null) Buttons[ButtonIndex].SetSelected(false);
        ButtonIndex += step;
        if (ButtonIndex < 0) ButtonIndex = ButtonCount - 1;
        if (ButtonIndex >= ButtonCount) ButtonIndex = 0;
        if (Buttons[ButtonIndex] == null)
        {
            MoveButton(step);
        }
        else
        {
            Buttons[ButtonIndex].SetSelected(true);
            MoveTime = Time.realtimeSinceStartup;
            // Subclasses are told of the new position only after it is selected and the blink
            // timer is reset.
            OnButtonMove(ButtonIndex);
        }

    }
    protected virtual void OnButtonMove(int Index){ }
    /// <summary>
    /// By default the button index itself is returned; a negative return means no choice in
    /// CheckFIFO.
    /// </summary>
    protected virtual int OnButtonClick(int Index)
    {
        return Index;
    }

    public virtual void SetTime(float t) {
    }
    public virtual void SetScore(PlayerData player) { }

    //==================================
    public static Texture2D GetPicture(string key)
    {
        if (Pictures.Contains(key)) return (Texture2D)Pictures[key];
       
        Pictures[key] = (Texture2D)Resources.Load("UITextures/" + key);
        return (Texture2D)Pictures[key];
    }
    /// <summary>
    /// An empty name hides the renderer instead of loading a texture; a null object is ignored.
    /// </summary>
    public static void SetTexture(GameObject obj, string sName)
    {
        if (obj == null) return;
        if (sName == string.Empty) obj.renderer.enabled = false;
        else
        {
            obj.renderer.enabled = true;
            obj.renderer.material.mainTexture = GetPicture(sName);
        }
    }
    /// <summary>
    /// For example, index "3" loads guide1_text_3, and an empty index hides the object.
    /// </summary>
    public static void SetNumberTexture(GameObject obj, string index)
    {
        string sName = string.Empty;
        if (index != string.Empty) sName = "guide1_text_" + index;
        SetTexture(obj, sName);
    }
    public static void SetNumberTexture2(GameObject obj, string index)
    {
        string sName = string.Empty;
        if (index != string.Empty) sName = "text_" + index;
        SetTexture(obj, sName);
    }
    /// <summary>
    /// The rect is in units of per, with x measured from the horizontal screen center: with per
    /// 10.8 on a 1920 px screen, x = -10 gives a center at 852 px.
    /// </summary>
    public static void DrawNumberText(string valString, Rect rect,float per, float rate)
    {
        DrawNumberText(valString, Screen.width * 0.5f + rect.x * per, rect.y * per, rect.width * per, rect.height * per, rate);
    }
    /// <summary>
    /// Draws one text_ texture per character, spaced width*rate apart and centered on left, then
    /// shifted by 10% of a full character width. For "123" with width 40 and rate 0.8, spacing is
    /// 32 and the glyphs start at left-52, left-20 and left+12.
    /// </summary>
    public static void DrawNumberText(string valString, float left, float top, float width, float height, float rate)
    {
        float w = width;
        width *= rate;

        float total = valString.Length * width;
        left = left - total / 2-w*0.1f;
        for (int i = 0; i < valString.Length; i++)
        {
            string s = valString.Substring(i, 1);
            GUI.DrawTexture(new Rect(left + width * i, top, w, height), GetPicture("text_" + s));
        }
    }
//============================================
    protected GameObject CreateObject(ItemDataType DataType,int SexType,int ID,Transform parent)
    {
        ItemData itemdata = ShopProcess.GetItem(DataType, ID);
        string path = "Prefab/";
        if (DataType == ItemDataType.Ball) path = "PrefabItem/";
        if (DataType == ItemDataType.Item) path = "PrefabItem/";
        
        GameObject obj = (GameObject)Instantiate(Resources.Load(path + itemdata.GetPrefabName(SexType)));
        obj.transform.parent = parent;
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localScale = new Vector3(1, 1, 1);
        obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
        Renderer[] renderList = obj.GetComponentsInChildren<Renderer>();
        // Only objects holding a Renderer move to the parent's layer, so the cameras that show the
        // parent also show the model.
        foreach (Renderer o in renderList) o.gameObject.layer = parent.gameObject.layer;
        if (DataType == ItemDataType.Clothing)
        {
            // Clothing gets a PlayerAnimation set to the same sex and ID, and Init runs after both
            // are assigned.
            PlayerAnimation player = obj.AddComponent<PlayerAnimation>();
            player.SexType = SexType;
            player.ID = ID;
            player.Init();
        }
        return obj;
    }
}

//==========================================
public class UIButton
{
    public int Index;
    public int Row;
    public int Column;
    public GameObject MenuObject;
    public Texture2D Texture1;
    public Texture2D Texture2;
    /// <summary>
    /// When false, OnUpdate does not blink this button.
    /// </summary>
    public bool IsShowCursor = true;

    /// <summary>
    /// Type 0 (parameterless constructor) makes SetSelected do nothing, type 1 toggles renderer
    /// visibility, and type 2 swaps textures and moves the object.
    /// </summary>
    private int UIType = 0;
    /// <summary>
    /// Position1 is the world position captured at construction, and Position2 is one unit lower on
    /// z; only type 2 uses them.
    /// </summary>
    Vector3 Position1 = new Vector3();
    Vector3 Position2 = new Vector3();
	public UIButton()
	{

	}
    public UIButton(int id,GameObject obj)
    {
        UIType = 1;
        Index = id;        
        MenuObject = obj;
        Position1=MenuObject.transform.position;
        Position2 = Position1; 
        Position2.z -= 1;
    }
    public UIButton(int id, GameObject obj, bool IsShow)
    {
        UIType = 1;
        Index = id;
        MenuObject = obj;
        IsShowCursor = IsShow;
        Position1 = MenuObject.transform.position;
        Position2 = Position1; 
        Position2.z -= 1;
    }
    /// <summary>
    /// Texture1 is the normal look and Texture2 the selected one, both loaded through the shared
    /// cache.
    /// </summary>
    public UIButton(int id, GameObject obj, string picName1, string picName2)
    {
        UIType = 2;
        Index = id;
        MenuObject = obj;
        Texture1 = UIProcess_Base.GetPicture(picName1);
        Texture2 = UIProcess_Base.GetPicture(picName2);
        Position1 = MenuObject.transform.position;
        Position2 = Position1;
        Position2.z -= 1;
    }
    /// <summary>
    /// For type 2, selecting shows Texture2 at Position2, and deselecting restores Texture1 at
    /// Position1.
    /// </summary>
    public void SetSelected(bool isSelected)
    {
        if (UIType == 1)
        {
            MenuObject.renderer.enabled = isSelected;
        }
        else if (UIType == 2)
        {
            MenuObject.renderer.material.mainTexture = isSelected ? Texture2 : Texture1;
            MenuObject.transform.position = isSelected ? Position2 : Position1;
        }

    }
}
//==========================================
public class ShopButton
{
    /// <summary>
    /// Grid position given at construction.
    /// </summary>
    public int Row;
    public int Column;
    public GameObject MenuObject;
    public Texture2D Texture1;
    public Texture2D Texture2;
    public bool IsShowCursor = true;

    /// <summary>
    /// Same type scheme as UIButton, except that type 2 swaps textures without moving the object.
    /// </summary>
    private int UIType = 0;
    public ShopButton(int row,int col, GameObject obj,bool IsShow)
    {
        UIType = 1;
        Row = row;
        Column = col;
        MenuObject = obj;
        this.IsShowCursor = IsShow;
    }
    public ShopButton(int row, int col,GameObject obj, string picName1, string picName2)
    {
        UIType = 2;
        Row = row;
        Column = col;
        MenuObject = obj;
        Texture1 = UIProcess_Base.GetPicture(picName1);
        Texture2 = UIProcess_Base.GetPicture(picName2);
    }
    public void SetSelected(bool isSelected)
    {
        if (UIType == 1)
        {
            MenuObject.renderer.enabled = isSelected;
        }
        else if (UIType == 2)
        {
            MenuObject.renderer.material.mainTexture = isSelected ? Texture2 : Texture1;
        }

    }
}

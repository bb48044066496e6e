/*
 * Drives two achievement displays: short in-game popups for newly earned achievements and a paged
 * list of all of them. Both read DebugData snapshots that CheckData or ShowAllInfo copy from the
 * first 50 entries of AchievementManager.AchievementList. Popup indices wait in mInfoWait;
 * FixedUpdate opens one whenever none is showing, and an Invoke three seconds later destroys it so
 * the next one can open. The list keeps three sets of eight ListGoClass rows for the previous,
 * current and next page. ToPageGO tweens the scroll group toward a neighbouring set, and
 * MoveFinish refills the rows and snaps the group back to the middle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MAchivementUIManager : MonoBehaviour
{
	#region CONST
	/// <summary>
	/// These are local y positions of the scroll group. cPage1Y brings the previous-page set into
	/// view and cPage3Y the next one; cPage2Y is the rest position, which shows the current set.
	/// </summary>
	private const float cPage1Y = -119.4753f;
	private const float cPage2Y = 0;
	private const float cPage3Y = 120.2697f;
	/// <summary>
	/// This is how many seconds ToPageGO locks further page turns; FixedUpdate counts mWaitTIme
	/// down to 0.
	/// </summary>
	private const float cMoveTime = 0.6f;

	/// <summary>
	/// Pages run from index 0 to cPageCount-2 (6), and the label shows cPageCount-1 (7) as the
	/// total. Seven pages of eight rows cover the 50 entries, with the last page holding two.
	/// </summary>
	private const int cPageCount = 8;
	private const int cMaxList = 50;
	#endregion

	#region 必須的接口
	private static MAchivementUIManager Self;
	public static MAchivementUIManager Instance()
	{
		return Self;
	}
	// Use this for initialization
	void Start ()
	{
		Self = this;
		mInfoWait = new Queue ();
	}
	
	void FixedUpdate ()
	{
		// While popups are queued and one is still open, this returns, so the page-lock countdown
		// and the reply polling below also wait until the popup is gone.
		if (mShowInfo ) {
			if (mInfoUI != null) {
				return;		
			}
			OpenInfoInGame ((int)mInfoWait.Dequeue ());
			if (mInfoWait.Count == 0) {
				mShowInfo = false;		
			}
		}

		mWaitTIme -= Time.deltaTime;
		if (mWaitTIme < 0) {
			mWaitTIme	= 0;
		}
		// This polls every tick until SetRewardPoint sees a non-negative point value.
		if (IsWaitRewardPointResult == true) {
			SetRewardPoint();		
		}
		if (IsWaitSwitchGameResult == true) {
			// An empty message means no reply yet. A reply of "0" clears the message and exits the
			// game; any other reply just ends the wait.
			if (string.IsNullOrEmpty(GameFifo.sSwitchGameResultMessage)) {
				return;
			}
			if (string.Compare (GameFifo.sSwitchGameResultMessage, "0")==0) {
				GameFifo.sSwitchGameResultMessage = string.Empty;
				GlobalSetting.ExitGame ();
			}
			else{
				IsWaitSwitchGameResult = false;
			}
			
		}

	}
	#endregion


	private void CheckData ()
	{
		AchievementManager.CheckAchievement ();
		// Rebuilds the snapshot and the finished count from scratch. It assumes AchievementList
		// holds at least cMaxList (50) entries, with slot i mirroring entry i.
		mFinishCount = 0;
		mDebugData = new DebugData[cMaxList];

		for (int i = 0; i < cMaxList; i++) {
			mDebugData [i] = new DebugData ();
			mDebugData [i].mText1 = (AchievementManager.AchievementList [i] as AchievementData).Name;
			mDebugData [i].mText2 = (AchievementManager.AchievementList [i] as AchievementData).Description;
			mDebugData [i].mCupType = (AchievementManager.AchievementList [i] as AchievementData).Kind;
			mDebugData [i].mFinish = (AchievementManager.AchievementList [i] as AchievementData).IsGet;
			if( mDebugData [i].mFinish == true ){
				mFinishCount ++;
			}
		}
	}


	public void AddInfoJob (int iIndex)
	{
		mInfoWait.Enqueue (iIndex);
	}
	

		
	
	/// <summary>
	/// 清除目前資訊信息
	/// </summary>
	
	public void CleanInfoJob ()
	{
		// Removes the visible popup and drops every queued one, with the popup's pending cleanup.
		CancelInvoke ("CleanOneInfoJob");
		mShowInfo = false;
		if (mInfoUI != null) {
			GameObject.Destroy (mInfoUI);		
		}
		mInfoWait.Clear ();
	}
	
	/// <summary>
	/// This runs from the Invoke in OpenInfoInGame, and also from GetSingleAchievement when nothing
	/// new was earned, which removes any popup still showing. Once the popup is gone, the next
	/// FixedUpdate opens the next queued index.
	/// </summary>
	public void CleanOneInfoJob ()
	{
		if (mInfoUI != null) {
			GameObject.Destroy (mInfoUI);				
		}		
		if (mInfoWait.Count == 0) {
			mShowInfo = false;
		}
	}
	


	/// <summary>
	/// 顯示全部物件
	/// </summary>
	
	public void ShowAllInfo ()
	{
		if( MDefine_Center.Instance().mUseAchivement == false )
		{
			return ;
		}
		Debug.Log("TOBI ShowAllInfo");
		if (mInfoWait.Count == 0) {
			return;
		}

		mDebugData = null;
		mDebugData = new DebugData[cMaxList];
		
		for (int i = 0; i < cMaxList; i++) {
			mDebugData [i] = new DebugData ();
			mDebugData [i].mText1 = (AchievementManager.AchievementList [i] as AchievementData).Name;
			mDebugData [i].mText2 = (AchievementManager.AchievementList [i] as AchievementData).Description;
			mDebugData [i].mCupType = (AchievementManager.AchievementList [i] as AchievementData).Kind;
			mDebugData [i].mFinish = (AchievementManager.AchievementList [i] as AchievementData).IsGet;
			if( mDebugData [i].mFinish == true ){
				mFinishCount ++;
			}
		}

		mShowInfo = true;
		
	}


	private void OpenInfoInGame (int iIndex)
	{
		if (mInfoUI != null) {
			return;
		}
		mInfoUI = (GameObject)(GameObject.Instantiate (Resources.Load ("AchievementUI/Achivement")));
		mInfoUI.transform.localScale = new Vector3(0,0,1);
		// mDisableGo stays null until OpenListUI has run; in that case the popup row gets no
		// disable overlay.
		ListGoClass oBar = new ListGoClass (mInfoUI.transform.FindChild ("Page_B/Achive_Bar1").gameObject,mDisableGo);

		oBar.mCup4.layer = LayerMask.NameToLayer("Achievement2");
		
		// The popup always passes finished = true, so it shows the earned cup for the
		// achievement's Kind.
		ShowList (oBar, mDebugData [iIndex].mText1, mDebugData [iIndex].mText2, mDebugData [iIndex].mCupType, true);
		iTween.ScaleTo(mInfoUI, iTween.Hash("x",1.0f,"y",1.0f,"easeType","easeOutElastic","loopType","none","time",1.5f));
		
		Invoke ("CleanOneInfoJob", 3);
	}

	/// <summary>
	/// 打開UI 成就清單
	/// </summary>
	public void OpenListUI ()
	{
		//檢查資料
		if (MDefine_Center.Instance().mUseAchivement == false)
		{
			return;
		}
		if( mInfoUI != null ){
			
			CleanInfoJob();
		}
		// This runs even when the list is already open, so the snapshot and finished count are
		// refreshed although the rows are not redrawn.
		CheckData ();
		
		if (mUI != null) {
			return;
		}
		
		mNowPageIndex = 0;

		mUI = (GameObject)(GameObject.Instantiate (Resources.Load ("AchievementUI/Achivement_System")));

		// This is the template for the disabled-row overlay; each ListGoClass clones it into its
		// own row.
		mDisableGo =mUI.transform.FindChild ("Page_A/PageGroup/Achive_Bar_Off").gameObject;

		Camera oCam = mUI.transform.FindChild ("Achive_Camera").GetComponent<Camera>();
		oCam.aspect = 16.0f/9;
		Camera oCam2 = mUI.transform.FindChild ("Achive_Camera2").GetComponent<Camera>();
		oCam2.aspect = 16.0f/4.5f;

		mScrollList = mUI.transform.FindChild ("Page_A/PageGroup").gameObject;

		mTitleTEXT = mUI.transform.FindChild ("TextGO/TitleText").GetComponent<TextMesh>();
		mTitleTEXT.text = "目前达成的成就  "+mFinishCount.ToString()+ " / "+cMaxList.ToString();
		
		mUI.transform.FindChild ("TextGO/TitleText").GetComponent<M3DTEXT>().SetTextColor (mTitleColor);
		
		mUI.transform.FindChild ("TextGO/BtnText1").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		
		mUI.transform.FindChild ("TextGO/BtnText2").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		
		mUI.transform.FindChild ("TextGO/BtnText3").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		
		mPageTEXT = mUI.transform.FindChild ("TextGO/BtnText4").GetComponent<TextMesh>();
		
		mUI.transform.FindChild ("TextGO/BtnText4").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		
		mUI.transform.FindChild ("TextGO/BtnText5").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		mUI.transform.FindChild ("TextGO/BtnText6").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);

		mRewardPointTEXT = mUI.transform.FindChild ("TextGO/BtnText7").GetComponent<TextMesh>();
		mUI.transform.FindChild ("TextGO/BtnText7").GetComponent<M3DTEXT>().SetTextColor (mBtnColor);
		
		// The three sets hold eight rows each: set 1 shows the previous page, set 2 the current
		// page and set 3 the next page, matching the scroll positions cPage1Y, cPage2Y and
		// cPage3Y.
		mPage1ListGo = new ListGoClass[] {
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar1").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar2").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar3").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar4").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar5").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar6").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar7").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup1/Achive_Bar8").gameObject, mDisableGo)
			};
		
		
		
		mPage2ListGo = new ListGoClass[] {
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar1").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar2").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar3").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar4").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar5").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar6").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar7").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup2/Achive_Bar8").gameObject, mDisableGo)
			};
		
		
		
		
		mPage3ListGo = new ListGoClass[] {
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar1").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar2").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar3").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar4").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar5").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar6").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar7").gameObject, mDisableGo),
				new ListGoClass (mUI.transform.FindChild ("Page_A/PageGroup/PageGroup3/Achive_Bar8").gameObject, mDisableGo)
			};

		mScrollList.transform.localPosition = new Vector3 (-654.4727f, cPage2Y, 0);
		
		ShowPage ();
		
		mPageTEXT.text = (mNowPageIndex + 1).ToString () + " / "+(cPageCount - 1).ToString();
		mRewardPointTEXT.text = "0";
		
		// The reply arrives through GameFifo.iGetRewardPoint, and FixedUpdate picks it up through
		// SetRewardPoint.
		GameFifo.SendMsg ("GetRewardPoint");
		IsWaitRewardPointResult = true;
		
	}

	public void SetRewardPoint ()
	{
		// While no list is open, this returns without clearing the wait flag, so polling
		// continues.
		if (mUI == null) {
			return;		
		}
		// A negative value means no reply yet. Once a value is shown it is reset to -1, so a later
		// request waits for a fresh reply.
		if (GameFifo.iGetRewardPoint < 0) {
			mRewardPointTEXT.text = "0";
		}else{
			mRewardPointTEXT.text = "" + GameFifo.iGetRewardPoint;
			GameFifo.iGetRewardPoint = -1;
			IsWaitRewardPointResult = false;
		}

	}


	/// <summary>
	/// 關閉UI 成就清單
	/// </summary>
	public void CloseListUI ()
	{
		if (mUI != null) {
			// Unity reports a destroyed object as null, so the next OpenListUI builds a new list.
			GameObject.Destroy (mUI.gameObject);		
		}
	}


	public void ToPageGO (int iDirection)
	{
		// Input is ignored while the previous turn's cMoveTime lock is still counting down.
		if ( mWaitTIme != 0 ) {
			return;		
		}

		// Clearing the static event first leaves MoveFinish as its only subscriber.
		if (iTween.sFinishEven != null) {
			iTween.sFinishEven = null;
		}
		// Direction 1 turns back a page and -1 turns forward. The lock and the handler are set
		// before the bounds (index 0 and cPageCount-2, which is 6) are checked, so a press at
		// either end still blocks input for cMoveTime.
		mWaitTIme = cMoveTime;
		iTween.sFinishEven += new iTween.StaticEven (MoveFinish);

		if (iDirection == 1) {
			//上一頁
			if (mNowPageIndex == 0) {
				return;
			}


			// The index changes now, but the rows are refilled only by MoveFinish after the tween,
			// so set 1 already holds the page being slid into view.
			iTween.MoveTo (mScrollList, iTween.Hash ("Position", new Vector3 (-654.4727f, cPage1Y, 0), "easeType", "easeOutElastic", "loopType", "none", "time", 0.5f));
			mNowPageIndex--;
			
		} else if (iDirection == -1) {
			//下一頁
			if (mNowPageIndex == (cPageCount - 2)) {
				return;
			}
			iTween.MoveTo (mScrollList, iTween.Hash ("Position", new Vector3 (-654.4727f, cPage3Y, 0), "easeType", "easeOutElastic", "loopType", "none", "time", 0.5f));
			mNowPageIndex++;
			
		}
		
		mPageTEXT.text = (mNowPageIndex + 1).ToString () + " / "+(cPageCount - 1).ToString();
	

	}


	void MoveFinish ()
	{
		// This refills all three sets for the new index, then snaps the scroll group back to
		// cPage2Y. Set 2 now holds the new page and sits where the tweened set ended.
		ShowPage ();
		iTween.sFinishEven = null;
		if (mScrollList != null) {
			Debug.Log("移動結束跳回");
			mScrollList.transform.localPosition = new Vector3 (-654.4727f, cPage2Y, 0);		
		}
	}


	/// <summary>
	/// 關閉一張容器
	/// </summary>
	/// <param name='iList'>
	/// I list.
	/// </param>
	private void CloseOneList (ListGoClass iList)
	{
		iList.mGO.SetActiveRecursively (false);
	}


	/// <summary>
	/// 顯示一張容器
	/// </summary>
	/// <param name='iText1'>
	/// I text1.
	/// </param>
	/// <param name='iText2'>
	/// I text2.
	/// </param>
	/// <param name='iCupType'>
	/// 0 銅盃 1銀盃 2 金盃
	/// </param>
	/// 
	/// <param name='iFinish'>
	/// 是否完成
	/// </param>
	private void ShowList (ListGoClass iList, string iText1, string iText2, int iCupType, bool iFinish)
	{
		if (iList.mText1 == null) {
			return;		
		}
		
		iList.mGO.SetActiveRecursively (true);
		iList.mText1.text = iText1;
		iList.mText1.characterSize = 1.4f;
		
		iList.mText2.text = iText2;
		iList.mText2.characterSize = 1.1f;
		
		// These are the default cup states. For a finished row the branches below hide cups so
		// that Kind 1 leaves Cup1 (Achive_Cup_C), Kind 2 leaves Cup2 (Achive_Cup_B) and Kind 3
		// leaves the copper clone Cup4 visible.
		iList.mCup1.SetActiveRecursively (true);
		iList.mCup2.SetActiveRecursively (true);
		iList.mCup3.SetActiveRecursively (false);
		iList.mCup4.SetActiveRecursively (true);

		// 決定盃的種類
		
		if (iFinish == false) {
			iCupType = 3;		
		}
		
		
		
		if (iCupType == 1 && iFinish == true) {
			iList.mCup2.SetActiveRecursively (false);
			iList.mCup4.SetActiveRecursively (false);
		} else if (iCupType == 2 && iFinish == true) {
			iList.mCup1.SetActiveRecursively (false);
			iList.mCup4.SetActiveRecursively (false);
		} else if (iCupType == 3 && iFinish == true) {
			iList.mCup1.SetActiveRecursively (false);
			iList.mCup2.SetActiveRecursively (false);			
		}
		
		
		if (iFinish == false) {
			
			iList.mCup4.SetActiveRecursively (false);
			iList.mCup1.SetActiveRecursively (false);
			iList.mCup2.SetActiveRecursively (false);
			// An unfinished row shows only Cup3 (Achive_Cup_A), plus the disable overlay and grey
			// text.
			iList.mCup3.SetActiveRecursively (true);
			iList.mDisableGo.SetActiveRecursively (true);
			// mBG is the same object as mGO, so this toggles the row root itself.
			iList.mBG.active = false;
			iList.mBG.transform.FindChild ("Text1a").GetComponent<M3DTEXT>().SetTextColor (0x5D5D5D);
			iList.mBG.transform.FindChild ("Text1b").GetComponent<M3DTEXT>().SetTextColor (0x434343);
		} else {
			iList.mBG.transform.FindChild ("Text1a").GetComponent<M3DTEXT>().SetTextColor (mText1Color);
			iList.mBG.transform.FindChild ("Text1b").GetComponent<M3DTEXT>().SetTextColor (mText2Color);
			iList.mBG.active = true;
			if (iList.mDisableGo != null) {
				iList.mDisableGo.SetActiveRecursively (false);		
			}
			
		}
		
	}
	
	/// <summary>
	/// 遊戲內 跳出成就UI
	/// </summary>
	public static void GetSingleAchievement ()
	{
		// Each AchievementData returned by CheckAchievement is queued. ID-1 indexes mDebugData,
		// which mirrors AchievementList order, so IDs are read as 1-based list positions; for
		// example, ID 3 shows slot 2.
		ArrayList oList = AchievementManager.CheckAchievement ();
		foreach (AchievementData oData in oList) {
			Debug.Log ("Get Achievement! Name:" + oData.Name + "  Description:" + oData.Description);
			Instance().AddInfoJob(oData.ID-1);
		}
		if (oList.Count != 0) {
			Instance().ShowAllInfo ();
		} else {
			Instance().CleanOneInfoJob();
		}
	}

	/// <summary>
	/// 將成就清單頁面內容更新為跟mNowPageIndex相符
	/// </summary>
	private void ShowPage ()
	{
		Debug.Log ("TOBI mNowPageIndex=" + mNowPageIndex);
		
		int iFirst, iLast;
		int iSlot = 0;
		
		// The index is clamped to the 0..6 page range before it is used for row offsets.
		if (mNowPageIndex > 6) {
			mNowPageIndex = 6;
		} else if (mNowPageIndex < 0) {
			mNowPageIndex = 0;
		}
		if (mNowPageIndex != 0) {
			Debug.Log("TOBI 處理第1頁面容器");
			// The previous page is at most page 5 (rows up to 47), so all eight slots of set 1 are
			// filled and need no closing first. For example, index 2 puts rows 8 to 15 in set 1.
			iFirst = (mNowPageIndex-1) * 8;
			iLast = iFirst + 7;
			iSlot = 0;
			for (int i = iFirst; i <= iLast; i++) {
				ShowList (mPage1ListGo [iSlot], mDebugData [i].mText1, mDebugData [i].mText2, mDebugData [i].mCupType, mDebugData [i].mFinish);
				iSlot ++;
			}
		
		}
		
		//實際內容
		iFirst = mNowPageIndex * 8;
		iLast = iFirst + 7;
		if (iLast > (cMaxList-1)) {
			iLast = (cMaxList-1);
		}
		iSlot = 0;
		
		// All eight slots are closed first, so slots left unused on the last page stay hidden.
		for (int i = 0; i < 8; i++) {
			CloseOneList (mPage2ListGo [i]);
		}
		//為了補上 最後第50個項目
		if( mNowPageIndex == (cPageCount-2) ){
			// On the last page (6), rows 48 and 49 fill slots 0 and 1, and slots 2 to 7 stay
			// closed.
			iFirst = 48;
			iLast = 49;
		}
		
		for (int i = iFirst; i <= iLast; i++) {
			Debug.Log("TOBI 處理第2頁面容器");
			ShowList (mPage2ListGo [iSlot], mDebugData [i].mText1, mDebugData [i].mText2, mDebugData [i].mCupType, mDebugData [i].mFinish);
			iSlot ++;
		}
		// mNowPageIndex is at most 6 here, so the next-page set is always refilled.
		if (mNowPageIndex != (cMaxList-1)) {	
			
			//下一筆內容
			iFirst = (mNowPageIndex + 1) * 8;
			iLast = iFirst + 7;
			// On page 6, iFirst is 56 and iLast clamps to 49, so no row is filled and set 3 stays hidden.
			if (iLast > (cMaxList-1)) {
				iLast = (cMaxList-1);
			}
			iSlot = 0;
			for (int i = 0; i < 8; i++) {
				CloseOneList (mPage3ListGo [i]);			
			}
			for (int i = iFirst; i <= iLast; i++) {
				Debug.Log("TOBI 處理第3頁面容器");
				ShowList (mPage3ListGo [iSlot], mDebugData [i].mText1, mDebugData [i].mText2, mDebugData [i].mCupType, mDebugData [i].mFinish);
				iSlot ++;
			}
		
		}
	}


	void OnGUI ()
	{
	}



	#region 管理UI用

	private uint mBtnColor=0x583926;
	private uint mTitleColor =0x772345;

	private uint mText1Color = 0x264B71; // 固定文字1
	private uint mText2Color = 0x2A2F34; // 固定文字2
	public GameObject mInfoUI;
	public GameObject mUI;
	private GameObject mScrollList;
	private int mNowPageIndex;
	
	private ListGoClass[] mPage1ListGo;
	private ListGoClass[] mPage2ListGo;
	private ListGoClass[] mPage3ListGo;
	
	private DebugData[]	mDebugData;
	
	private TextMesh mPageTEXT;
	private TextMesh mTitleTEXT;
	private TextMesh mRewardPointTEXT;
	private bool mShowInfo;
	/// <summary>
	/// These are the queued mDebugData indices waiting for a popup, stored as boxed ints and cast
	/// back when FixedUpdate dequeues them.
	/// </summary>
	public Queue mInfoWait;

	private GameObject mDisableGo ;

	private int mFinishCount;

	private	float	mWaitTIme;

	public bool	IsWaitRewardPointResult;
	public bool	IsWaitSwitchGameResult;
	public bool	IsWaitXButtonRelease;
	#endregion
}

/// <summary>
/// Wraps one achievement row. It looks up the row's two text meshes and three cup children by name
/// and adds a scaled copy of the Cup_Copper prefab as Cup4. When given a template, it also adds a
/// hidden copy of the disable overlay at z 1.
/// </summary>
public class ListGoClass
{
	public ListGoClass (GameObject iGo, GameObject iDisableGo)
	{
		mGO = iGo;
		mText1 = iGo.transform.FindChild ("Text1a").GetComponent<TextMesh>();
		mText2 = iGo.transform.FindChild ("Text1b").GetComponent<TextMesh>();
		mCup1 = iGo.transform.FindChild ("Achive_Cup_C").gameObject;
		mCup2 = iGo.transform.FindChild ("Achive_Cup_B").gameObject;
		mCup3 = iGo.transform.FindChild ("Achive_Cup_A").gameObject;
		mCup4	= (GameObject)(GameObject.Instantiate (Resources.Load ("AchievementUI/Cup_Copper")));
		mCup4.transform.parent = iGo.transform;
		mCup4.transform.localScale = new Vector3 (1000, 1000, 1);
		mCup4.transform.localPosition = new Vector3 (23.61391f, 0, 14.16531f);
		mBG = iGo;
		
		
		
		iGo.transform.FindChild ("Text1a").GetComponent<M3DTEXT>().SetTextColor (mText1Color);
		iGo.transform.FindChild ("Text1b").GetComponent<M3DTEXT>().SetTextColor (mText2Color);
		
		
		if (iDisableGo != null) {
			mDisableGo =  (GameObject)(GameObject.Instantiate (iDisableGo));
			mDisableGo.transform.parent = iGo.transform;
			mDisableGo.transform.localPosition = new Vector3 (0, 0, 1);
			mDisableGo.transform.localScale = new Vector3 (1, 1, 1);
			mDisableGo.SetActiveRecursively (false);
			
		}
		
	}
	
	#region 管理物件用
	public GameObject mGO;
	public TextMesh mText1;
	public TextMesh mText2;
	public GameObject mCup1;
	public GameObject mCup2;
	public GameObject mCup3;
	public GameObject mCup4;

	public GameObject mBG;
	public GameObject mDisableGo ;
	
	
	private uint mText1Color = 0x264B71; // 固定文字1
	private uint mText2Color = 0x2A2F34; // 固定文字2

	#endregion
}

/// <summary>
/// Per-row snapshot of one achievement: its name, its description, its Kind used as the cup type,
/// and whether it has been earned.
/// </summary>
public class DebugData
{
	public string mText1 = string.Empty;
	public string mText2 = string.Empty;
	public int mCupType;
	public bool mFinish;
}

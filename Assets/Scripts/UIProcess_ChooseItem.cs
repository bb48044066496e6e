/*
 * Runs a character's equipment-choosing and shop screen: a grid of ShopButtons moved through by
 * row and column, a row of category tabs, and four item slots shown one page at a time, with a
 * preview of what is equipped. Show rebuilds the bottom buttons and tab count from shop mode, game
 * mode and the chosen player. OnUpdate passes each command to MoveMenu or ButtonClick. Page
 * redraws go through the ShowItemsThred coroutine, whose IsShowItemsThreding flag blocks input,
 * price drawing and the explanation panel until the page is built. SetSelectItem equips through
 * ShopProcess and replaces the preview object, and buying and recharging run as coroutines that
 * wait on ServerProcess or MessageProcess.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIProcess_ChooseItem : UIProcess_Base 
{
	/// <summary>
	/// Button grid by index: 0-2 are row 0 (bottom buttons), 3-6 are row 2 (item slot cursors),
	/// 7-10 are row 1 (category tabs). Slot 2 is set to null in shop mode, so any loop over Menus
	/// must skip nulls.
	/// </summary>
	private ShopButton[] Menus=new ShopButton[11];
	private int MenuRow=0;
	private int MenuColumn=0;
	/// <summary>
	/// Largest row and column among the buttons, found in Awake (2 and 3 for this layout); MoveMenu
	/// wraps to them.
	/// </summary>
	private int MaxRow=0;
	private int MaxColumn=0;
	/// <summary>
	/// Button to clear the highlight from on the next update; -1 means none.
	/// </summary>
	private int OldButtonIndex=-1;
	
	/// <summary>
	/// Full item list of the current tab; PageItems holds up to PageSize of them for the current
	/// page, with null in empty slots.
	/// </summary>
	private ArrayList Items=new ArrayList();
	private ItemData[] PageItems=new ItemData[4];
	/// <summary>
	/// Maps tab index to item type, in the same order as PageBKNames and the blocks of
	/// ItemPostions.
	/// </summary>
	private ItemDataType[] DataTypes=new ItemDataType[4];
	
	private GameObject PlayerAnim;
	private PlayerData Player;
	private string[] PageBKNames=new string[4];
	/// <summary>
	/// Indexed by the type ShowItems works out per slot: 0 when usable, 5 when in use, otherwise
	/// the integer value of the item's GetWay.
	/// </summary>
	private string[] GetWayNames=new string[7];
	/// <summary>
	/// Four blocks of PageSize mount points, one block per tab, indexed tab*PageSize+slot; for
	/// example Goal tab 2, slot 3 gives 11.
	/// </summary>
	private Transform[] ItemPostions=new Transform[16];
	
	/// <summary>
	/// Current preview object for each item type, indexed by the cast of ItemDataType.
	/// </summary>
	private GameObject[] SelectItemObjects=new GameObject[4];
	private GameObject EquipmentGroup2;
	
	private GameObject PageLeftObject;
	private GameObject PageRightObject;
	private GameObject PageBK;
	private GameObject[] GetWayObjects=new GameObject[4];
	private GameObject[] LockObjects=new GameObject[4];
	private GameObject[] NameObjects=new GameObject[4];
	private GameObject ExplainObject;
	
	
	/// <summary>
	/// Starts at -1 so the first ShowItems always sees a tab change and loads Items.
	/// </summary>
	private int PageIndex=-1;
	private bool CanPageNext;
	private bool CanPageBack;
	private int TabIndex=-1;
	/// <summary>
	/// Number of tabs reachable from the tab row; Show sets it to 4 or 2.
	/// </summary>
	private int TabSize=4;
	private int PageSize=4;	
	private bool IsShopMode=false;	
	
    // Item Money Show
    public Rect[] ItemMoneyRects=new Rect[4];
    /// <summary>
    /// Price text per slot; an empty string means no price is drawn for that slot.
    /// </summary>
    public string[] ItemMoneyStrs=new string[4];
    public float ItemMoneyRete=0.3f;
	
	void Awake() 
	{
		// Container of the four item slots, children named "01" to "04".
		Transform BoxTrans=transform.Find("bg_shop11/right left/bg_shopbox");

		Menus[ 0]=new ShopButton(0,0,transform.Find("button/basketball_shop_To start the game").gameObject,"basketball_shop_To start the game","basketball_shop_To start the game_click");
		Menus[ 1]=new ShopButton(0,1,transform.Find("button/btn_add_cash").gameObject,"btn_add_cash","btn_add_cash_click");
		Menus[ 2]=new ShopButton(0,2,transform.Find("button/btn_back").gameObject,"btn_back","btn_back_click");

		// Item slot cursors are made with the constructor that takes a bool instead of texture
		// names.
		Menus[ 3]=new ShopButton(2,0,BoxTrans.transform.Find("01/Cursor").gameObject,false);
		Menus[ 4]=new ShopButton(2,1,BoxTrans.transform.Find("02/Cursor").gameObject,false);
		Menus[ 5]=new ShopButton(2,2,BoxTrans.transform.Find("03/Cursor").gameObject,false);
		Menus[ 6]=new ShopButton(2,3,BoxTrans.transform.Find("04/Cursor").gameObject,false);

		Menus[ 7]=new ShopButton(1,0,transform.Find("bg_shop11/basketball_shop_1p_Clothing personality").gameObject,"basketball_shop_1p_Clothing personality","basketball_shop_1p_Clothing personality_click");
		Menus[ 8]=new ShopButton(1,1,transform.Find("bg_shop11/basketball_shop_1p_Effects of basketball").gameObject,"basketball_shop_1p_Magic ball","basketball_shop_1p_Magic ball_click");
		Menus[ 9]=new ShopButton(1,2,transform.Find("bg_shop11/basketball_shop_1p_Interference").gameObject,"basketball_shop_1p_Effects of basketball","basketball_shop_1p_Effects of basketball_click");
		Menus[10]=new ShopButton(1,3,transform.Find("bg_shop11/basketball_shop_1p_Item").gameObject,"basketball_shop_1p_Interference","basketball_shop_1p_Interference_click");

		// Counts from 1 to build the child names "01".."04", so this naming only holds for a
		// PageSize of 9 or less.
		for (int i=1;i<=PageSize;i++)
		{
			NameObjects[i-1]=BoxTrans.transform.Find("0"+i+"/name").gameObject;
			LockObjects[i-1]=BoxTrans.transform.Find("0"+i+"/Lock").gameObject;
			GetWayObjects[i-1]=BoxTrans.transform.Find("0"+i+"/btn_GetWay").gameObject;

			ItemPostions[0*PageSize+i-1]=BoxTrans.transform.Find("0"+i+"/Player");
			ItemPostions[1*PageSize+i-1]=BoxTrans.transform.Find("0"+i+"/Ball");
			ItemPostions[2*PageSize+i-1]=BoxTrans.transform.Find("0"+i+"/Goal");
			ItemPostions[3*PageSize+i-1]=BoxTrans.transform.Find("0"+i+"/Item");
		}
		
		// Derives the grid bounds from the buttons, skipping null slots.
		for (int i=0;i<Menus.Length;i++) 
		{
			if (Menus[i]==null)continue;
			if (MaxRow<Menus[i].Row)MaxRow=Menus[i].Row;
			if (MaxColumn<Menus[i].Column)MaxColumn=Menus[i].Column;
		}

		PageBKNames[0]="basketball_shop_1p_03";
		PageBKNames[1]="basketball_shop_1p_06";
		PageBKNames[2]="basketball_shop_1p_05";
		PageBKNames[3]="basketball_shop_1p_07";

		GetWayNames[ 0]="btn_equip_click";
		GetWayNames[ 1]="btn_buy";
		GetWayNames[ 2]="btn_gift_10";
		GetWayNames[ 3]="btn_gift_20";
		GetWayNames[ 4]="btn_gift_30";
		GetWayNames[ 5]="btn_buyHave equipment";
		GetWayNames[ 6]="btn_gift_new";
			
		DataTypes[0]=ItemDataType.Clothing;
		DataTypes[1]=ItemDataType.Ball;
		DataTypes[2]=ItemDataType.Goal;
		DataTypes[3]=ItemDataType.Item;

		ItemMoneyRects[0]=new Rect(-160,647,50,50);
		ItemMoneyRects[1]=new Rect( 115,647,50,50);		
		ItemMoneyRects[2]=new Rect( 386,647,50,50);
		ItemMoneyRects[3]=new Rect( 623,647,50,50);	
		ItemMoneyRete=0.3f;	
		
		// The Back command clicks this index, the back button.
		BackIndex=2;
		EquipmentGroup2=transform.Find("basketball_Equipment Preview_01_1/EquipmentGroup2").gameObject;
		PageLeftObject=transform.Find("bg_shop11/right left/btn_left").gameObject;
		PageRightObject=transform.Find("bg_shop11/right left/btn_right").gameObject;
		PageBK=transform.Find("bg_shop11/right left/shop_tab").gameObject;
		ExplainObject=transform.Find("bg_shop11/explain").gameObject;		
				
		OnStart(UIMenuType.ChooseItem);
    }
	
	public override void Show()
	{
		base.Show();

		ItemSound.IsEnabled=false;

		IsShopMode=false;
		// A player ID of 0 marks entry as a plain shop: it switches to player 1's data, puts back
		// at column 0, leaves slot 2 null and hides the start button.
		if (UIProcess.ChoosePlayerID==0)
		{
			IsShopMode=true;
	        UIProcess.ChoosePlayerID=1;

	        Menus[0]=new ShopButton(0,0,transform.Find("button/btn_back").gameObject,"btn_back","btn_back_click");
	        Menus[1]=new ShopButton(0,1,transform.Find("button/btn_add_cash").gameObject,"btn_add_cash","btn_add_cash_click");
	        Menus[2]=null;
			
			transform.Find("button/basketball_shop_To start the game").renderer.enabled=false;
		}
		else if (MainProcess.GameMode==2 || MainProcess.GameMode==4)
		{
	        if (UIProcess.ChoosePlayerID==1) 
	        {
				// In game modes 2 and 4, player 1's start button shows the OK textures, since
				// player 2 still has to choose.
				Menus[0]=new ShopButton(0,0,transform.Find("button/basketball_shop_To start the game").gameObject,"btn_ok","btn_ok_click");
			}
	        else
	        {
				Menus[0]=new ShopButton(0,0,transform.Find("button/basketball_shop_To start the game").gameObject,"basketball_shop_To start the game","basketball_shop_To start the game_click");
			}
			Menus[1]=new ShopButton(0,1,transform.Find("button/btn_add_cash").gameObject,"btn_add_cash","btn_add_cash_click");
	        Menus[2]=new ShopButton(0,2,transform.Find("button/btn_back").gameObject,"btn_back","btn_back_click");
			transform.Find("button/basketball_shop_To start the game").renderer.enabled=true;
		}
		else
		{
			Menus[0]=new ShopButton(0,0,transform.Find("button/basketball_shop_To start the game").gameObject,"basketball_shop_To start the game","basketball_shop_To start the game_click");
			Menus[1]=new ShopButton(0,1,transform.Find("button/btn_add_cash").gameObject,"btn_add_cash","btn_add_cash_click");			
	        Menus[2]=new ShopButton(0,2,transform.Find("button/btn_back").gameObject,"btn_back","btn_back_click");
			transform.Find("button/basketball_shop_To start the game").renderer.enabled=true;
		}
		
		// This hint is shown only in game mode 4 while player 2 is choosing.
		transform.Find("bg_shop11/control_only_1p").renderer.enabled=MainProcess.GameMode==4 && UIProcess.ChoosePlayerID==2;
		
		// Textures follow the player number, for example "basketball_shop_2p" and "handedness_2p"
		// for player 2.
		transform.Find("shop/basketball_shop_1p").renderer.material.mainTexture=UIProcess_Base.GetPicture("basketball_shop_"+UIProcess.ChoosePlayerID+"p");
		string HandednessName="handedness_"+UIProcess.ChoosePlayerID+"p";
		for (int i=3;i<7;i++) 
		{
			Menus[i].MenuObject.renderer.material.mainTexture=UIProcess_Base.GetPicture(HandednessName);
		}
	    
		Player=MainProcess.Players[UIProcess.ChoosePlayerID];
	    
		Transform PlayerTrans=transform.Find("basketball_Equipment Preview_01_1/Player");

		// A hidden clothing object for ID 0 is rebuilt for the current player's SexType on each
		// show.
		if (PlayerAnim!=null) Destroy(PlayerAnim);
		PlayerAnim=CreateObject(ItemDataType.Clothing,Player.SexType,0,PlayerTrans);
		PlayerAnim.SetActiveRecursively(false);
		
		// Every item object is hidden; clothing objects are also destroyed so ShowItems recreates
		// them with CreateObject for the current SexType, while the other types are reused.
		foreach (ItemData item in ShopProcess.Items.Values)
		{
			if (item.ItemObject!=null)
			{
				item.ItemObject.SetActiveRecursively(false);
				if (item.DataType==ItemDataType.Clothing)
				{
					Destroy(item.ItemObject);
					item.ItemObject=null;
				}
			}				
		}
		
		// The cursor starts on button 0 (row 0, column 0) with no earlier highlight to clear.
		OldButtonIndex=-1;
    	ButtonIndex=0; 
		MenuRow=0;
		MenuColumn=0;
		
		// Re-equipping the current choices rebuilds the preview models.
		SetSelectItem(ItemDataType.Clothing,Player.ClothingType);		
		SetSelectItem(ItemDataType.Ball,Player.BallType);
		// IsShowItemsThreding is already true from its initializer, so input is ignored until tab
		// 0, page 0 has been built.
		StartCoroutine(ShowItemsThred(0,0));
		
		// Goal and Item tabs exist only in game mode 4 or shop mode; elsewhere only the first two
		// tabs can be reached.
		if (MainProcess.GameMode==4 || IsShopMode) 
		{
			EquipmentGroup2.SetActiveRecursively(true);
			Menus[9].MenuObject.SetActiveRecursively(true);
			Menus[10].MenuObject.SetActiveRecursively(true);			
	        TabSize=4;
	        // Player 2 takes player 1's goal; item 4 needs goal 1, so it falls back to item 0
	        // otherwise.
	        if (UIProcess.ChoosePlayerID==2) 
	        {
			    Player.GoalType=MainProcess.Players[1].GoalType; 
				if (Player.GoalType!=1 && Player.ItemType==4) Player.ItemType=0;
			}
			SetSelectItem(ItemDataType.Goal,Player.GoalType);			
			SetSelectItem(ItemDataType.Item,Player.ItemType);			
		}
		else
		{
			EquipmentGroup2.SetActiveRecursively(false);	
			Menus[9].MenuObject.SetActiveRecursively(false);
			Menus[10].MenuObject.SetActiveRecursively(false);				
	        TabSize=2;
		}
    	// Highlights are cleared; OnUpdate's blinking then marks the current button.
    	for (int i=0;i<Menus.Length;i++) 
    	{
    		if (Menus[i]!=null) Menus[i].SetSelected(false);
    	}
	}	

    /// <summary>
    /// Draws the money total and the prices of the current page's unowned shop items, but not while
    /// loading or while this menu's animation plays.
    /// </summary>
    private void OnGUI() 
    {
    	if(!UIProcess.IsLoadFinish) return;
		if (animation.isPlaying)return;	
        GUI.depth=9;   

		// Scale relative to a 1000-pixel screen height; at 720 pixels high it is 0.72.
		float scaling=Screen.height/1000.0f;       
        UIProcess_Base.DrawNumberText(ShopProcess.Money.ToString(), new Rect(660, 188,100, 100), scaling, ItemMoneyRete);     		
			
		// Prices are skipped while a page redraw is pending, since ItemMoneyStrs may still hold
		// the old page.
		if (IsShowItemsThreding) return;	
        for (int i=0;i<ItemMoneyStrs.Length;i++)
        {
        	if (ItemMoneyStrs[i]!=string.Empty)
        	{
		        UIProcess_Base.DrawNumberText(ItemMoneyStrs[i], ItemMoneyRects[i], scaling, ItemMoneyRete);        		
        	}
        }
    }   
	
	/// <summary>
	/// Handles one input command per call and always returns -1; all commands are ignored while a
	/// page redraw is pending.
	/// </summary>
	public override int OnUpdate(string sCmd)
	{
		if (IsShowItemsThreding) return -1;		
    	if (OldButtonIndex>=0) Menus[OldButtonIndex].SetSelected(false);
		if (Menus[ButtonIndex].IsShowCursor)
		{
			// Tenths of a second since the last move, modulo 10, give 0-9; the cursor is on for
			// 0-4 and off for 5-9. For example 1.23 s gives 2 (on) and 1.7 s gives 7 (off).
			int CursorState=(int)((Time.realtimeSinceStartup-MoveTime)*10.0f%10.0f);
			Menus[ButtonIndex].SetSelected(CursorState<5);
		}
		
		if (sCmd == "Enter") 
		{
			ButtonClick(ButtonIndex);
		}
		else if (sCmd == "Up")
		{
			MoveMenu(-1,0);
		}	
		else if (sCmd == "Down")	
		{
			MoveMenu(1,0);
		}				
		else if (sCmd == "Left")	
		{
			MoveMenu(0,-1);
		}								
		else if (sCmd == "Right")	
		{
			MoveMenu(0,1);
		}
		else if (sCmd == "Back")
		{									
			ButtonClick(BackIndex);
		}
		return -1;
	}	
	
	
	private void ButtonClick(int Index)
	{
		// In shop mode, index 0 (back) and index 2 (the Back command, whose slot is null here)
		// both return to the main menu before Menus is indexed.
		if (IsShopMode)
        {
        	if (Index == 0 || Index == 2)
	        {
		        SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
				UIProcess.ChangeMenu(UIMenuType.MainMenu);
				return;
			}
		}
		if (Index == 0) 
		{
	        // When player 2 confirms, player 1 takes player 2's goal and the rule tying item 4 to
	        // goal 1 is applied to player 1 as well.
	        if (UIProcess.ChoosePlayerID==2)
	        {
	        	MainProcess.Players[1].GoalType=MainProcess.Players[2].GoalType; 
				if (MainProcess.Players[1].GoalType!=1 && MainProcess.Players[1].ItemType==4) MainProcess.Players[1].ItemType=0;
			}
			Player.SaveSetting();
	        SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
	        UIProcess.GoNextMenu();
		}
		else if (Index == 1) 
		{
			SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
			StartCoroutine(RechargeThred());
		}	
		else if (Index == 2) 
		{
	        SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
	        UIProcess.GoBackMenu();
		}
		else if (Menus[Index].Row == 2) 
		{
		    ItemData Item = PageItems[Menus[Index].Column];
	        if (Item.CanUsed && Item.IsUsed)
	        {
		        SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
			}
			else if (Item.CanUsed && !Item.IsUsed)
			{
	        	// Item 4 and goal 1 go together: equipping item 4 forces goal 1, and equipping any
	        	// other goal puts the item back to 0.
	        	if (Item.DataType==ItemDataType.Item && Item.ID==4 && Player.GoalType!=1)
	        	{
	        		SetSelectItem(ItemDataType.Goal,1);
	        	}
	        	if (Item.DataType==ItemDataType.Goal && Item.ID!=1 && Player.ItemType==4)
	        	{
	        		SetSelectItem(ItemDataType.Item,0);
	        	}
	        	SetSelectItem(Item.DataType,Item.ID);
	        	// The page is redrawn so the in-use and usable markers follow the new choice.
	        	ShowItems(TabIndex,PageIndex);
			}
	        else if (!Item.CanUsed && Item.GetWay==ItemGetWay.Shop)
	        {
	        	SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");
		    	StartCoroutine(BuyItemThred(Item.Key));
			}
			else
			{
	        	SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_error");
			}			
		}
	}
	
	/// <summary>
	/// Moves the cursor by one row or column, with wrapping, tab switching and paging, and the
	/// choice made depends on the row the cursor is on.
	/// </summary>
	public void MoveMenu(int row,int column)
    {
	    // Resets the blink timer used by OnUpdate.
	    MoveTime=Time.realtimeSinceStartup;
	    SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_move");    
        
        int index=0;
        
	    // Left and right on the tab row wrap within TabSize; with TabSize 2, right from column 1
	    // gives 2, which wraps to 0. The tab is loaded right away.
	    if (MenuRow==1 && row==0) 
	    {
	    	index=MenuColumn+column;
	    	if (index>=TabSize) index=0;
	    	else if (index<0) index=TabSize-1;
	    	
	        // Player 2 skips the Goal tab by taking one more step the same way: right from 1 lands
	        // on 3 and left from 3 lands on 1.
	        if (UIProcess.ChoosePlayerID==2 && index==2) index+=column;
	    	MenuColumn=index;
		    StartCoroutine(ShowItemsThred(MenuColumn,0));	    	
		}
	    else if (MenuRow==2 && row==0)    
	    {
	    	index=MenuColumn+column;
	    	if (column>0) 
	    	{
		    	if (index>=PageSize) 
		    	{
		    		if (CanPageNext) 
		    		{		    					    			
		    			StartCoroutine(ShowItemsThred(TabIndex,PageIndex+1));
		    			MenuColumn=0;
					}
					else
					{
		        		SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_error");
					}
				} 
				else if (PageItems[index]!=null)
				{
					MenuColumn=index;
				}
				else
				{
	        		SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_error");
				}
			}
	    	else if (index<0)
	    	{
		    	if (CanPageBack) 
		    	{
		    		StartCoroutine(ShowItemsThred(TabIndex,PageIndex-1));
		    		MenuColumn=PageSize-1;
				}
				else
				{
	        		SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_error");
				}
			}
			else if (PageItems[index]!=null)
			{
				MenuColumn=index;
			}
			else
			{
	        	SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_error");
			}
		} 
		else if (row==0) 	    	
	    {
	    	// Bottom-row moves are checked against the real buttons below.
	    	MenuColumn+=column;	    	
		}
		else
		{
	    	// A vertical move resets the column, except that arriving on the tab row puts the
	    	// cursor on the current tab.
	    	MenuRow+=row;
	    	MenuColumn=0;
	    	if (MenuRow==1) MenuColumn=TabIndex;
		}

    	// If no button is at the target, right wraps to column 0, left to the highest column that
    	// has a button, down past the last row to row 0, and up past row 0 to MaxRow. The item row
    	// returns, since it was handled above.
    	index=GetButtonIndex(MenuRow,MenuColumn);
    	if (index<0) 
    	{
	    	if (column>0)
	    	{
				if (MenuRow==2) return;
				MenuColumn=0;
			} 
	    	else if (column<0)	    	
	    	{
				if (MenuRow==2) return;    	
				MenuColumn=MaxColumn;
				while (MenuColumn>=0) 
				{
					if (GetButtonIndex(MenuRow,MenuColumn)>=0) break;
					MenuColumn--;
				}
			}
	    	else if (row>0)	    	
	    	{
				MenuRow=0;
			}
	    	else if (row<0)	    	
	    	{
				MenuRow=MaxRow;
			}	
		}
    	index=GetButtonIndex(MenuRow,MenuColumn);
    	// If the position still has no button, the highlight and ButtonIndex stay unchanged.
    	if (index<0) return;
    	
    	if (OldButtonIndex>=0 && Menus[OldButtonIndex]!=null) Menus[OldButtonIndex].SetSelected(false);
        OldButtonIndex=ButtonIndex;
        ButtonIndex=index;        
        // Staying on the same button leaves nothing to clear on the next update.
        if (OldButtonIndex==ButtonIndex) OldButtonIndex=-1;
        
    	if (Menus[ButtonIndex]!=null) Menus[ButtonIndex].SetSelected(true);
    	
	    ShowItemExplain();
   	}
    
	/// <summary>
	/// Linear search for the first non-null button at this row and column; returns -1 when none is
	/// there.
	/// </summary>
	private int GetButtonIndex(int row,int col)
	{
		for (int i=0;i<Menus.Length;i++)
		{
			if (Menus[i]==null) continue;
			if (Menus[i].Row == row && Menus[i].Column == col) return i;
		}
		return -1;
	}

	private void ShowItems(int tabid,int pageid) 
	{
		ItemDataType DataType=DataTypes[tabid];
		// On a tab change, the old list's objects are hidden, the new list is fetched and the tab
		// background is swapped.
		if (TabIndex!=tabid) 
		{	
			foreach(ItemData item in Items)
			{
				if (item.ItemObject!=null) item.ItemObject.SetActiveRecursively(false);
			}
			Items=ShopProcess.GetItemList(DataType);
			PageBK.renderer.material.mainTexture=UIProcess_Base.GetPicture(PageBKNames[tabid]);
		}
		TabIndex=tabid;
		PageIndex=pageid;
		// With 9 items, page 1 has a next page (9 > 8) and page 2 does not (9 > 12 is false).
		CanPageNext=Items.Count>(PageIndex+1)*PageSize;
		CanPageBack=PageIndex>0;
		PageLeftObject.renderer.enabled=CanPageBack;
		PageRightObject.renderer.enabled=CanPageNext;
		
		foreach(ItemData item in Items)
		{
			if (item.ItemObject!=null) item.ItemObject.SetActiveRecursively(false);
		}
		
		// Each slot is cleared first, so slots past the end of the list stay empty; 9 items on
		// page 2 fill only slot 0.
		for (int i=0;i<PageSize;i++)
		{
	    	PageItems[i]=null;
	    	ItemMoneyStrs[i]=string.Empty;
			NameObjects[i].renderer.enabled=false;
			LockObjects[i].renderer.enabled=false;
			GetWayObjects[i].renderer.enabled=false;
			if (PageIndex*PageSize+i>=Items.Count) continue;			
			ItemData item=(ItemData)Items[PageIndex*PageSize+i];		
			// Usable items show button 0, and in-use items show 5, which overrides 0.
			int type=(int)item.GetWay;			
			if (item.CanUsed) type=0;
			if (item.IsUsed) type=5;
					
			// Only unowned items that the shop sells show a price.
			if (item.GetWay==ItemGetWay.Shop && !item.CanUsed)
			{
	    		ItemMoneyStrs[i]=item.Money.ToString();
	    	}
			PageItems[i]=item;						
			LockObjects[i].renderer.enabled=!item.CanUsed;
			Texture2D NameTexture=UIProcess_Base.GetPicture("ItemName/"+item.GetPrefabName(0));
			if (NameTexture==null) 
			{
				NameObjects[i].renderer.enabled=false;
			}
			else
			{
				NameObjects[i].renderer.enabled=true;
				NameObjects[i].renderer.material.mainTexture=NameTexture;
			}	

			// For player 2, item 4 is shown locked unless goal 1 is chosen, matching the rule in
			// ButtonClick.
			if (item.DataType==ItemDataType.Item && item.ID==4 && UIProcess.ChoosePlayerID==2 && Player.GoalType!=1)
			{
				LockObjects[i].renderer.enabled =true;					
			}				
				
			GetWayObjects[i].renderer.material.mainTexture=UIProcess_Base.GetPicture(GetWayNames[type]);
			GetWayObjects[i].renderer.enabled=true;

			Transform MountTrans=ItemPostions[TabIndex*PageSize+i];
	    	if (MountTrans!=null) 
	    	{
	    		// Item objects are created once and kept on ItemData.ItemObject, then only shown
	    		// and hidden after that.
	    		if(item.ItemObject==null) item.ItemObject=CreateObject(DataType,Player.SexType,item.ID,MountTrans);
	    		item.ItemObject.SetActiveRecursively(true);
		    }    						        	
        }
        
	    ShowItemExplain();
		
	}
	
	/// <summary>
	/// Shows the explanation texture for the item under the cursor, only on the item row and only
	/// after the page is built; otherwise the panel is hidden.
	/// </summary>
	private void ShowItemExplain()
	{
		if (IsShowItemsThreding)return;
		Texture2D ExplainTexture=null;
		if (Menus[ButtonIndex].Row == 2) 
		{
		    ItemData Item=PageItems[Menus[ButtonIndex].Column];
		    ExplainObject.renderer.enabled=true;
			ExplainTexture=UIProcess_Base.GetPicture("ItemExplain/"+Item.GetPrefabName(0));
		}
		if (ExplainTexture==null) 
		{
			ExplainObject.renderer.enabled=false;
		}
		else
		{
			ExplainObject.renderer.enabled=true;
			ExplainObject.renderer.material.mainTexture=ExplainTexture;
		}
	}
	
	private void SetSelectItem(ItemDataType DataType,int index)
	{
		// ShopProcess decides whether the choice is allowed; on false the preview is left
		// unchanged.
		if (!ShopProcess.ChooseItem(Player.ID,DataType,index)) return;					
 			
    	if (SelectItemObjects[(int)DataType]!=null)Destroy(SelectItemObjects[(int)DataType]);
    	
    	string TransName=string.Empty;
    	if (DataType==ItemDataType.Clothing)
    	{
    		TransName="basketball_Equipment Preview_01_1/Player";
		}
		else if (DataType==ItemDataType.Ball)
    	{
    		TransName="basketball_Equipment Preview_01_1/EquipmentGroup1/Ball";
		}
		else if (DataType==ItemDataType.Goal)
    	{
    		TransName="basketball_Equipment Preview_01_1/EquipmentGroup2/Goal";
		}
		else if (DataType==ItemDataType.Item && index==0)
    	{
    		TransName="basketball_Equipment Preview_01_1/EquipmentGroup2/Item0";
		}
		else if (DataType==ItemDataType.Item)
    	{
    		TransName="basketball_Equipment Preview_01_1/EquipmentGroup2/Item";
		}
		
		string ParticleName="PrefabParticle/ChangeShow";			
		if (DataType==ItemDataType.Clothing)
		{
			ParticleName="PrefabParticle/ChangeShow2";			
		}	
			
    	// A change effect is placed under the mount's "ShowParticle" child; clothing uses a
    	// different effect from the other types.
    	GameObject srcParticle=(GameObject)Instantiate(Resources.Load(ParticleName));
        Transform MountTrans=transform.Find(TransName);
    	Transform ParTrans=MountTrans.Find("ShowParticle");
    	srcParticle.transform.parent=ParTrans;
	    srcParticle.transform.localPosition=new Vector3(0,0,0);
	    
    	SelectItemObjects[(int)DataType]=CreateObject(DataType,Player.SexType,index,MountTrans);    	   	
	}
	
	private IEnumerator BuyItemThred(string ItemKey)
	{
		Debug.Log("BuyItemThred Start ..."+ItemKey);
		// Reset before the request so an earlier result is not read as this purchase's.
		ServerProcess.ServerResult=enumServerResult.None;
        yield return StartCoroutine(ServerProcess.BuyItemThred(ItemKey));
        if (ServerProcess.ServerResult==enumServerResult.Succeed) 
        {
	        GameObject objParticle = (GameObject)Instantiate(Resources.Load("PrefabParticle/Unlock"));
	        // The unlock effect goes on the lock of the slot under the cursor, which is the bought
	        // item's slot if the cursor has not moved since the click.
	        objParticle.transform.parent=LockObjects[MenuColumn].transform;
	        objParticle.transform.localPosition=new Vector3(0,0,2);			
        	// The page is redrawn so the item shows as owned and its price disappears.
        	ShowItems(TabIndex,PageIndex);
			ItemData item=ShopProcess.GetItem(ItemKey);
			// One achievement counter per item type is raised by 1 for each successful purchase.
			if (item.DataType==ItemDataType.Ball)
			{
				AchievementManager.AddVarCount("get any ball",1);
			}
			else if (item.DataType==ItemDataType.Clothing)
			{
				AchievementManager.AddVarCount("get any cloth",1);
			}
			else if (item.DataType==ItemDataType.Goal)
			{
				AchievementManager.AddVarCount("get any stands",1);
			}
			else if (item.DataType==ItemDataType.Item)
			{
				AchievementManager.AddVarCount("get any item",1);
			}			
		}
		Debug.Log("BuyItemThred End ..."+ItemKey);
	}

	/// <summary>
	/// Shows a confirm dialog and checks every frame until it has an answer; recharge is requested
	/// only on OK, and the dialog is always hidden afterwards.
	/// </summary>
	private IEnumerator RechargeThred()
	{
		MessageProcess.ShowMessage(MessageStyle.OKCancel,MessageType.ConformRecharge);	
		while(MessageProcess.MsgResule==MessageResule.None)
		{ 
        	yield return 1;		
		}
        if (MessageProcess.MsgResule==MessageResule.OK) 
        {
        	ServerProcess.Recharge();
        }
		MessageProcess.Hide();		
	}
	
	/// <summary>
	/// Starts as true so nothing can act on an empty page before the first redraw finishes.
	/// </summary>
	private bool IsShowItemsThreding=true;
	/// <summary>
	/// Waits one frame before building the page. ShowItemExplain is called again after the flag
	/// clears because the call inside ShowItems returns early while the flag is set.
	/// </summary>
	private IEnumerator ShowItemsThred(int tabid,int pageid)
	{
		IsShowItemsThreding=true;
		yield return 1;
		ShowItems(tabid,pageid);
		IsShowItemsThreding=false;
	    ShowItemExplain();
	}
}

/*
 * Drives the shop screen as a grid of buttons addressed by row and column. Start records the
 * largest row and column, Show clears highlights and selects index 0, and OnUpdate blinks the
 * current button and routes commands. MoveMenu turns arrow steps into a wrapped grid position,
 * which GetButtonIndex maps back to a slot in Menus.
 */
using UnityEngine;


public class UIProcess_Shop : UIProcess_Base
{
	int	MenuRow;
	int	MenuColumn;
	int MaxRow;
	int MaxColumn;
	ShopButton[]	Menus = new ShopButton[8];
	int OldButtonIndex = -1;

	void Start()
	{
		OnStart( UIMenuType.Shop );
		
		Menus[ 0 ] = new ShopButton( 0, 0, transform.Find( "button/btn_back" ).gameObject, "setting_cancel", "setting_cancel_click" );
		
		for( int i = 0; i < Menus.Length; i++ )
		{
			if( Menus[ i ] != null )
			{		
				if( MaxRow < Menus[ i ].Row )		MaxRow = Menus[ i ].Row;
				if( MaxColumn < Menus[ i ].Column )	MaxColumn = Menus[ i ].Column;
			}
		}
		
		BackIndex = 0;
	}
	
	public override void Show()
	{
		base.Show();
		
		for( int i = 0; i < Menus.Length; i++ )
		{
			if( Menus[ i ] != null )
				Menus[ i ].SetSelected( false );
		}
		
		OldButtonIndex = -1;
		ButtonIndex = 0;
		MenuRow = 0;
		MenuColumn = 0;
	}
	
	public override int OnUpdate( string sCmd )
	{
		// Clears the highlight on the button that was selected before the last move.
		if( OldButtonIndex >= 0 )
			Menus[ OldButtonIndex ].SetSelected( false );
		
		// Tenths of a second since the last move, modulo 10, give 0 to 9. For example, 1.27 s
		// gives 2, so the button is lit for the first half of each second.
		int step = (int)( ( Time.realtimeSinceStartup - MoveTime ) * 10.0f % 10.0f );
		Menus[ ButtonIndex ].SetSelected( step < 5 );
	
		if( sCmd == "Enter" )	ButtonClick( ButtonIndex );
		else
		if( sCmd == "Up" ) 		MoveMenu( -1,  0 );
		else
		if( sCmd == "Down" ) 	MoveMenu(  1,  0 );
		else
		if( sCmd == "Left" ) 	MoveMenu(  0, -1 );
		else
		if( sCmd == "Right" ) 	MoveMenu(  0,  1 );
		else
		if( sCmd == "Back" ) 	ButtonClick( BackIndex );

		return -1;
	}
	
	void ButtonClick( int Index )
	{
		if( Index == 0 )
		{
			SoundProcess.SoundPlay( SoundType.Sound1, "voc_menu_select" );
			UIProcess.ChangeMenu( UIMenuType.MainMenu );
		}
	}
	
	public void MoveMenu( int row, int column )
	{
		MoveTime = Time.realtimeSinceStartup;
		
		SoundProcess.SoundPlay( SoundType.Sound1, "voc_menu_move" );
		
		if( row == 0 )
		{
			MenuColumn += column;
		}
		else
		{
			MenuRow += row;
			MenuColumn = 0;
		}
		
		int index = GetButtonIndex( MenuRow, MenuColumn );
		
		// Wraps at the grid edge: right goes to column 0, left to the rightmost existing column in
		// the row, down to row 0 and up to MaxRow.
		if( index < 0 )
		{
			if( column > 0 )
			{
				MenuColumn = 0;
			}
			else if( column < 0 )
			{
				MenuColumn = MaxColumn;
				
				while( MenuColumn >= 0 )
				{
					if( GetButtonIndex( MenuRow, MenuColumn ) >= 0 )	break;
					
					MenuColumn--;
				}
			}
			else if( row > 0 )
			{
				MenuRow = 0;
			}
			else if( row < 0 )
			{
				MenuRow = MaxRow;
			}
		}
		
		index = GetButtonIndex( MenuRow, MenuColumn );
		// If no button exists even after wrapping, ButtonIndex stays as it was.
		if( index < 0 )		return;
		
		OldButtonIndex = ButtonIndex;
		ButtonIndex = index;
		
		if( OldButtonIndex == ButtonIndex )		OldButtonIndex = -1;
	}
	
	int GetButtonIndex( int row, int col )
	{
		for( int i = 0; i < Menus.Length; i++ )
		{
			if( Menus[ i ] == null )		continue;
			
			if( Menus[ i ].Row==row && Menus[ i ].Column==col )		return i;
		}
		
		return -1;
	}
}

/*
 * Pause menu that plays its opening animation and then freezes time. Show sets timeScale to 0.001
 * and plays the clip at speed 1000. OnUpdate notices when the clip ends and sets timeScale to 0.
 * The 0.001 value marks the "animating, not yet frozen" state.
 */
using UnityEngine;

/// <summary>
/// 遊戲中暫停畫面
/// </summary>
public class UIProcess_Pause : UIProcess_Base
{
	void Awake ()
	{
		Buttons = new UIButton[4];
		Buttons[0] = new UIButton(0, transform.Find("btn/btn_continue").gameObject		, "btn_continue"			, "btn_continue_click");
		Buttons[1] = new UIButton(0, transform.Find("btn/btn_pause_renew").gameObject		, "btn_pause_renew"			, "btn_pause_renew_click");
		Buttons[2] = new UIButton(0, transform.Find("btn/btn_primary menu").gameObject		, "btn_primary menu"			, "btn_primary menu_click");
		Buttons[3] = new UIButton(0, transform.Find("btn/btn_Leave the game").gameObject	, "btn_Leave the game"			, "btn_Leave the game_click");
		ButtonCount = Buttons.Length;
        BackIndex = 0;

        // With no animation or no clips, Awake returns before OnStart, so that menu is never
        // registered.
        if (animation == null) return;
        if (animation.GetClipCount() == 0) return;
        AnimationState MenuState = animation[animation.clip.name];
        if (MenuState)
        {
            MenuState.wrapMode = WrapMode.Once;
            MenuState.layer = 1;
            MenuState.weight = 1;
            // 1000 × 0.001 timeScale gives an effective speed of 1, so the clip runs in about real
            // time while the game is nearly stopped.
            MenuState.speed = 1000;
        }

        OnStart(UIMenuType.Pause);
	}
	
	//顯示 - 暫停遊戲
	public override void Show ()
	{
		base.Show();

        // 跑畫面動畫
        
        AnimationState MenuState = animation[animation.clip.name];
        MenuState.speed = 1000;

        Time.timeScale = 0.001f;
	
		animation.Play();

	}
	
	//暫停
	public override int OnUpdate (string sCmd)
	{
        // The exact float compare works because the same literal is assigned in Show. After the
        // freeze, timeScale 0 no longer matches, so this branch runs once.
        if (Time.timeScale == 0.001f && ! animation.isPlaying)
		{
			animation.Stop();
            Time.timeScale = 0;
		}
		
		return(base.OnUpdate(sCmd));
	}
	
}

/*
 * Typewriter speech bubble drawn above the Player object in screen space. DoShowText resets the
 * text and counters, and OnGUI then reveals one more character each delay interval while a looping
 * voice sound plays, stopping the sound when the text is complete. Other scripts read the static
 * IsTextEnd and set IsShowConform and the best-time flags to add overlays. The static ShowText
 * goes through Me, which Start assigns, so Start must have run and Player must be set before text
 * is shown.
 */
using UnityEngine;

public class GUITextProcess : MonoBehaviour {
	public  GUISkin m_CN_Skin; 
	
	public Camera Cam;
	
	/// <summary>
	/// Number of characters of MsgText currently visible.
	/// </summary>
	int ShownLength ;
	
	float LastTime ;
	
	public static bool IsTextEnd = false;
	public static bool IsShowConform = false;
	
	
	public static bool IsShowBestTime = false;
	public static bool IsShowBestTime2 = false;
	
	static bool IsShow = false;
	
	Texture2D picBox,picPerfect,picClickContinue,picClickContinueL,picTheBestTime;
	public string MsgText = "大家好，我是Rita，欢迎来到新手训练区，要想成为三分线射投王，必须通过这些种种关卡的考验喔!";
	
	
	/// <summary>
	/// These rects are in units of 1% of screen height, offset from the projected point above the
	/// player's head.
	/// </summary>
	Rect BoxRect = new Rect(-5.0f,-30.0f,65.0f,35.0f);
	Rect TextRect = new Rect(11.0f,8.5f,48.0f,28.0f);
	Rect ContinueRect = new Rect(33.0f,18.0f,24.0f,6.0f);
	Rect PerfectRect = new Rect(4.0f,6.0f,56,18);
	Rect TheBestTimeRect = new Rect(-15.0f,-45.0f,80.0f,40.0f);
	Rect TheBestTimeRect2 = new Rect(85,-1,60,30);
	
	/// <summary>
	/// Seconds per revealed character; FastDelayTime replaces it once the player has confirmed.
	/// </summary>
	float DelayTime = 0.1f;
	float FastDelayTime = 0.015f;

	public static GameObject Player = null;
	static GUITextProcess Me;
	void Start () {
		Me = this;
		picBox = UIProcess_Base.GetPicture("MessageBox");
		picClickContinue = UIProcess_Base.GetPicture("ClickContinue");
		picClickContinueL= UIProcess_Base.GetPicture("ClickContinueL");
		picPerfect = UIProcess_Base.GetPicture("PERFECT");
		picTheBestTime = UIProcess_Base.GetPicture("TheBestTime");
		
		Cam = GameObject.Find("GameCamera").camera;
	}
	
	void OnGUI () {
		// While paused nothing is drawn, and the typing voice is stopped so it does not keep
		// looping.
		if (MainProcess.IsGamePause ) {
			if (SoundProcess.IsSoundPlaying (SoundType.LoopSound)) {
				SoundProcess.SoundStop(SoundType.LoopSound);
			}
			return;
		}
		if (DeviceProcess.IsEnabled) {
			return;
		}
		if (IsShow == false) {
			return;
		}
		
		float delay = DelayTime;
		
		if (MainProcess.IsPlayerConform) {
			delay = FastDelayTime;
		}
		
		IsTextEnd = ShownLength >= MsgText.Length;
		// OnGUI can run several times in one frame with the same Time.time; setting LastTime to
		// that time means at most one character is added per delay interval. At 0.1 s each, 30
		// characters take about 3 s.
		if (IsTextEnd == false && (Time.time >= LastTime + delay)) {
			if (SoundProcess.IsSoundPlaying (SoundType.LoopSound) == false) {
				SoundProcess.SoundPlay (SoundType.LoopSound, "voc_guide_content");
			}
			LastTime = Time.time;
			ShownLength++;
			IsTextEnd = ShownLength >= MsgText.Length;
			if(IsTextEnd){
				SoundProcess.SoundStop (SoundType.LoopSound);
			}
		}
		
		// Example at 720 px height: unit 7.2 and fontScale 1, so BoxRect places the box 36 px left
		// of and 216 px above the head point.
		float unit  = Screen.height / 100f;
		float fontScale = Screen.height / 720f;
		Vector3 v = Player.transform.position;
		v += new Vector3(0,1.6f,0);
		v = Cam.WorldToScreenPoint (v);
		
		
		
		float Left = v.x+unit*BoxRect.x;
		// WorldToScreenPoint gives y from the bottom; GUI y is from the top, so it is flipped
		// here.
		float Top = Screen.height - v.y +unit*BoxRect.y;
		
		
		Rect rect = new Rect (Left,Top,unit*BoxRect.width,unit*BoxRect.height);
		
		GUI.DrawTexture (rect,picBox);
		
		if (IsShowConform ) {
			Rect rectContinue = new Rect (Left+unit*ContinueRect.x,Top+unit*ContinueRect.y,unit*ContinueRect.width,unit*ContinueRect.height);
			
			int blinkStep= (int)(Time.realtimeSinceStartup*10%10);
			if(blinkStep<5){
				GUI.DrawTexture(rectContinue,picClickContinue);
			}else{
				GUI.DrawTexture(rectContinue,picClickContinueL);
			}
		}
		
		// DoShowText prefixes short text with a newline, so both forms are checked; a Perfect
		// message shows only the image and skips the best-time overlays and the label.
		if (MsgText == "Perfect!" || MsgText == "\nPerfect!") {
			Rect rectPerfect = new Rect (Left+unit*PerfectRect.x,Top+unit*PerfectRect.y,unit*PerfectRect.width,unit*PerfectRect.height);
			GUI.DrawTexture (rectPerfect,picPerfect);
			return;
		}
		
		if (IsShowBestTime) {
			Rect TheBestTimeRect = new Rect (Left+unit*this.TheBestTimeRect.x,Top+unit*this.TheBestTimeRect.y,unit*this.TheBestTimeRect.width,unit*this.TheBestTimeRect.height);
			GUI.DrawTexture (TheBestTimeRect,picTheBestTime);
		}
		
		if (IsShowBestTime2) {
			Rect TheBestTimeRect2 = new Rect (Left+unit*this.TheBestTimeRect2.x,Top+unit*this.TheBestTimeRect2.y,unit*this.TheBestTimeRect2.width,unit*this.TheBestTimeRect2.height);
			GUI.DrawTexture (TheBestTimeRect2,picTheBestTime);
		}
		
		GUI.skin  =  m_CN_Skin; 
		// The skin's font is scaled with screen height relative to 720; the label rect is divided
		// by the same factor so that, once the scale is applied, it lands at the intended screen
		// position.
		GUIUtility.ScaleAroundPivot(new Vector2(fontScale, fontScale), Vector2.zero);
		
		rect = new Rect (Left+unit*TextRect.x,Top+unit*TextRect.y,unit*TextRect.width,unit*TextRect.height);
		rect.x/=fontScale;
		rect.y/=fontScale;
		rect.width/=fontScale;
		rect.height/=fontScale;

			// Clamped so Substring never reads past the end of MsgText.
			if (ShownLength>=MsgText.Length ) {
				ShownLength = MsgText.Length;
			}
			GUI.Label (rect, MsgText.Substring (0, ShownLength));
	}
	
	public static void ShowText(string sText){
		Me.DoShowText (sText);
	}
	
	public static void Hide(){
		IsShow =false;
		// OnGUI no longer runs for hidden text, so the typing voice is stopped here.
		SoundProcess.SoundStop (SoundType.LoopSound);
	}
	
	public void DoShowText(string sText){
		// Clears the confirm flag so typing starts at normal speed.
		MainProcess.IsPlayerConform = false;
		
		MsgText = sText;
		// Text already containing a newline is kept as is; text of 30 characters or fewer gets a
		// leading newline, moving it down one line in the box.
		if (MsgText.IndexOf ("\n") >= 0) {
			
		} else if (MsgText.Length <= 30) {
			MsgText = "\n" + MsgText;
		}
		ShownLength = 0;
		IsTextEnd = false;		 
		IsShow = true;
		IsShowConform = false;
		// Starting the timer now makes the first character appear one delay after the call.
		LastTime = Time.time;
	}
}

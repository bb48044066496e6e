/*
 * Static texture registry and immediate-mode drawing helpers for menu and HUD screens. Init fills
 * a key-to-resource-path table, and GetPicture turns a key into a texture, loading it from
 * Resources the first time and caching it after that. The drawing methods take keys rather than
 * textures and call GetPicture every frame, so Init must run before any key in the table can
 * resolve; until then they get null. DrawButton shares the static ButtonIndex across all buttons,
 * so one hovered or blinking button is highlighted at a time.
 */
using UnityEngine;
using System.Collections;

public class GUIFunction : MonoBehaviour {
	
	public static GUIStyle ButtonStyle = new GUIStyle();
	
	/// <summary>
	/// Cache of loaded textures by key; it fills lazily from GetPicture.
	/// </summary>
	static Hashtable Pictures = new Hashtable();
	static Hashtable PictureNames = new Hashtable();
	/// <summary>
	/// Index of the button that last took the highlight; DrawButton reads and writes it.
	/// </summary>
	static int ButtonIndex = 0;
	
	public static void Init(){
			
	    PictureNames["BtnContinue"] 	= "Texture/Button/BtnContinue";
	    PictureNames["BtnContinueL"] = "Texture/Button/BtnContinueL";
	    PictureNames["BtnMenu"] 		= "Texture/Button/BtnMenu";
	    PictureNames["BtnMenuL"] 	= "Texture/Button/BtnMenuL";
	    PictureNames["BtnPlayAgain"] = "Texture/Button/BtnPlayAgain";
	    PictureNames["BtnPlayAgainL"] 		= "Texture/Button/BtnPlayAgainL";
	    PictureNames["BtnQuit"] = "Texture/Button/BtnQuit";
	    PictureNames["BtnQuitL"] 		= "Texture/Button/BtnQuitL";
	    PictureNames["Start"] = "Texture/UI/start";
	    PictureNames["End"] = "Texture/UI/the_end";
	    PictureNames["Bar"] 		= "Texture/UI/Bar";
	    PictureNames["BarBG"] 		= "Texture/UI/BarBG";
	    PictureNames["ScoreBG1"] 		= "Texture/UI/ScoreBG1";
	    PictureNames["ScoreBG2"] 		= "Texture/UI/ScoreBG2";
	    PictureNames["ScoreBG3"] 		= "Texture/UI/ScoreBG3";
	    PictureNames["OverStep"] 		= "Texture/UI/OverStep";
	    PictureNames["OK"] = "Texture/UI/OK";
	    PictureNames["OKL"] 		= "Texture/UI/OKL";
	    PictureNames["MoneyBallTexture"] 		= "Texture/UI/MoneyBallTexture";
	    PictureNames["PauseGround"] 		= "Texture/UI/PauseGround";
		// Digit keys "R0".."R9" are the ones DrawNumberText looks up, one per character.
		for(int i=0;i<=9;i++){
	    	PictureNames["R"+i] = "Texture/Number/text-R"+i;
		}
		PictureNames["RA"]  = "Texture/Number/text-RA";
	 }
	
	/// <summary>
	/// Draws the string centred on left, with each character advancing by 80% of its drawn width so
	/// neighbours overlap. Example: width 50, "12", left 100 gives a step of 40, total 80, left
	/// shifted by 40+5 to 55; glyphs sit at 55 and 95, spanning 55..145 around 100.
	/// </summary>
	public static void DrawNumberText(string valString,float left,float top,float width,float height){
	    float wLast = width;
		width *= 0.8f;
		float totalWidth = valString.Length*width;
		left -= totalWidth/2+wLast*0.1f;
	

       for (int i = 0; i < valString.Length;i++ ){
            // Each character becomes the key "R" plus that character, so a character without an
            // entry in the table draws with a null texture.
            string picName = valString.Substring(i, 1);
            GUI.DrawTexture(new Rect(left + width * i, top, wLast, height), GetPicture("R"+picName));
        }
	}
	
	public static void DrawTexture(float left, float top, float width, float height, string sName){
		GUI.DrawTexture(new Rect(left,top,width,height),GetPicture(sName));
	}
	
	/// <summary>
	/// Keys not in PictureNames return null without being cached; for known keys whatever
	/// Resources.Load returns is stored and reused on later calls.
	/// </summary>
	public static Texture2D GetPicture(string key){
		if (Pictures.Contains(key)){
			return (Texture2D)Pictures[key];
		}
		if (!PictureNames.Contains(key)){
			return null;
		}
		string st = (string)PictureNames[key];
		Pictures[key] = (Texture2D)Resources.Load(st);
	
		return (Texture2D)Pictures[key];
	}
	
	public static bool DrawButton(int index,float left, float top, float width, float height, string btnName1,string btnName2) {
		Texture2D btn1 = GetPicture(btnName1);
		Texture2D btn2 = GetPicture(btnName2);
		int x = (int)Input.mousePosition.x;
		// Input.mousePosition counts y from the bottom while GUI rects count from the top, so y is
		// flipped before the hit test.
		int y = (int)(Screen.height - Input.mousePosition.y);
		Texture2D curTex;
		// Tenths of a second within the current second, 0..9; values 0..4 are the first half
		// second. Example: 3.27 s gives 32.7 % 10 = 2.7, so phase 2.
		int blinkPhase = (int)(Time.realtimeSinceStartup*10%10);
		if(blinkPhase < 5 && index == ButtonIndex){
			blinkPhase = 0;
		}else{
			blinkPhase = 1;
		}
		// Hovering a button moves the shared highlight to it; the button already holding
		// ButtonIndex shows its highlighted texture for half of each second even without hover.
		if(x>=left && y>=top && x<=left+width && y<=top+height || blinkPhase == 0){
			ButtonIndex = index;
			curTex = btn2;
		}else{
			curTex = btn1;
		}
		return GUI.Button (new Rect(left,top,width,height),curTex,ButtonStyle);
	}
	

	/// <summary>
	/// Draws the background texture over the whole rect, then a foreground slice whose size follows
	/// CurrentPer clamped to 0..1. Example for Left: BarLeftPer 0.1, BarWidthPer 0.8, CurrentPer
	/// 0.5 gives 0.5, so 100 px of a 200 px bar with texture u from 0 to 0.5. A style other than
	/// Left, Right or Down draws only the background.
	/// </summary>
	public static void DrawBar(DrawBarStyle DBStyle, float GUILeft, float GUITop, float GUIWidth, float GUIHeight, string FGName,string BGName,float CurrentPer,float BarLeftPer,float BarWidthPer) {
		Texture2D tex1 = GetPicture(FGName);
		Texture2D tex2 = GetPicture(BGName);

		if(CurrentPer<0){
			CurrentPer = 0;
		}else if (CurrentPer>1){
			CurrentPer = 1;
		}
		
		Rect re = new Rect(GUILeft,GUITop,GUIWidth,GUIHeight);
		GUI.DrawTexture(re,tex2);
		
		if(DBStyle == DrawBarStyle.Left){
			CurrentPer = BarLeftPer+CurrentPer*BarWidthPer;
			re.width = re.width*CurrentPer;
			// Slices one pixel or narrower are skipped rather than drawn.
			if(re.width>1){
				Graphics.DrawTexture(re,tex1,new Rect(0,0,CurrentPer,1),0,0,0,0);
			}
		}else if (DBStyle == DrawBarStyle.Right){
			// For Right and Down the fill grows from the far edge, so the start offset is computed
			// from the unfilled part (1-CurrentPer).
			CurrentPer = BarLeftPer+(1-CurrentPer)*BarWidthPer;
			re.x += re.width*CurrentPer;
			re.width = re.width*(1-CurrentPer);
			if(re.width>1){
				Graphics.DrawTexture(re,tex1,new Rect(CurrentPer,0,1-CurrentPer,1),0,0,0,0);
			}
		}else if (DBStyle == DrawBarStyle.Down){
			CurrentPer = BarLeftPer+(1-CurrentPer)*BarWidthPer;
			re.y += re.height*CurrentPer;
			re.height = re.height*(1-CurrentPer);
			if(re.height>1){
				Graphics.DrawTexture(re,tex1,new Rect(0,0,1,1-CurrentPer),0,0,0,0);
			}
		}
	}
}

/*
 * Persistent bootstrap object for the game. Awake reads saved sound, resolution, quality and help
 * settings, applies resolution and quality, keeps the object across scene loads, adds the shared
 * components and initialises the other subsystems in order. Update copies the achievement-ready
 * flag and performs a scheduled exit. ExitGame fades out, notifies devices and sets ExitTime, and
 * the quit happens in Update half a second later.
 */
using UnityEngine;

public class GlobalSetting : MonoBehaviour
{
	public static  bool sUseAchivment = true;
	public static  int DefaultQualityLevel = 0;
	public static  int DefaultResolutionLevel = 1;
	
	public static int DefaultHelpLevel = 1;
	public static float DefaultSoundLevel = 0.5f;
	public static float DefaultMusicLevel = 0.5f;
	
	public static int ResolutionLevel = 0;
	public static int QualityLevel = 0;
	public static int UploadScoreLevel = 0;
	public static int HelpLevel = 0;
	
	static int ResolutionX = 0;
	static int ResolutionY = 0;
	/// <summary>
	/// Real-time second at which Update quits; 0 means no exit is pending.
	/// </summary>
	static float ExitTime = 0;
	
	public static byte mLanquage = 1;
	
	public static void Init(){
		GameObject globalObj = GameObject.Find("GlobalSetting");
		if(globalObj){
			return;
		}
		globalObj = new GameObject();
		globalObj.name = "GlobalSetting";
		globalObj.AddComponent<GlobalSetting>();
		
		// achievement UI.  
		globalObj.AddComponent<MAchivementUIManager>();
		
	}
	void Start ()
	{
	}
	void Update ()
	{
		sUseAchivment = AchievementManager.mINitOK;
		if(Input.GetKey(KeyCode.F5)){
			GameFifo.UserInfo.UserID = "test";
			GameFifo.UserInfo.Token = "test";
		}
		
		// Both ExitGame and Update use realtimeSinceStartup, so the exit delay is not affected by
		// time scale.
		if(ExitTime == 0)
			return;
		if(Time.realtimeSinceStartup > ExitTime)
		{
			Debug.Log("ExitGame  ExitTime=" + ExitTime);
			ExitTime = 0;
			Application.Quit();
		}
	}
	
	void OnGUI ()
	{
 
	}
	
	public static void SetQualitySetting(){
		if(GameFifo.IsAndroid){
			return;
		}
		// Quality levels other than 0 and 1 leave the current setting as it is.
		if(QualityLevel == 0){
			QualitySettings.currentLevel = UnityEngine.QualityLevel.Simple;
		}else if(QualityLevel == 1){
			QualitySettings.currentLevel = UnityEngine.QualityLevel.Good;
		}
	}
	
	/// <summary>
	/// Picks a fullscreen size from the desktop resolution read in Awake. Level 0 uses the aspect
	/// ratio: 1024x768 gives 75%, over 70, capped at 1024x768; 1920x1080 gives 56.25%, capped to
	/// 800x480. Levels 1 and 2 both set 1280x720 when the width is at least 1280 and keep narrower
	/// screens unchanged.
	/// </summary>
	public static void SetResolutionLevel(){
		
		int screenX = ResolutionX ;
		int screenY = ResolutionY ;
		Debug.Log("Screen.X=" + screenX + "  Screen.Y=" + screenY);
		float heightPercent = (screenY*100) / (float)screenX;
		if(ResolutionLevel == 0){
			if(heightPercent>70){
				if(screenX > 1024)
					screenX = 1024;
				if(screenY > 768)
					screenY = 768;
			}else{
				if(screenX > 800)
					screenX = 800;
				if(screenY > 480)
					screenY = 480;
			}
		}else if(ResolutionLevel == 1){
			if(screenX >= 1280){
				screenX = 1280;
				screenY = 720;
			}
		}else if(ResolutionLevel == 2){
			if(screenX >= 1280){
				screenX = 1280;
				screenY = 720;
			}
		}
		Screen.sleepTimeout = 0;
		Screen.SetResolution(screenX, screenY, true);
		Debug.Log("Reset Screen.X=" + screenX + "  Screen.Y=" + screenY);
		Screen.fullScreen = true ;
	}
	
	private void OnApplicationQuit()
	{
		GameFifo.StopConnect();
	}
	 
	private void Awake()
	{
		SoundProcess.SoundLevel = PlayerPrefs.GetFloat("SoundLevel",DefaultSoundLevel);
		SoundProcess.MusicLevel = PlayerPrefs.GetFloat("MusicLevel",DefaultMusicLevel);
		ResolutionLevel= PlayerPrefs.GetInt("ResolutionLevel",DefaultResolutionLevel);
		QualityLevel = PlayerPrefs.GetInt("QualityLevel",DefaultQualityLevel);
		
		HelpLevel = PlayerPrefs.GetInt("HelpLevel",DefaultHelpLevel);
		
		
		// Stored before SetResolutionLevel runs so it starts from the desktop size rather than a
		// size set earlier.
		ResolutionX = Screen.currentResolution.width;
		ResolutionY = Screen.currentResolution.height;
		
		SetResolutionLevel();
		SetQualitySetting();
		
		DontDestroyOnLoad(gameObject);
		
		Init();
		
		gameObject.AddComponent<AudioListener>();
		
		gameObject.AddComponent<SoundProcess>();
		gameObject.AddComponent<FPS>();
		gameObject.AddComponent<MenuTest>();
		
		ShopProcess.Init();
		
		
		ServerProcess.ServerResult = enumServerResult.None;
		StartCoroutine(ServerProcess.GetUserInfoThred());
		
		CameraProcess.Init();
		DeviceProcess.Init();
		LoadingProcess.Init();
		MessageProcess.Init();
		
		GamingMessage.Init();
		
		UIProcess.Init();
	}
	public static bool IsExitTime = false;
	public static void ExitGame(){
		// Repeated calls while an exit is pending do nothing.
		if(ExitTime != 0){
			return;
		}
		IsExitTime = true;
		GameObject cameraObj  = GameObject.Find("GameCamera");
		CameraProcess cp = cameraObj.GetComponent<CameraProcess>();
		cp.FadeOut(0.5f);
		
		AchievementManager.AddVarCount("logoutgame   1", 1);
		
		GameFifo.SendDevMsg(1,"CloseGame");
		GameFifo.SendDevMsg(2,"CloseGame");
		// Half a second matches the 0.5 s fade started above, so the quit comes after it.
		ExitTime = Time.realtimeSinceStartup + 0.5f;
		
		Debug.Log("ExitGame  ExitTime=" + ExitTime);
	}
	
	public static  void ShowMouse(){
	}
}

/*
 * Runs one game session as a per-frame state machine. Show builds or reuses the scene root, and
 * Start applies per-mode settings taken from the static fields. The DoStartThread coroutine then
 * rebuilds the place, the ball sockets, the players and, in mode 5, the teacher, and finally sets
 * GameStep to Start. Update advances GameStep each frame: it reads device messages, times the
 * countdown and play clock, decides Win or Lose, keeps a daily ranking in PlayerPrefs and walks
 * through the result and achievement screens. In mode 5, UpdateTraining replaces that machine with
 * an interpreter for a tab-separated command script. Most state is static so other components can
 * read it, and Me points to the live instance, which Hide destroys.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class MainProcess : MonoBehaviour
{
	/// <summary>
	/// Slots 1 and 2 are the two players; this class reaches them by those indexes or through
	/// NowPlayerIndex, and CalculateRanking finds the other player as Players[3 - index].
	/// </summary>
	public static PlayerData[] Players = new PlayerData[3]{ new PlayerData(), new PlayerData(), new PlayerData() };
	
	/// <summary>
	/// Rebuilt with eight entries on every DoStartThread run, pointing at the freshly instantiated
	/// socket objects.
	/// </summary>
	public static BallSocket[] BallSockets;
	
	/// <summary>
	/// Start also configures modes 3, 4 and 5; mode 5 is run by UpdateTraining instead of the main
	/// state machine in Update.
	/// </summary>
	public static int GameMode = 5;	// 1.单人模式 2.双人模式
	public static int GameGoalType = 1;
	public static int NowPlayerIndex = 0;
	public static int ChallengeMode = 0; // 1-10, 2-20, 3-30
	/// <summary>
	/// Target score for a challenge run, set in Start from ChallengeMode; any other ChallengeMode
	/// leaves it 0, so every final score reaches it.
	/// </summary>
	public static int ChallengeScore = 0;
	/// <summary>
	/// Overwritten in each Update frame that isn't skipped for an open device, message or loading
	/// screen, from the current player's GameScore.
	/// </summary>
	public static int GameScore = 0;
	public static int BallCount = 0;
	/// <summary>
	/// Play ends once BallCount reaches this; Start sets 25, 999 or 99 by mode, and this class
	/// itself only resets BallCount to 0.
	/// </summary>
	public static int MaxBallCount = 25;
	public static int ThrowScore = 0;
	
	/// <summary>
	/// Length of the play clock in ticks of GameOneSecTime (1.2 s), not in real seconds.
	/// </summary>
	public static int MaxGameWaitSec = 9999;
	public static int MaxGameScore = 30;
	/// <summary>
	/// Set false by AddThrowBall and true by UpdateThrowBalls once every ball still in ThrowBalls
	/// reports IsOnCollider.
	/// </summary>
	public static bool IsLastBallOnGround = false;
	
	public static enumGameStep GameStep = enumGameStep.None;
	
	/// <summary>
	/// Day stamp of the entries in RecordScores and RecordNames; ReadPlayerPref loads the saved
	/// entries only when the stored stamp equals today's.
	/// </summary>
	public static int RecordScoreDate = 0;
	public static int RecordTopScore = 0;
	public static string RecordTopName = string.Empty;
	/// <summary>
	/// Daily top five in descending order; RecordNames[i] names the player of RecordScores[i], and
	/// CalculateRanking shifts both arrays together.
	/// </summary>
	public static int[] RecordScores = new int[5];
	public static string[] RecordNames = new string[5]{ string.Empty, string.Empty,  string.Empty,  string.Empty,  string.Empty };
	/// <summary>
	/// Raised by CheckTopScore when the current player beats an existing top record during play;
	/// cleared at each restart in DoStartThread.
	/// </summary>
	public static bool IsOverScore = false;
	
	/// <summary>
	/// Parent for thrown balls; found under the BallSockets prefab, so it is replaced whenever the
	/// sockets are rebuilt.
	/// </summary>
	private static GameObject BallSet = null;
	/// <summary>
	/// Time of the most recent throw; PlayingWait waits until three seconds after it before ending
	/// the game.
	/// </summary>
	private static float LastThrowTime = 0;

	/// <summary>
	/// The live instance, set in Start and cleared in Hide; static entry points such as Show,
	/// ChooseButton and AddThrowBall go through it.
	/// </summary>
	public static MainProcess Me = null;
	
	/// <summary>
	/// Button chosen through the static ChooseButton, read by the instance overload to pick a pause
	/// or end-menu action.
	/// </summary>
	private static int ButtonIndex = 0;
	
	public static bool IsGamePause = false;
	/// <summary>
	/// Set by an Enter device message in DetectCommand; it cuts the intro wait short and ends WAIT
	/// pauses and CONFORM prompts in training.
	/// </summary>
	public static bool IsPlayerConform = false;
	public static bool IsGamePlaying = false;
	public static GameObject SocketObject = null;

	public static CameraProcess Cam;

	/// <summary>
	/// Deadline in Time.time for the current step: the intro timeout, the next countdown tick or
	/// the next play-clock tick.
	/// </summary>
	private float GameWaitTime;
	/// <summary>
	/// Countdown value: from 3 down to -1 in Standby, then from MaxGameWaitSec-1 down to -1 while
	/// Playing.
	/// </summary>
	private int GameWaitSec;
	/// <summary>
	/// Set by ChooseButton when no pause or end menu is showing; the result, ranking, gift and
	/// achievement steps advance on it.
	/// </summary>
	private bool IsConform;
	/// <summary>
	/// Training player's PlayerProcess, taken from Players[1] in DoStartThread only in mode 5;
	/// UpdateTraining relies on it being set.
	/// </summary>
	private PlayerProcess Player;
	private TeacherProcess Teacher;

	/// <summary>
	/// If a MainProcess object already exists, the session restarts through Me.DoStart, so Me must
	/// already be set; otherwise the prefab is instantiated and its Start later runs the set-up.
	/// </summary>
	public static void Show()
	{
		GameObject MainObject = GameObject.Find("MainProcess");
		
		if(MainObject)
		{
			Me.DoStart();
			return;
		}

		MainObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/MainProcess")); 
		MainObject.name = "MainProcess";
		
		GameObject MotionObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/MotionProcess")); 
		MotionObject.name = "MotionProcess";
		MotionObject.transform.parent = MainObject.transform;

		Debug.Log("Load MainProcess");
		
		// Only training mode loads the on-screen guide text; language setting 1 picks
		// GUITextProcess, any other value picks the EN prefab.
		if(MainProcess.GameMode == 5)
		{
			GameObject TextProcessObject;

			if (GlobalSetting.mLanquage == 1)
			{
				TextProcessObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/GUITextProcess")); 
			}
			else
			{
				TextProcessObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/GUITextProcessEN")); 
			}
			TextProcessObject.name = "GUITextProcess";
			TextProcessObject.transform.parent = MainObject.transform;

			Debug.Log("Load GUITextProcess");
		}
		
		// Loading progress is advanced in steps of 2 here, in Start and between the stages of
		// DoStartThread.
		LoadingProcess.LoadingStep += 2;
	}

	/// <summary>
	/// Stops motion, messages and sound, resets the time scale, UI and camera, then destroys the
	/// sockets and the scene root; OnDestroy on that root clears IsGamePlaying.
	/// </summary>
	public static void Hide()
	{
		MotionProcess.Hide();
		GamingMessage.Hide();
		SoundProcess.SoundStopAll(); 
		
		Time.timeScale = 1;
		UIProcess.ChangeMenu(UIMenuType.None);
		Cam.SetCameraStep(enumCameraStep.None);

		if(SocketObject != null)
		{
			GameObject.Destroy(SocketObject);
		}
		
		// With Me cleared, the static ChooseButton returns early until a new instance runs Start.
		if(Me != null)
		{
			GameObject.Destroy(Me.gameObject);
			Me = null;
		}
	}
	/// <summary>
	/// Runs once on a new root: records Me, loads the saved ranking, removes layer 9 from the game
	/// camera, then sets skybox, ball limit, clock length and field of view by GameMode before
	/// calling DoStart.
	/// </summary>
	void Start()
	{
		LoadingProcess.LoadingStep += 2;
		
		Me = this;
		
		//-------------------------------Init----------------------------------//
		GlobalSetting.Init();
		Players[1].ID = 1;
		Players[2].ID = 2;
		// Loads the stored ranking before any game so CalculateRanking inserts into it.
		ReadPlayerPref();
		
		GameObject CameraObject = GameObject.Find("GameCamera");
		// Clears bit 9 of the culling mask so objects on layer 9 are not drawn by this camera.
		CameraObject.camera.cullingMask &= ~(1 << 9);
		Cam = CameraObject.GetComponent<CameraProcess>();

		SkyboxControl sc = gameObject.GetComponent<SkyboxControl>();

		
		//-------------------------------Game Mode----------------------------------//
		if(GameMode == 1)
		{
			sc.setSkybox(0);
			NowPlayerIndex = 1;
			MaxBallCount = 25;
			MaxGameWaitSec = 60;
			CameraObject.camera.fieldOfView = 50;
			
			AchievementManager.AddVarCount("play nomal mode",1);
		}
		else if(GameMode == 2)
		{
			sc.setSkybox(0);

			// In mode 2 index 2 survives a restart so the second player's turn keeps its index;
			// any other value becomes 1.
			if(NowPlayerIndex != 2)
			{
				NowPlayerIndex = 1;
			}
			MaxBallCount = 25;
			MaxGameWaitSec = 60;
			CameraObject.camera.fieldOfView = 50;
			
			AchievementManager.AddVarCount("play nomal mode",1);
			
		}
		else if(GameMode == 3)
		{
			sc.setSkybox(0);
			
			
			ChallengeScore = 0;
			
			if(ChallengeMode == 1)
				ChallengeScore = 10;
			else if(ChallengeMode == 2)
				ChallengeScore = 20;
			else if(ChallengeMode == 3)
				ChallengeScore = 30;
			
			NowPlayerIndex = 1;
			MaxBallCount = 25;
			MaxGameWaitSec = 60;
			CameraObject.camera.fieldOfView = 50;

			AchievementManager.AddVarCount("play challenge mode",1);
			
		}
		else if(GameMode == 4)
		{
			sc.setSkybox(1);
			
			// Mode 4 keeps whatever NowPlayerIndex already holds, since both players are driven at
			// once.
			MaxBallCount = 999;
			MaxGameWaitSec = 60;
			CameraObject.camera.fieldOfView = 40;
			AchievementManager.AddVarCount("play PK mode",1);
		}
		else if(GameMode == 5)
		{
			NowPlayerIndex = 1;
			sc.setSkybox(1);
			
			// UpdateTraining checks neither the clock nor the ball limit; the script decides when
			// training ends.
			MaxBallCount = 99;
			MaxGameWaitSec = 9999;
			CameraObject.camera.fieldOfView = 40;
			
			// Each of these fields of the training player is reset to type 0, whatever was chosen
			// before.
			Players[1].SexType = 0;
			Players[1].ClothingType = 0;
			Players[1].GoalType = 0;
			Players[1].BallType = 0;
			Players[1].ItemType = 0;
		}
		DoStart();
	}
	
	/// <summary>
	/// Restarts a session on this instance: clears the ball lists and parks GameStep at None, so
	/// neither Update nor DetectCommand drives players while they are rebuilt, then starts the
	/// rebuild coroutine.
	/// </summary>
	public void DoStart()
	{	
		ThrowBalls.Clear();
		ThrowDieBalls.Clear();
		
		GameStep = enumGameStep.None;
		MotionProcess.Hide();
		GUITextProcess.Hide();
		
		StartCoroutine(DoStartThread());
	}
	
	/// <summary>
	/// Rebuilds the scene over several frames; each yield return 1 resumes on the next frame, with
	/// LoadingStep raised between stages. It ends by resetting scores and setting GameStep to
	/// Start, which Update picks up on the following frame.
	/// </summary>
	public IEnumerator DoStartThread()
	{
		yield return 1;
		LoadingProcess.LoadingStep += 2;
		
		//-------------------------------Place----------------------------------//
		yield return 1;
		
		String PlaceName = "Scene1";

		// Modes 4 and 5 use Scene2, all others Scene1; an existing GamePlace is kept as it is, so
		// a mode change between runs on the same root keeps the old place.
		if(MainProcess.GameMode == 4)
			PlaceName = "Scene2";
		
		if(MainProcess.GameMode == 5)
			PlaceName = "Scene2";
		
		GameObject PlaceObj = GameObject.Find("GamePlace");
		
		if(PlaceObj == null)
		{
			PlaceObj = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/" + PlaceName)); 
			PlaceObj.name = "GamePlace";			
			PlaceObj.transform.parent = MainProcess.Me.gameObject.transform;
		}
		
		//-------------------------------Place----------------------------------//
		yield return 1;

		// Item sounds stay off until the countdown reaches 0 in Update; both devices are set up as
		// play devices and switched to fifo scene 2.
		ItemSound.IsEnabled = false;

		IsGamePlaying = true;
		GameFifo.SendDevMsg(1,"SetAsPlayDev");
		GameFifo.SendDevMsg(2,"SetAsPlayDev");
		GameFifo.SetFifoScene(1,2);
		GameFifo.SetFifoScene(2,2);
		
		//-------------------------------Ball Socket----------------------------------//
		yield return 1;
		LoadingProcess.LoadingStep += 2;
		
		// Sockets are always recreated, so BallSockets and BallSet point at the fresh copies.
		if(SocketObject != null)
			GameObject.Destroy(SocketObject);
		
		SocketObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/BallSockets")); 
		SocketObject.name = "BallSockets";
		BallSet =  SocketObject.transform.Find("BallSet").gameObject;
		BallSockets = new BallSocket[8];
		
		// The prefab must contain children named BallSocket1 to BallSocket8; they fill
		// BallSockets[0] to BallSockets[7].
		for(int i=1; i<=BallSockets.Length; i++)
		{
			GameObject obj = SocketObject.transform.Find("BallSocket" + i).gameObject;
			BallSockets[i-1] = obj.AddComponent<BallSocket>();
		}
		
		//-------------------------------Place position----------------------------------//
		yield return 1;
		LoadingProcess.LoadingStep += 2;

		// The right-hand and left-hand branches differ only in the values passed to the first
		// socket; sockets 2 to 5 get the same values either way.
		if(Players[NowPlayerIndex].HandType == (int)DominantHand.Right)
		{
			BallSockets[0].SetPostionData(1, Players[NowPlayerIndex], new Vector3(7.9f,0,8.2f),6.6f,6.6f,6.58f,6.6f,0.8f,1.0f);			
			BallSockets[1].SetPostionData(2, Players[NowPlayerIndex], new Vector3(5.66f,0,1.84f),6.5f,7.5f,6.5f,7.5f,1.5f,1.0f);		
			BallSockets[2].SetPostionData(3, Players[NowPlayerIndex], new Vector3(-0.55f,0,-0.53f),6.6f,7.7f,6.6f,7.7f,1.5f,1.5f);		
			BallSockets[3].SetPostionData(4, Players[NowPlayerIndex], new Vector3(-6.5f,0,2.8f),6.5f,7.4f,6.5f,7.4f,1.2f,1.2f);	
			BallSockets[4].SetPostionData(5, Players[NowPlayerIndex], new Vector3(-8f,0,8.87f),6.6f,6.66f,6.6f,6.6f,1.2f,1.2f);		
		}
		else
		{
			BallSockets[0].SetPostionData(1, Players[NowPlayerIndex], new Vector3(7.9f,0,8.2f),6.6f,6.6f,6.5f,6.63f,0.8f,1.0f);			
			BallSockets[1].SetPostionData(2, Players[NowPlayerIndex], new Vector3(5.66f,0,1.84f),6.5f,7.5f,6.5f,7.5f,1.5f,1.0f);		
			BallSockets[2].SetPostionData(3, Players[NowPlayerIndex], new Vector3(-0.55f,0,-0.53f),6.6f,7.7f,6.6f,7.7f,1.5f,1.5f);		
			BallSockets[3].SetPostionData(4, Players[NowPlayerIndex], new Vector3(-6.5f,0,2.8f),6.5f,7.4f,6.5f,7.4f,1.2f,1.2f);	
			BallSockets[4].SetPostionData(5, Players[NowPlayerIndex], new Vector3(-8f,0,8.87f),6.6f,6.66f,6.6f,6.6f,1.2f,1.2f);	
		}
		
		// Sockets 6 and 7 are bound to players 1 and 2 whoever is current; socket 8 repeats socket
		// 3's position and values for the current player.
		BallSockets[5].SetPostionData(6, Players[1], new Vector3(0,0,2.0f),6.35f,6.5f,6.35f,6.5f,1.5f,1.5f);	
		BallSockets[6].SetPostionData(7, Players[2], new Vector3(3.7f,0,2.0f),6.35f,6.5f,6.35f,6.5f,1.5f,1.5f);	
		BallSockets[7].SetPostionData(8, Players[NowPlayerIndex], new Vector3(-0.55f,0,-0.53f),6.6f,7.7f,6.6f,7.7f,1.5f,1.5f);		
		
		//-------------------------------Player----------------------------------//		
		yield return 1;
		LoadingProcess.LoadingStep += 2;
		
		
		// Players and goals left from an earlier run under this root are destroyed, and the Player
		// references cleared, before Initlize builds new ones.
		Transform p1 = transform.Find("Player1");
		Transform p2 = transform.Find("Player2");
		Transform goal1 = transform.Find("BasketballGoal1");
		Transform goal2 = transform.Find("BasketballGoal2");
		
		
		if(p1 != null)
			GameObject.Destroy(p1.gameObject);
		
		if(p2 != null)
			GameObject.Destroy(p2.gameObject);
		
		if(goal1 != null)
			GameObject.Destroy(goal1.gameObject);
		
		if(goal2 != null)
			GameObject.Destroy(goal2.gameObject);

		Players[1].Player = null;
		Players[2].Player = null;
		
		// Mode 4 builds both players, one per frame, and links each as the other's Opponent; other
		// modes build only the current player.
		if(GameMode == 4)
		{
			yield return 1;
			LoadingProcess.LoadingStep += 2;
			
			Players[1].Initlize();
			
			yield return 1;
			LoadingProcess.LoadingStep += 2;
			Players[2].Initlize();
			
			yield return 1;
			LoadingProcess.LoadingStep += 2;
			
			Players[1].Opponent = Players[2];
			Players[2].Opponent = Players[1];
			
			Players[1].Player.SetVisabled(true);
			Players[2].Player.SetVisabled(true);
		}
		else
		{
			LoadingProcess.LoadingStep += 2;
			yield return 1;
			Players[NowPlayerIndex].Initlize();
			LoadingProcess.LoadingStep += 2;
		}
		
		//-------------------------------Teacher----------------------------------//		
		if(GameMode == 5)
		{
			// Training keeps player 1's PlayerProcess in Player and replaces any earlier teacher
			// with a new one at a fixed spot, turned 120 degrees, under this root.
			Player = Players[1].Player;
			
			if(Teacher != null)
			{
				GameObject.Destroy(Teacher.gameObject);
			}
			
			GameObject TeacherObject = (GameObject)GameObject.Instantiate(Resources.Load("Prefab/Teacher")); 
			TeacherObject.name = "Teacher";
			TeacherObject.transform.position = new Vector3(-2.34f,0,0.26f);
			TeacherObject.transform.localRotation = Quaternion.Euler(0, 120, 0);
			TeacherObject.transform.parent = MainProcess.Me.gameObject.transform;
			
			Teacher = TeacherObject.GetComponent<TeacherProcess>();
			
			// The teacher takes the training player's hand type, so both use the same hand.
			Teacher.Player.HandType = Player.Player.HandType;
			
			GUITextProcess.Player = Teacher.gameObject;
		}
		
		//-------------------------------GameStart----------------------------------//		
		GameScore = 0;
		BallCount = 0;
		ThrowScore = 0;
		IsLastBallOnGround = false;
		IsOverScore =false;
		
		ThrowBalls.Clear();
		ThrowDieBalls.Clear();
		
		IsGamePause = false;
		Time.timeScale = 1;
		UIProcess.ChangeMenu(UIMenuType.None);
		GameStep = enumGameStep.Start;
	}
	
	/// <summary>
	/// Each frame: skip while a device, message or loading screen is open, copy the current score,
	/// read commands, tidy thrown balls, then advance either the training interpreter (mode 5) or
	/// the game state machine below.
	/// </summary>
	void Update()
	{
		if(DeviceProcess.IsEnabled || MessageProcess.IsEnabled || LoadingProcess.IsEnabled)
			return;

		// Copied before the state machine runs, so this frame's steps read the current player's
		// score.
		GameScore = Players[NowPlayerIndex].GameScore;
		
		DetectCommand();
		UpdateThrowBalls();

		if(GameMode == 5)
		{
			UpdateTraining();
		}
		else
		{
			// Start runs once: intro camera, music and voice, then up to 8 seconds or an Enter
			// before the countdown.
			if(GameStep == enumGameStep.Start)
			{
				IsPlayerConform = false;
				GameStep = enumGameStep.StartWait;
				GameWaitTime = Time.time + 8.0f;
				Cam.SetCameraStep(enumCameraStep.Start, Players[NowPlayerIndex].Player);
				SoundProcess.MusicPlay("voc_starting");
				SoundProcess.SoundPlay(SoundType.Sound2,"voc_text_starting_enu");
				
				// The start banner gets 0, except in mode 2, where it gets the player whose turn
				// it is.
				int id = 0;
				
				if(GameMode == 2)
					id = NowPlayerIndex;
				
				GamingMessage.SetStartPlayer(id);
				
				AchievementManager.AddVarCount("logingame   1",1);
				
				// Achievements are fetched only when a user ID is present; every
				// GetSingleAchievement call in this class has the same check.
				if(GameFifo.UserInfo.UserID != String.Empty)
					MAchivementUIManager.GetSingleAchievement();
			}
			else if(GameStep == enumGameStep.StartWait)
			{
				// The 8 s timeout or an Enter begins the countdown with GameWaitSec at 3 and the
				// first tick one GameOneSecTime later.
				if(Time.time >= GameWaitTime || IsPlayerConform)
				{
					SoundProcess.SoundPlay(SoundType.Sound1,"voc_3sec");
					GameWaitTime = Time.time + GameOneSecTime;
					GameWaitSec = 3;
					GameStep = enumGameStep.Standby;
					Cam.SetCameraStep(enumCameraStep.Playing, Players[NowPlayerIndex].Player);
					UIProcess.ChangeMenu(UIMenuType.Gaming);
					// The clock display starts full at MaxGameWaitSec.
					UIProcess.SetTime(MaxGameWaitSec);
					UIProcess.SetScore(Players[1]);
					UIProcess.SetScore(Players[2]);
					GamingMessage.SetStartTime(GameWaitSec);
				}
			}
			else if(GameStep == enumGameStep.Standby)
			{
				// Each 1.2 s tick lowers GameWaitSec: 2 and 1 replay the count voice, 0 plays the
				// end voice, enables item sounds and puts the players in Idle, and -1 starts
				// Playing, so Standby lasts four ticks, about 4.8 s.
				if(Time.time >= GameWaitTime)
				{
					GameWaitTime = Time.time + GameOneSecTime;
					GameWaitSec--;
					GamingMessage.SetStartTime(GameWaitSec);
					
					if(GameWaitSec < 0)
					{
						// Play ends after 60 more decrements when MaxGameWaitSec is 60: the first
						// after 1.0 s, then 59 of 1.2 s, about 71.8 s in all.
						GameWaitTime = Time.time + 1.0f;
						GameWaitSec = MaxGameWaitSec-1;
						GameStep = enumGameStep.Playing;
						
						if(MainProcess.GameMode == 4)
							SoundProcess.MusicPlay("voc_game_pk");
						else if(MainProcess.GameMode == 3)
							SoundProcess.MusicPlay("voc_game_challenge");
						else
							SoundProcess.MusicPlay("voc_game");
					}
					else if(GameWaitSec == 0)
					{
						SoundProcess.SoundPlay(SoundType.Sound1,"voc_3sec_end");

						ItemSound.IsEnabled = true;
						
						if(GameMode == 4)
						{
							Players[1].Player.setStateAction("Idle");
							Players[2].Player.setStateAction("Idle");
						}
						else
							Players[NowPlayerIndex].Player.setStateAction("Idle");
					}
					else
						SoundProcess.SoundPlay(SoundType.Sound1,"voc_3sec");
				}
			}
			else if(GameStep == enumGameStep.Playing)
			{
				// While playing, the current player's score is checked each frame and the clock is
				// shown as whole ticks left plus the fraction of the running tick.
				MotionProcess.CheckScore(Players[NowPlayerIndex]);
				// E.g. GameWaitSec 30 with 0.6 s to the next tick shows 30 + 0.6 / 1.2 = 30.5.
				UIProcess.SetTime(GameWaitSec + (GameWaitTime - Time.time)/GameOneSecTime);
				
				if(MainProcess.GameMode == 4)
				{
					UIProcess.SetScore(Players[1]);
					UIProcess.SetScore(Players[2]);
				}
				else
				{
					// Only modes 1 and 2 compare the score against the stored top record during
					// play.
					if(GameMode == 1 || GameMode == 2)
					{
						CheckTopScore();
					}
					UIProcess.SetScore(Players[NowPlayerIndex]);
				}
				
				if(Time.time >= GameWaitTime)
				{
					GameWaitTime = Time.time + GameOneSecTime;
					GameWaitSec--;
					
					// Play ends when the clock runs out or BallCount reaches MaxBallCount, checked
					// only on a tick.
					if(GameWaitSec < 0 || BallCount >= MaxBallCount)
					{
						SoundProcess.SoundPlay(SoundType.Sound1,"voc_the_end");
						SoundProcess.SoundStop(SoundType.LoopSound);
						GameStep = enumGameStep.PlayingWait;
						MotionProcess.Hide();
						
						// LastThrowTime is raised to at least two seconds ago, so PlayingWait
						// lasts 1 to 3 s: a throw 0.5 s ago gives 2.5 s, an older one gives 1 s.
						if(LastThrowTime < Time.time - 2)
						{
							LastThrowTime = Time.time - 2;
						}
					}
					else if(GameWaitSec == 9)
					{
						// At 9 ticks left the ten-second warning starts on the loop channel; the
						// end of play stops that channel.
						SoundProcess.SoundPlay(SoundType.LoopSound,"voc_10sec");
					}
				}
			}
			else if(GameStep == enumGameStep.PlayingWait)
			{
				if(MainProcess.GameMode == 4)
				{
					UIProcess.SetScore(Players[1]);
					UIProcess.SetScore(Players[2]);
				}
				else
				{
					if(GameMode == 1 || GameMode == 2)
					{
						CheckTopScore();
					}
					UIProcess.SetScore(Players[NowPlayerIndex]);
				}
				
				// Devices return to fifo scene 1 once play is over.
				if(Time.time > LastThrowTime + 3)
				{
					GameFifo.SetFifoScene(1,1);
					GameFifo.SetFifoScene(2,1);
					GameStep = enumGameStep.End;

				}
			}
			else if(GameStep == enumGameStep.End)
			{
				// End runs once: it clears IsConform, hides held balls, starts a 4 s fade and sets
				// each player's Win or Lose action, then EndWait waits 4 s.
				IsConform = false;
				ItemSound.IsEnabled = false;
				
				GamingMessage.SetStartPlayer(0);
				GameStep = enumGameStep.EndWait;
				GameWaitTime = Time.time + 4.0f;
				Cam.SetCameraStep(enumCameraStep.End, Players[NowPlayerIndex].Player);
				
				Cam.FadeOut(4.0f);
				
				// A ball still held by a player is deactivated along with its children.
				if(Players[1].Player != null && Players[1].Player.NowBall != null)
				{
					Players[1].Player.NowBall.gameObject.SetActiveRecursively(false);
				}
				
				if(Players[2].Player != null && Players[2].Player.NowBall != null)
				{
					Players[2].Player.NowBall.gameObject.SetActiveRecursively(false);
				}
				
				if(GameMode == 1)
				{
					// Mode 1: a score of 15 or more wins.
					if(Players[NowPlayerIndex].GameScore < 15)
						Players[NowPlayerIndex].Player.setAction("Lose");
					else
						Players[NowPlayerIndex].Player.setAction("Win");
				}
				else if(GameMode == 2)
				{
					// Mode 2: player 1 wins with 15 or more; player 2 must match player 1's score,
					// so 18 against 18 wins and 17 against 18 loses.
					int WinScore = 15;
					if(NowPlayerIndex == 2)
					{
						WinScore = Players[1].GameScore;
					}
					if(Players[NowPlayerIndex].GameScore >= WinScore)
						Players[NowPlayerIndex].Player.setAction("Win");
					else
						Players[NowPlayerIndex].Player.setAction("Lose");
				}
				else if(GameMode == 3)
				{
					// Mode 3 wins on reaching ChallengeScore and shows result banner 1, otherwise
					// banner 2; EndWait resets the banner to 0.
					if(Players[NowPlayerIndex].GameScore >= ChallengeScore)
					{
						GamingMessage.SetEndResule(1);
						Players[NowPlayerIndex].Player.setAction("Win");
						SoundProcess.SoundPlay(SoundType.Sound2, "voc_refresh");
					}
					else
					{
						GamingMessage.SetEndResule(2);
						Players[NowPlayerIndex].Player.setAction("Lose");
					}
				}
				else if(GameMode == 4)
				{
					Players[1].Player.transform.LookAt(PKLookPosition1);
					Players[2].Player.transform.LookAt(PKLookPosition2);
					
					// In mode 4 a tie gives both players Win.
					if(Players[1].GameScore >= Players[2].GameScore)
						Players[1].Player.setAction("Win");
					else
						Players[1].Player.setAction("Lose");
					
					if(Players[2].GameScore >= Players[1].GameScore)
						Players[2].Player.setAction("Win");
					else
						Players[2].Player.setAction("Lose");
				}
			}
			else if(GameStep == enumGameStep.EndWait)
			{
				// After the 4 s fade, player 1's turn in mode 2 hands over to
				// UIProcess.RestartGame(2) instead of showing results; otherwise the mode's result
				// menu is shown and ShowResult waits for a button.
				if(Time.time >= GameWaitTime)
				{
					GamingMessage.SetEndResule(0);
					
					if(GameMode == 2 && NowPlayerIndex == 1)
					{
						UIProcess.RestartGame(2);
					}
					else
					{
						if(GameMode == 4)
						{
							Players[1].Player.SetVisabled(false);
							Players[2].Player.SetVisabled(false);

							UIProcess.ChangeMenu(UIMenuType.Result4);
							UIProcess.SetScore(Players[1]);
							UIProcess.SetScore(Players[2]);
						}
						else
						{
							UIProcess.ChangeMenu(UIMenuType.Ranking);
							Players[NowPlayerIndex].Player.SetVisabled(false);

							if(GameMode == 2)
							{
								UIProcess.ChangeMenu(UIMenuType.Result2);
								UIProcess.SetScore(Players[1]);
								UIProcess.SetScore(Players[2]);
							}
							else
							{
								UIProcess.ChangeMenu(UIMenuType.Result1);
								UIProcess.SetScore(Players[NowPlayerIndex]);
							}
						}
						
						Cam.SetCameraStep(enumCameraStep.Menu, Players[NowPlayerIndex].Player);
						GameStep = enumGameStep.ShowResult;
						IsConform = false;
					}
				}
			}
			else if(GameStep == enumGameStep.ShowResult)
			{
				// ShowResult acts on each confirm: it counts item achievements, then branches by
				// mode to the PK count, the server challenge or the daily ranking.
				if(IsConform)
				{
					IsConform = false;
					
					//--------------------------------------get achievement---------------------

					for(int i=1; i<=2; i++)
					{
						// Each clothing, goal, ball and item type listed below adds one to its
						// achievement counter; values not listed add nothing.
						PlayerData pd = Players[i];
						
						if(pd.ClothingType == 4)
							AchievementManager.AddVarCount("cloth 1",1);
						
						if(pd.ClothingType == 5)
							AchievementManager.AddVarCount("cloth 2",1);
						
						if(pd.ClothingType == 6)
							AchievementManager.AddVarCount("cloth 3",1);
						
						if(pd.ClothingType == 7)
							AchievementManager.AddVarCount("cloth 4",1);
						
						//---------------
						
						if(pd.GoalType == 2)
							AchievementManager.AddVarCount("stand 1",1);
						
						if(pd.GoalType == 3)
							AchievementManager.AddVarCount("stand 2",1);
						
						if(pd.GoalType == 4)
							AchievementManager.AddVarCount("stand 3",1);
						
						if(pd.GoalType == 5)
							AchievementManager.AddVarCount("stand 4",1);
						
						if(pd.GoalType == 7)
							AchievementManager.AddVarCount("stand 5",1);
						
						if(pd.GoalType == 6)
							AchievementManager.AddVarCount("stand 6",1);
						

						//---------------
						if(pd.BallType == 1)
							AchievementManager.AddVarCount("ball 1",1);
						
						if(pd.BallType == 4)
							AchievementManager.AddVarCount("ball 2",1);
						
						if(pd.BallType == 3)
							AchievementManager.AddVarCount("ball 3",1);
						
						if(pd.BallType == 5)
							AchievementManager.AddVarCount("ball 4",1);
						
						//---------------
						
						if(pd.ItemType == 1)
							AchievementManager.AddVarCount("item 1",1);
						
						if(pd.ItemType == 2)
							AchievementManager.AddVarCount("item 2",1);
						
						if(pd.ItemType == 3)
							AchievementManager.AddVarCount("item 3",1);
						
						if(pd.ItemType == 4)
							AchievementManager.AddVarCount("item 4",1);
						
						// Modes 1 and 3 count only player 1; modes 2 and 4 count both players.
						if(GameMode ==1 || GameMode == 3)
							break;
					}
					
					//--------------------------------------------------------

					if(GameMode == 4)
					{
						// Mode 4 goes straight to the achievement step.
						AchievementManager.AddVarCount("PK mode count",1);
						
						GameStep = enumGameStep.CheckAchievement;
					}
					else if(GameMode == 3)
					{
						// Mode 3 leaves GameStep at ShowResult; ChallengeThred later moves it to
						// ShowGift if the server grants an item, otherwise to CheckAchievement.
						StartCoroutine(ChallengeThred(ChallengeMode, Players[NowPlayerIndex].GameScore));
						
						// Each challenge tier is counted only for the tier played, checked against
						// either player's score.
						if(ChallengeMode== 1 && (Players[1].GameScore >= 10 || Players[2].GameScore >= 10))
						{
							AchievementManager.AddVarCount("challenge mode 10",1);
						}
						
						if(ChallengeMode== 2 && (Players[1].GameScore >= 20 || Players[2].GameScore >= 20))
						{
							AchievementManager.AddVarCount("challenge mode 20",1);
						}
						
						if(ChallengeMode== 3 && (Players[1].GameScore >= 30 || Players[2].GameScore >= 30))
						{
							AchievementManager.AddVarCount("challenge mode 30",1);
						}
					}
					else
					{
						// Modes 1 and 2 first raise the stored top record from player 1, and in
						// mode 2 also from player 2, before ranking.
						if(RecordTopScore < Players[1].GameScore)
						{
							RecordTopScore = Players[1].GameScore;
							RecordTopName = Players[1].Name;
						}
						
						if(GameMode == 2)
						{
							if(RecordTopScore < Players[2].GameScore)
							{
								RecordTopScore = Players[2].GameScore;
								RecordTopName = Players[2].Name;
							}
							
							// Player 1 is ranked before player 2, so player 2 with an equal score
							// takes the higher place.
							CalculateRanking(1);
							CalculateRanking(2);
						}
						else
						{
							CalculateRanking(NowPlayerIndex);
						}
						
						GameStep = enumGameStep.ShowRanking;
						UIProcess.ChangeMenu(UIMenuType.Ranking);
						UIProcess.SetScore(Players[1]);

						// Each threshold of 10, 20 and 30 is counted once if either player reached
						// it.
						if(Players[1].GameScore >= 10 || Players[2].GameScore >= 10)
						{
							AchievementManager.AddVarCount("nomal mode 10",1);
						}
						
						if(Players[1].GameScore >= 20 || Players[2].GameScore >= 20)
						{
							AchievementManager.AddVarCount("nomal mode 20",1);
						}
						
						if(Players[1].GameScore >= 30 || Players[2].GameScore >= 30)
						{
							AchievementManager.AddVarCount("nomal mode 30",1);
						}
					}
				}
			}
			else if(GameStep == enumGameStep.ShowRanking)
			{
				// A confirm moves on to CheckAchievement, which passes to ShowAchievement on the
				// next frame.
				if(IsConform)
				{
					GameStep = enumGameStep.CheckAchievement;
				}
			}
			else if(GameStep == enumGameStep.ShowGift)
			{
				if(IsConform)
				{
					GameStep = enumGameStep.CheckAchievement;
				}
			}
			else if(GameStep == enumGameStep.CheckAchievement)
			{
				GameStep = enumGameStep.ShowAchievement;
			}
			else if(GameStep == enumGameStep.ShowAchievement)
			{
				// A confirm refreshes achievements when a user ID is set and opens the End menu,
				// whose buttons ChooseButton handles.
				if(IsConform)
				{
					if(GameFifo.UserInfo.UserID != String.Empty)
						MAchivementUIManager.GetSingleAchievement();
					GameStep = enumGameStep.ShowEnd;
					UIProcess.ChangeMenu(UIMenuType.End);
				}
			}
			else if(GameStep == enumGameStep.ShowEnd)
			{
				// ShowEnd only keeps the time scale at 1 while the End menu is up.
				Time.timeScale = 1;
			}
		}
	}
	
	/// <summary>
	/// Clears IsGamePlaying when the root is destroyed, for example by Hide.
	/// </summary>
	void OnDestroy()
	{
		IsGamePlaying = false;
	}
	
	/// <summary>
	/// Called for each thrown ball: adds it to ThrowBalls, parents it under BallSet and stamps
	/// LastThrowTime. Me and BallSet must exist, so it works only after DoStartThread has built the
	/// sockets.
	/// </summary>
	public static void AddThrowBall(BallData ball)
	{
		IsLastBallOnGround = false;
		Me.ThrowBalls.Add(ball);
		ball.transform.parent = BallSet.transform;
		LastThrowTime = Time.time;
	}
	
	/// <summary>
	/// Balls in flight or settling; UpdateThrowBalls moves dead ones to ThrowDieBalls and destroys
	/// flagged ones.
	/// </summary>
	ArrayList ThrowBalls = new ArrayList();
	/// <summary>
	/// Dead balls, kept until they fall below y = -10.
	/// </summary>
	ArrayList ThrowDieBalls = new ArrayList();
	/// <summary>
	/// Real seconds per game-clock tick, used by both the countdown and the play clock.
	/// </summary>
	float GameOneSecTime = 1.2f;
	
	//------------------------------------Training--------------------------
	
	public Vector3 PKLookPosition1 = new Vector3(0,0,0);
	/// <summary>
	/// Points the two players turn to face at the end of a mode 4 game.
	/// </summary>
	public Vector3 PKLookPosition2 = new Vector3(3.7f,0,0);
	
	/// <summary>
	/// Counts of OK and ERR SOUND commands since the last CLEAR; any ERR turns a passed check's
	/// result from 1 into 3, and FULLCOUNT jumps once OK reaches 3.
	/// </summary>
	int TrainingOKCount,TrainingErrCount;
	/// <summary>
	/// Maps a label to the script index of its SUB line, built once by TrainingStart.
	/// </summary>
	private Hashtable TrainingSubs = new Hashtable();
	/// <summary>
	/// Parsed script lines, with fields separated by tabs.
	/// </summary>
	private ArrayList TrainingCmds= new ArrayList();
	
	/// <summary>
	/// Sub-state of the training interpreter: fetch a line (GetCmd), run it (RunCmd), or wait for
	/// text, time, a confirm or a player check.
	/// </summary>
	public static enumTrainingStep TrainingStep = enumTrainingStep.None;
	
	/// <summary>
	/// Index of the next script line to fetch; jumps overwrite it.
	/// </summary>
	int TrainingIndex;
	/// <summary>
	/// Number of CHKREPEAT calls since training started.
	/// </summary>
	int RepeatCount;

	string TrainingCmd = string.Empty;
	
	float TrainingWaitTime;
	
	/// <summary>
	/// Outcome of the last check, read by GOTO and FULLGOTO to pick a label: 0 none yet, 1 passed,
	/// 2 wrong, 3 passed after errors, or the raw throw result after CHKFULL.
	/// </summary>
	int TrainingResule;
	
	/// <summary>
	/// Hand-motion demo created by MOTIONSHOW and removed by MOTIONHIDE or by a new training start.
	/// </summary>
	GameObject MotionObject = null;
	
	/// <summary>
	/// Loads and parses the training script once; later calls return at once because TrainingCmds
	/// is already filled.
	/// </summary>
	private void TrainingStart()
	{
		if(TrainingCmds.Count > 0)
			return;
		
		// The script language follows the same setting that chose the guide text prefab in Show.
		if(GlobalSetting.mLanquage == 1)
		{
			LanguageProcess.SetLanguage(enumLanguage.CHS);
		}
		else
		{
			LanguageProcess.SetLanguage(enumLanguage.ENG);
		}
		
		TrainingCmds.Clear();
		// The text is split per line ('\n'). Any '\r' left at the end of a line is removed by the
		// Trim below.
		string[] Cmds = LanguageProcess.TrainingCmds.Split('\n');

		for(int i=0; i<Cmds.Length; i++)
		{
			string s = Cmds[i].Trim();
			s = s.Replace("\r",string.Empty);
			// Turning '=' into a tab makes KEY=VALUE read like KEY<tab>VALUE, and a written \n
			// becomes a real line break in shown text.
			s = s.Replace("=","\t");
			s = s.Replace("\\n","\n");
			
			if(s == string.Empty)
				continue;
			
			// Lines beginning with // are script comments and are dropped.
			if(s.Substring(0,2) == "//")
				continue;
				
			TrainingCmds.Add(s);
		}
		
		// The second pass records each SUB label's index; a SUB line does nothing when run. Labels
		// must be unique, as Hashtable.Add throws on a repeated key.
		for(int i=0; i<TrainingCmds.Count; i++)
		{
			string s = (string)TrainingCmds[i];
			string[] CmdString = s.Split("\t"[0]);
			
			if(CmdString[0] == "SUB")
			{
				TrainingSubs.Add(CmdString[1],i);
			}
		}		
	}
	
	/// <summary>
	/// Training counterpart of the Update state machine: an intro, then a loop that fetches and
	/// runs one script command at a time and feeds the player device messages, until the script
	/// runs out.
	/// </summary>
	private void UpdateTraining()
	{
		// Start resets the player's training mode, hides the detect light and best-time labels,
		// removes any motion demo and waits up to 8 s or for an Enter.
		if(GameStep == enumGameStep.Start)
		{
			Player.TrainingMode=0;
			Teacher.DetectLight.SetActiveRecursively(false);
			
			GUITextProcess.IsShowBestTime = false;
			GUITextProcess.IsShowBestTime2 = false;
			
			IsPlayerConform = false;
			GameStep = enumGameStep.StartWait;
			GameWaitTime = Time.time + 8.0f;
			Cam.SetCameraStep(enumCameraStep.Start, Players[NowPlayerIndex].Player);

			if(MotionObject != null)
				GameObject.Destroy(MotionObject);

			// 播放背景音乐
			SoundProcess.MusicPlay("voc_guide_music");			
		}
		else if(GameStep == enumGameStep.StartWait)
		{

			if(Time.time >= GameWaitTime || IsPlayerConform)
			{
				Cam.SetCameraStep(enumCameraStep.Playing,Players[NowPlayerIndex].Player);
				
				TrainingStart();
				GameStep = enumGameStep.Standby;
				TrainingIndex = 0;
				RepeatCount = 0;
				
				// After the timeout the first script line runs at once; after an early Enter, a
				// WAIT with no argument runs first, giving a 2 s pause.
				if(Time.time >= GameWaitTime)
				{
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else
				{
					TrainingStep = enumTrainingStep.RunCmd;
					TrainingCmd = "WAIT";
				}
			}
		}
		else if(GameStep == enumGameStep.Playing || GameStep == enumGameStep.Standby)
		{
			// Read once per frame; the check steps may replace it, and whatever is left goes to
			// the player's UpdateProcess at the end.
			string Message = GameFifo.Devices[NowPlayerIndex].FifoMessage;
			
			if(TrainingStep == enumTrainingStep.RunCmd)
			{
				// Each command starts with the confirm flag cleared, so an earlier Enter can't
				// skip it.
				IsPlayerConform = false;
				
				string[] Cmds = TrainingCmd.Split("\t"[0]);
				
				// MSG and GREAT show their text and set the confirm flag; MSGSLOW shows its text
				// without setting it. All three wait for the text to finish.
				if(Cmds[0] == "MSG")
				{
					TrainingStep = enumTrainingStep.WaitMsg;
					GUITextProcess.ShowText(Cmds[1]);
					IsPlayerConform = true;
				}
				else if(Cmds[0] == "MSGSLOW")
				{
					TrainingStep = enumTrainingStep.WaitMsg;
					GUITextProcess.ShowText(Cmds[1]);
				}
				else if(Cmds[0] == "GREAT")
				{
					Teacher.setStateAction("Great");
					
					TrainingStep = enumTrainingStep.WaitMsg;
					GUITextProcess.ShowText(Cmds[1]);
					IsPlayerConform = true;
				}
				else if(Cmds[0] == "TRACHER")
				{
					// The teacher's action takes its state name from the second field.
					Teacher.setStateAction(Cmds[1]);
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "PLAYER")
				{
					// PLAYER Idle switches GameStep to Playing and Standing switches it back to
					// Standby, which changes the message filtering at the end of this method; the
					// name is always passed on to the player.
					if(Cmds[1] == "Idle")
					{
						GameStep = enumGameStep.Playing;
					}
					else if(Cmds[1] == "Standing")
					{
						GameStep = enumGameStep.Standby;
					}

					Player.setStateAction(Cmds[1]);
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "SOUND")
				{
					// SOUND OK and ERR play a cue and bump the counters read by FULLCOUNT and by
					// the check results.
					if(Cmds[1] == "OK")
					{
						SoundProcess.SoundPlay(SoundType.Sound2, "voc_guide_right");
						TrainingOKCount++;
					}
					else if(Cmds[1] == "ERR")
					{
						SoundProcess.SoundPlay(SoundType.Sound2, "voc_guide_error");
						TrainingErrCount++;
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "MOTIONSHOW")
				{
					// The demo prefab follows the player's dominant hand.
					string HandName = "MotionLeftHand";
					
					if(Player.Player.HandType == (int)DominantHand.Right)
						HandName = "MotionRightHand";
					
					MotionObject = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/" + HandName)); 
					MotionObject.name = HandName;
					MotionObject.transform.parent = gameObject.transform;
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "MOTIONHIDE")
				{
					if(MotionObject != null)
						GameObject.Destroy(MotionObject);
					
					MotionObject = null;
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "DETECTSHOW")
				{
					Teacher.DetectLight.SetActiveRecursively(true);
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "DETECTHIDE")
				{
					Teacher.DetectLight.SetActiveRecursively(false);
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "WAIT")
				{
					// WAIT pauses 2 s by default or for the seconds in its second field; TryParse
					// gives 0 for an unparsable value, so the script goes on next frame. An Enter
					// ends the pause early.
					TrainingStep = enumTrainingStep.WaitTime;
					
					float Second = 2;
					
					if(Cmds.Length > 1)
					{
						float.TryParse(Cmds[1], out Second);
					}
					
					TrainingWaitTime = Time.time + Second;
				}
				else if(Cmds[0] == "SHOWBEST")
				{
					if(Cmds[1] == "1")
						GUITextProcess.IsShowBestTime = true;
					else if (Cmds[1] == "2")
						GUITextProcess.IsShowBestTime2 = true;
					else
					{
						GUITextProcess.IsShowBestTime = false;
						GUITextProcess.IsShowBestTime2 = false;
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "GOTO")
				{
					// GOTO with one label always jumps; with several it takes the field at
					// TrainingResule, so GOTO A B C after a wrong position (2) jumps to B. The
					// jump lands on the SUB line, which then runs as a no-op.
					if(Cmds.Length == 2)
					{
						TrainingIndex = (int)TrainingSubs[Cmds[1]];
					}
					else if(Cmds.Length > TrainingResule)
					{
						TrainingIndex = (int)TrainingSubs[Cmds[TrainingResule]];
					}
						
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "CHKREPEAT")
				{
					// From the second CHKREPEAT on, every call jumps to its label, since
					// RepeatCount is reset only when training starts.
					Debug.Log("CHKREPEAT " + RepeatCount);
					
					RepeatCount++;
					if(RepeatCount >= 2)
					{
						TrainingIndex = (int)TrainingSubs[Cmds[1]];
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "FULLGOTO")
				{
					// FULLGOTO picks its label by TrainingResule with no single-label case; with
					// too few fields the script goes on with the next line.
					if(Cmds.Length > TrainingResule)
					{
						TrainingIndex = (int)TrainingSubs[Cmds[TrainingResule]];
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "FULLCOUNT")
				{
					// FULLCOUNT jumps only after at least 3 OK sounds since the last CLEAR.
					if(TrainingOKCount >= 3)
					{
						if(Cmds.Length == 2)
						{
							TrainingIndex = (int)TrainingSubs[Cmds[1]];
						}
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "CONFORM")
				{
					// CONFORM shows the confirm prompt and waits for an Enter.
					GUITextProcess.IsShowConform = true;
					IsPlayerConform = false;
					TrainingStep = enumTrainingStep.Conform;
				}
				else if(Cmds[0] == "CLEAR")
				{
					TrainingOKCount=0;
					TrainingErrCount=0;
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Cmds[0] == "CHKPOS")
				{
					// Each CHK command clears TrainingResule, switches device 1 to a fifo scene
					// (3, 4, 5 or 2) and waits in a check step below; all but CHKPOS also set the
					// player's TrainingMode to 1, 2 or 3.
					TrainingResule = 0;
					TrainingStep = enumTrainingStep.CheckPos;
					TrainingWaitTime = Time.time;
					
					Teacher.DetectLight.SetActiveRecursively(true);
					GameFifo.SetFifoScene(1,3);
					
					
				}
				else if(Cmds[0] == "CHKJUMP")
				{
					Player.TrainingMode = 1;
					
					TrainingResule = 0;
					TrainingStep = enumTrainingStep.CheckJump;
					TrainingWaitTime = Time.time;
				
					GameFifo.SetFifoScene(1,4);
					
				}
				else if(Cmds[0] == "CHKTHROW")
				{
					Player.TrainingMode = 2;
					
					Player.UpdateProcess("Ready");
					TrainingResule = Player.Player.GetThrowJumpHighResule();
					
					TrainingResule = 0;
					
					TrainingStep = enumTrainingStep.CheckThrow;
					TrainingWaitTime = Time.time;
					
					GameFifo.SetFifoScene(1,5);
				}
				else if(Cmds[0] == "CHKFULL")
				{
					Player.TrainingMode = 3;
					
					TrainingResule = Player.Player.GetThrowJumpHighResule();
					
					TrainingResule = 0;
					
					TrainingStep = enumTrainingStep.CheckFull;
					TrainingWaitTime = Time.time;
					
					GameFifo.SetFifoScene(1,2);
				}
				else if(Cmds[0] == "PASSCMD")
				{
					// PASSCMD sets TrainingMode 4, the mode the checks set on success, without
					// running a check.
					Player.TrainingMode = 4;
					
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else
				{
					// Unknown commands, SUB label lines among them, do nothing.
					TrainingStep = enumTrainingStep.GetCmd;
				}
			}
			else if(TrainingStep == enumTrainingStep.GetCmd)
			{
				// Running past the last line ends training through the End step.
				if(TrainingIndex >= TrainingCmds.Count)
				{
					GameStep = enumGameStep.End;
					return;
				}

				TrainingCmd = (string)TrainingCmds[TrainingIndex];
				
				// The completion achievement is counted only when this exact text is fetched from
				// that script position.
				if(TrainingCmd.Equals("MSGSLOW\t恭喜你过关了!") && TrainingIndex==142)
				{
					AchievementManager.AddVarCount("finish teaching mode",1);
					
					if(GameFifo.UserInfo.UserID != String.Empty)
						MAchivementUIManager.GetSingleAchievement();
				}
				
				// The index moves on before the command runs, so a jump inside RunCmd overrides
				// it.
				TrainingIndex++;
				TrainingStep = enumTrainingStep.RunCmd;
			}
			else if(TrainingStep == enumTrainingStep.WaitMsg)
			{
				if(GUITextProcess.IsTextEnd)
				{
					TrainingStep = enumTrainingStep.GetCmd;
				}
			}
			else if(TrainingStep == enumTrainingStep.WaitTime)
			{
				// WAIT ends on its time or on an Enter.
				if(Time.time >= TrainingWaitTime || IsPlayerConform)
				{
					TrainingStep = enumTrainingStep.GetCmd;
				}	
			}
			else if(TrainingStep == enumTrainingStep.Conform)
			{
				if(IsPlayerConform)
				{
					TrainingStep = enumTrainingStep.GetCmd;
				}	
			}
			else if(TrainingStep == enumTrainingStep.CheckPos)
			{
				// Keys G and F have the same effect as GoodPos and WrongPos device messages.
				if(Input.GetKeyDown(KeyCode.G))
				{
					Message = "GoodPos";
				}
				
				if(Input.GetKeyDown(KeyCode.F))
				{
					Message = "WrongPos";
				}
				
				if(Message == "GoodPos")
				{
					Teacher.DetectLight.SetActiveRecursively(false);
					Player.TrainingMode=4;
					TrainingResule = 1;
					// A pass counts as 1, or as 3 when an ERR sound has played since the last
					// CLEAR.
					if(TrainingErrCount > 0)
					{
						TrainingResule = 3;
					}
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Message == "WrongPos")
				{
					Teacher.DetectLight.SetActiveRecursively(false);
					TrainingResule = 2;
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Message.IndexOf("Pos:") >= 0)
				{
					// Reports containing Pos: are logged and kept, so they still reach the player;
					// any other message is dropped.
					Debug.LogWarning("CheckPos Cmd : " + Message);
				}
				else
					Message = string.Empty;
				
			}
			else if(TrainingStep == enumTrainingStep.CheckJump)
			{
				// Ready passes the jump check and is sent straight to the player; WrongThrow fails
				// the check.
				if(Input.GetKeyDown(KeyCode.G))
				{
					Message = "Ready";
				}
				
				if(Input.GetKeyDown(KeyCode.F))
				{
					Message = "WrongThrow";
				}
				
				if(Message == "Ready")
				{
					TrainingResule = 1;
					if(TrainingErrCount > 0)
					{
						TrainingResule = 3;
					}
					TrainingStep = enumTrainingStep.GetCmd;
					
					Players[NowPlayerIndex].Player.UpdateProcess(Message);
					Player.TrainingMode = 4;
				}
				else if(Message == "WrongThrow")
				{
					Message = string.Empty;
					TrainingResule = 2;
					TrainingStep = enumTrainingStep.GetCmd;
				}
				else if(Message.IndexOf("Pos:") >= 0)
				{
					Debug.LogWarning("CheckJump Cmd : " + Message);
				}
				else
					Message = string.Empty;
			}
			else if(TrainingStep == enumTrainingStep.CheckThrow)
			{
				if(Input.GetKeyDown(KeyCode.G))
				{
					Message = "Throw";
				}
				
				// Any message containing Throw is passed on as Throw and others are dropped; the
				// check passes when the player reports a throw result above 0.
				if(Message.IndexOf("Throw") >= 0 || Message == "WrongThrow")
				{
					Message = "Throw";
				}
				else
					Message = string.Empty;
				
				TrainingResule = Player.Player.GetThrowJumpHighResule();
				if(TrainingResule > 0)
				{
					TrainingResule = 1;
					if(TrainingErrCount > 0)
					{
						TrainingResule = 3;
					}
					
					TrainingStep = enumTrainingStep.GetCmd;
					
					Player.TrainingMode = 4;
				}
			}
			else if(TrainingStep == enumTrainingStep.CheckFull)
			{
				// CHKFULL keeps the raw result, so FULLGOTO picks its label by that value.
				TrainingResule = Player.Player.GetThrowJumpHighResule();
				if(TrainingResule > 0)
				{
					TrainingStep = enumTrainingStep.GetCmd;
				}
			}
			
			// While Playing with TrainingMode 0 or 4, Ready and throw messages are dropped before
			// reaching the player; in Standby every message goes through.
			if(GameStep == enumGameStep.Playing)
			{
				if(Player.TrainingMode == 0 || Player.TrainingMode == 4)
				{
					if(Message == "Ready")
						Message = string.Empty;
					else if(Message == "WrongThrow")
						Message = string.Empty;
					else if(Message.IndexOf("Throw") >= 0)
						Message = string.Empty;
				}
				
				Players[NowPlayerIndex].Player.UpdateProcess(Message);
			}
			else
				Players[NowPlayerIndex].Player.UpdateProcess(Message);
		}
		else if(GameStep == enumGameStep.End)
		{
			// Training end hides the text and sends id 4 with score 99 to the server;
			// ChallengeThred then moves to ShowGift or ShowEnd.
			GameStep = enumGameStep.EndWait;
			GUITextProcess.Hide();
			
			StartCoroutine(ChallengeThred(4, 99));
		}
		else if(GameStep == enumGameStep.EndWait)
		{
			// The player keeps updating with no input while the server answers and while the gift
			// shows.
			Players[NowPlayerIndex].Player.UpdateProcess(string.Empty);
		}
		else if(GameStep == enumGameStep.ShowGift)
		{
			Players[NowPlayerIndex].Player.UpdateProcess(string.Empty);
			
			if(IsConform)
			{
				GameStep = enumGameStep.ShowEnd;
			}
		}
		else if(GameStep == enumGameStep.ShowEnd)
		{
			// ShowEnd in training goes straight to the main menu, which destroys this root.
			ExitToMainMenu();
		}
	}
	
	//------------------------------------Unilti--------------------------
	void UpdateThrowBalls()
	{
		// Tidies ThrowBalls each frame: expires grounded balls, moves dead ones to ThrowDieBalls,
		// destroys flagged ones, and sets IsLastBallOnGround when every remaining ball is on a
		// collider, which also holds with none.
		int OnColliderCount = 0;
		
		foreach(BallData ball in ThrowBalls)
		{
			if(ball.Status == BallStatus.Destory)
			{
				ThrowBalls.Remove(ball);
				
				GameObject.DestroyObject(ball.gameObject);
				
				Debug.LogWarning("Destroy Basketball....");
				// Removing from an ArrayList inside foreach invalidates the enumerator, so the
				// loop stops after one removal; further balls are handled on later frames.
				break;
			}
			else if(ball.Status == BallStatus.Die)
			{
				ThrowDieBalls.Add(ball);
				
				ThrowBalls.Remove(ball);
				break;
			}
			else if(ball.Status == BallStatus.Ground && Time.time > ball.WaitTime)
			{
				// A grounded ball dies once its WaitTime has passed, with both particle effects
				// turned off.
				ball.Status = BallStatus.Die;
				
				ball.SetParticleEnable(1,false);
				ball.SetParticleEnable(2,false);
			}
			
			if(ball.IsOnCollider)
				OnColliderCount++;
		}
		
		foreach(BallData ball in ThrowDieBalls)
		{
			Vector3 pos = ball.gameObject.transform.position;
			
			// Dead balls are destroyed once they fall below y = -10, one per frame.
			if(pos.y < -10)
			{
				ThrowDieBalls.Remove(ball);
				
				GameObject.DestroyObject(ball.gameObject);
				
				Debug.LogWarning("Destroy Basketball....");
				break;
			}
		}
		
		if(ThrowBalls.Count == OnColliderCount)
			IsLastBallOnGround = true;
		
	}
	
	/// <summary>
	/// Reads one command per frame unless paused: mode 4 uses UIProcess.FifoCmd, other modes the
	/// current device. Back opens the pause menu, Enter sets IsPlayerConform, and outside mode 5
	/// the device messages go to the players.
	/// </summary>
	public void DetectCommand()
	{
		if(IsGamePause)
			return;
		
		string Message = UIProcess.FifoCmd;
		
		if(GameMode != 4)
			Message = GameFifo.Devices[NowPlayerIndex].FifoMessage;
		
		if(Message == "Back")
		{
			// Because the method returns early while paused, Back can only pause; resuming goes
			// through ChooseButton.
			if(!IsGamePause)
				PauseGame();
			return;
		}
		
		if(Message == "Enter")
		{
			IsPlayerConform = true;
		}

		if(GameStep == enumGameStep.None)
		{
			return;
		}
		
		// Mode 4 feeds each player from its own device; mode 5 is skipped because UpdateTraining
		// feeds the player itself.
		if(GameMode == 4)
		{
			Players[1].Player.UpdateProcess(GameFifo.Devices[1].FifoMessage);
			Players[2].Player.UpdateProcess(GameFifo.Devices[2].FifoMessage);
		}
		else if(GameMode != 5)
			Players[NowPlayerIndex].Player.UpdateProcess(GameFifo.Devices[NowPlayerIndex].FifoMessage);

	}
	
	/// <summary>
	/// Static entry for UI buttons; it does nothing until an instance exists.
	/// </summary>
	public static void ChooseButton(int index)
	{
		if(Me == null)
		{
			return;
		}
		
		ButtonIndex = index;
		Me.ChooseButton();
	}
	
	/// <summary>
	/// Blocks a nested ChooseButton call while one is running.
	/// </summary>
	private bool IsButtonPushing = false;
	
	/// <summary>
	/// Ignored while a device, message or loading screen is open. In the pause menu 0 resumes, 1
	/// restarts, 2 goes to the main menu and 3 exits; on the End menu 0 restarts, 1 exits and 2
	/// goes to the main menu; elsewhere any button confirms the current screen.
	/// </summary>
	public void ChooseButton()
	{
		if(DeviceProcess.IsEnabled || MessageProcess.IsEnabled || LoadingProcess.IsEnabled)
			return;
		
		if(IsButtonPushing)
			return;
		
		IsButtonPushing = true;
		
		SoundProcess.SoundPlay(SoundType.Sound1,"voc_menu_select");

		if(IsGamePause)
		{
			if(ButtonIndex == 0)
			{
				PauseGame();
			}
			else if(ButtonIndex == 1)
			{
				RestartGame(1);
			}
			else if(ButtonIndex == 2)
			{
				ExitToMainMenu();
			}
			else if(ButtonIndex == 3)
			{	
				ExitGame();
			}
		}
		else if(GameStep == enumGameStep.ShowEnd)
		{
			if(ButtonIndex == 0)
			{
				RestartGame(1);
			}
			else if(ButtonIndex == 1)
			{
				ExitGame();
			}
			else if(ButtonIndex == 2)
			{
				ExitToMainMenu();
			}
		}
		else
		{
			IsConform = true;
		}
		
		IsButtonPushing = false;
	}
	
	/// <summary>
	/// Hides messages, stops sound and resets the time scale before UIProcess restarts with the
	/// given index.
	/// </summary>
	public void RestartGame(int index)
	{
		GamingMessage.Hide();
		SoundProcess.SoundStopAll();
		
		Time.timeScale = 1;
		UIProcess.RestartGame(index);
	}

	/// <summary>
	/// Toggles pause only in StartWait, Standby, Playing and ShowRanking and ignores it elsewhere.
	/// Pausing shows the pause menu and puts both devices in fifo scene 1; resuming hides the UI
	/// and sets scene 0.
	/// </summary>
	private void PauseGame()
	{
		if(GameStep != enumGameStep.StartWait && GameStep != enumGameStep.Standby &&
		   GameStep != enumGameStep.Playing && GameStep != enumGameStep.ShowRanking)
		   return;

		IsGamePause = !IsGamePause;
		
		if(IsGamePause)
		{
			UIProcess.ChangeMenu(UIMenuType.Pause);
			GameFifo.SetFifoScene(1,1);
			GameFifo.SetFifoScene(2,1);
		}
		else 
		{
			UIProcess.Hide();
			GameFifo.SetFifoScene(1,0);
			GameFifo.SetFifoScene(2,0);
			
			Time.timeScale = 1;
		}
	}
	
	/// <summary>
	/// Stops sound and resets the time scale before GlobalSetting.ExitGame.
	/// </summary>
	public void ExitGame()
	{
		SoundProcess.SoundStopAll();
		Time.timeScale = 1;
		GlobalSetting.ExitGame();
	}
	
	/// <summary>
	/// Tears down the session through Hide, then opens the main menu.
	/// </summary>
	public void ExitToMainMenu()
	{
		Hide();
		UIProcess.ChangeMenu(UIMenuType.MainMenu);
	}

	/// <summary>
	/// Always loads the stored top record, but loads the five ranking entries only when they were
	/// saved today, then stamps today. On a new day the arrays keep their current contents, which
	/// are zeros and empty names at first start.
	/// </summary>
	void ReadPlayerPref()
	{
		// Today as one integer, year*10000 + month*100 + day, so different days compare unequal
		// and later days compare larger.
		int nowDate = System.DateTime.Today.Year * 10000 + System.DateTime.Today.Month * 100 + System.DateTime.Today.Day;
		
		RecordScoreDate = PlayerPrefs.GetInt("RecordScoreDate", 0);
		RecordTopScore = PlayerPrefs.GetInt("RecordTopScore", 0);
		RecordTopName = PlayerPrefs.GetString("RecordTopName", string.Empty);
		
		if (RecordScoreDate == nowDate)
		{
			for (int i = 0; i < RecordScores.Length; i++)
			{
				RecordScores[i] = PlayerPrefs.GetInt("RecordScore" + i, 0);
				RecordNames[i] = PlayerPrefs.GetString("RecordName" + i, string.Empty);
			}
		}
		
		RecordScoreDate = nowDate;
	}
	
	/// <summary>
	/// First raises the top record from the current player, then saves the date, top record and all
	/// five entries and forces a write with Save.
	/// </summary>
	void WritePlayerPref()
	{
		if (RecordTopScore < Players[NowPlayerIndex].GameScore)
		{
			RecordTopScore = Players[NowPlayerIndex].GameScore;
			RecordTopName = Players[NowPlayerIndex].Name;
		}
		
		PlayerPrefs.SetInt("RecordScoreDate", RecordScoreDate);
		PlayerPrefs.SetInt("RecordTopScore", RecordTopScore);
		PlayerPrefs.SetString("RecordTopName", RecordTopName);
		
		for(int i = 0; i < RecordScores.Length; i ++)
		{
			PlayerPrefs.SetInt("RecordScore" + i, RecordScores[i]);
			PlayerPrefs.SetString("RecordName" + i, RecordNames[i]);
		}

		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Inserts a player's score into the descending top five and records its place in
	/// NowRecordRanking, or -1 if it doesn't place, then saves. A score of 0 is never ranked and
	/// saves nothing.
	/// </summary>
	void CalculateRanking(int PlayerIndex)
	{
		int Score = Players[PlayerIndex].GameScore;
		string Name = Players[PlayerIndex].Name;
	
		Players[PlayerIndex].NowRecordRanking = -1;
		
		if(Score == 0)
			return;
		
		for (int i = 0; i < RecordScores.Length; i++)
		{
			// The first entry the score matches or beats takes the new score, so ties put the
			// newer score first: [30, 20, 20, 10, 0] with 20 gives place 1 and [30, 20, 20, 20,
			// 10], and the last entry falls off.
			if (Score >= RecordScores[i])
			{
				Players[PlayerIndex].NowRecordRanking = i;
				
				for (int j = RecordScores.Length - 1; j > i; j--)
				{
					RecordScores[j] = RecordScores[j - 1];
					RecordNames[j] = RecordNames[j - 1];
				}
				
				RecordScores[i] = Score;
				RecordNames[i] = Name;
				// The other player's place (mode 2 ranks both) moves down with its entry, or drops out.
				PlayerData Other = Players[3 - PlayerIndex];
				// If player 1 was at place 2 and player 2 is inserted at place 1, player 1 becomes
				// 3; had player 1 been at place 4, it would become -1.
				if(Other.NowRecordRanking >= i)
					Other.NowRecordRanking = Other.NowRecordRanking < RecordScores.Length - 1 ? Other.NowRecordRanking + 1 : -1;
				break;
			}
		}
		
		// Saved even when the score didn't place, since WritePlayerPref also stores the date and
		// the top record.
		WritePlayerPref();
	}
	
	/// <summary>
	/// Only beats an existing record above 0; a first record is set at ShowResult instead, without
	/// raising IsOverScore.
	/// </summary>
	void CheckTopScore()
	{
		if (RecordTopScore > 0 && Players[NowPlayerIndex].GameScore > RecordTopScore)
		{
			RecordTopScore = Players[NowPlayerIndex].GameScore;
			RecordTopName = Players[NowPlayerIndex].Name;
			IsOverScore = true;
		}
	}
	
	/// <summary>
	/// Sends an id and score to the server and waits for the reply. A non-empty item key on success
	/// opens the gift screen; otherwise id 4 (training) goes to ShowEnd and any other id to
	/// CheckAchievement.
	/// </summary>
	IEnumerator ChallengeThred(int id, int score)
	{
		// The result is reset first, so a Succeed left from an earlier call isn't read.
		ServerProcess.ServerResult = enumServerResult.None;
		yield return StartCoroutine(ServerProcess.ChallengeThred(id, score));

		string itemkey = string.Empty;
		
		if(ServerProcess.ServerResult == enumServerResult.Succeed)
		{
			itemkey = ServerProcess.ChallengeItemKey;
		}

		if(itemkey != string.Empty)
		{
			GameStep = enumGameStep.ShowGift;

			UIProcess.ChangeMenu(UIMenuType.ResultGift);
			UIProcess_ResultGift.SetGift(itemkey);
			
			SoundProcess.SoundPlay(SoundType.Sound2,"voc_guide_right");
		}
		else
		{
			if(id == 4)
			{
				GameStep = enumGameStep.ShowEnd;
			}
			else
			{
				GameStep = enumGameStep.CheckAchievement;
			}
		}
	}


}

/*
 * Drives a character's animations and the phone it holds from a small table of named actions.
 * Start fills the table, sets the layer and wrap mode of every clip it names, attaches the ball
 * light to the phone in the dominant hand and enters the Standing state. setStateAction switches
 * to a lasting state and shows or hides the phones. setAction plays a one-off action and, when
 * that action names a follow-up, hands back to that state once the clip has run. Each frame,
 * Update turns the two lights toward a point fixed to the main camera.
 */
using UnityEngine;
using System.Collections;

public class TeacherProcess : MonoBehaviour {

	public PlayerData	Player = new PlayerData();
	
	/// <summary>
	/// Actions keyed by ActionName; both setters cast the lookup, so an unknown name fails with a
	/// null reference.
	/// </summary>
	private Hashtable Actions = new Hashtable();
	private PlayerAction NowAction;
	private int NowStateType = 0;
	private string NowAnimationName = string.Empty;

	public GameObject PhoneRight;
	public GameObject PhoneLeft;
	public GameObject BallLight;
	public GameObject DetectLight;

	private Vector3 BallLightPosition = new Vector3(0.0f, 0.0f, 0.0f);
	
	// Use this for initialization
	public void Start () {
		PlayerAction Action = new PlayerAction();
		Action.ActionName = "Standing";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimEND;
		Actions.Add(Action.ActionName, Action);
		
		Action = new PlayerAction();
		Action.ActionName = "Idle";
		Action.LeftActionName = "Idle_Left";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimLoop;
		Actions.Add(Action.ActionName, Action);		

		Action = new PlayerAction();
		Action.ActionName = "Great";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimEND;
		Actions.Add(Action.ActionName, Action);		

		Action = new PlayerAction();
		Action.ActionName = "Jump";
		Action.LeftActionName = "Jump_Left";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimChange;
		Action.NextAction = "Idle";
		Actions.Add(Action.ActionName, Action);		
		
		Action = new PlayerAction();
		Action.ActionName = "Take";
		Action.LeftActionName = "Take_Left";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimLoop;
		Action.NextAction = "Idle";
		Actions.Add(Action.ActionName, Action);
		
		Action = new PlayerAction();
		Action.ActionName = "Full";
		Action.LeftActionName = "Full_Left";
		Action.ActionLayer = 0;
		Action.ActionType = (int)TypePlayerAction.AnimLoop;
		Action.NextAction = "Idle";
		Actions.Add(Action.ActionName, Action);
		
		foreach(PlayerAction AnimInfo in Actions.Values) {
			string animName = AnimInfo.ActionName;
			// For left-handed players, the left variant is the clip set up here instead of the
			// base one, when a left variant is given.
			if(Player.HandType == (int)DominantHand.Left && AnimInfo.LeftActionName != string.Empty) animName = AnimInfo.LeftActionName;
			AnimationState AnimState = animation[animName];
			if(AnimState) {
				AnimState.layer = AnimInfo.ActionLayer;
				// All six actions use layer 0, so every clip here ends up looping; ClampForever
				// would only apply to actions on higher layers.
				if(AnimState.layer == 0) {
					AnimState.wrapMode = WrapMode.Loop;
				} else {
					AnimState.wrapMode = WrapMode.ClampForever;
				}
			} else {
				Debug.LogError("Animation " + animName + " is not found!");
			}
			
			// Alternative clips listed in AnimNames get the same setup, and empty entries are
			// skipped.
			for(int i=0; i < AnimInfo.AnimNames.Length; i++) {
				if(AnimInfo.AnimNames[i] != string.Empty) {
					animName = AnimInfo.AnimNames[i];
					AnimState = animation[animName];
					if(AnimState) {
						AnimState.layer = AnimInfo.ActionLayer;
						if(AnimState.layer == 0) {
							AnimState.wrapMode = WrapMode.Loop;
						} else {
							AnimState.wrapMode = WrapMode.ClampForever;
						}
					} else {
						Debug.LogError("Animation " + animName + " is not found!");
					}
				}
			}
		}

		if(Player.HandType == (int)DominantHand.Left) {
			BallLight.transform.parent = PhoneLeft.transform;
			BallLight.transform.localPosition = Vector3.zero;
		} else {
			BallLight.transform.parent = PhoneRight.transform;
			BallLight.transform.localPosition = Vector3.zero;
		}

		setStateAction("Standing");
	}
	
	// Change Action
	public void setAction(string sAnimName) {
		if(NowAnimationName != string.Empty && animation.IsPlaying(NowAnimationName)) {
			animation.Stop(NowAnimationName);
		}
		
		NowAction = (PlayerAction)Actions[sAnimName] ;
		
		// With more than one alternative, GetAnimNameIndex picks which to play; the left-hand
		// check comes after it, so here a left variant takes precedence over that pick.
		if(NowAction.AnimNames.Length > 1) {
			sAnimName = NowAction.AnimNames[NowAction.GetAnimNameIndex()];
		}
		if(Player.HandType == (int)DominantHand.Left && NowAction.LeftActionName != string.Empty) sAnimName = NowAction.LeftActionName;
		
		AnimationState AnimState = animation[sAnimName];
		if(AnimState == null) {
			Debug.LogError("setAction : " + sAnimName + " not found!");
			return;
		}
		
		AnimState.speed = NowAction.PlaySpeed;
		animation.CrossFade(sAnimName, 0.2f);	
		
		// Queues the follow-up state, e.g. Jump then Idle, for when the action's clip has played.
		if(NowAction.NextAction != string.Empty) {
			StartCoroutine(NextStateAction(sAnimName, NowAction.NextAction));
		}
	}
	
	IEnumerator NextStateAction(string sAnimName, string sNextName) {
		// Waits for one pass of the clip at its set speed: a 1.2 second clip at speed 2 waits 0.6
		// seconds.
		yield return new WaitForSeconds(animation[sAnimName].length / animation[sAnimName].speed);
		// Not when another action has taken over meanwhile.
		if(animation.IsPlaying(sAnimName)) {
			setStateAction(sNextName);
		}
	}
	
	// Change State Action
	public void setStateAction(string sAnimName) {
		PlayerAction Action = (PlayerAction)Actions[sAnimName];
		NowStateType = Action.ActionType;
		// End-type states such as Standing and Great hide both phones and keep the base clip name;
		// other states show only the phone in the dominant hand.
		if(NowStateType == (int)TypePlayerAction.AnimEND) {
			PhoneRight.SetActiveRecursively(false);
			PhoneLeft.SetActiveRecursively(false);
		} else if(Player.HandType == (int)DominantHand.Left && Action.LeftActionName != string.Empty) {
			sAnimName = Action.LeftActionName;
			PhoneRight.SetActiveRecursively(false);
			PhoneLeft.SetActiveRecursively(true);
		} else {
			PhoneRight.SetActiveRecursively(true);
			PhoneLeft.SetActiveRecursively(false);
		}
		// Unlike setAction, the AnimNames pick comes after the left-hand substitution here and so
		// overrides it.
		if(Action.AnimNames.Length > 1) {
			sAnimName = Action.AnimNames[Action.GetAnimNameIndex()];
		}
		AnimationState AnimState = animation[sAnimName];
		if(AnimState == null) {
			Debug.LogError(gameObject.name + " animation no found! name= " + sAnimName);
			return;
		}
		AnimState.speed = Action.PlaySpeed;
		animation.CrossFade(sAnimName, 0.2f);
	}

	void Update() {
		if (BallLight != null) {
			// BallLightPosition is a point in camera space; at the zero vector it is the camera's
			// own position.
			Vector3 dest = MainProcess.Cam.gameObject.transform.TransformPoint(BallLightPosition);
			BallLight.transform.LookAt(dest);
			DetectLight.transform.LookAt(dest);
		}
	}
}

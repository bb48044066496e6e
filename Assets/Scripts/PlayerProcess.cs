using UnityEngine;
using System.Collections;
using System.Globalization;

/// <summary>
/// The player's avatar: takes the balls of its socket and throws them at its hoop. Phone messages:
/// "Ready" takes a ball, "Throw:&lt;offset&gt;" throws it with the jump-timing offset (plain "Throw"
/// is offset 0), "WrongThrow" throws it as a wrong throw (99).
/// </summary>
public class PlayerProcess : MonoBehaviour {

	public PlayerData	Player;
	public Transform	LaunchPostion;
	public Transform	LaunchPostionLeft;
	public Transform	LaunchPostionRight;
	public BallData		NowBall;
	public int			TrainingMode = 0;

	private Hashtable Actions = new Hashtable();
	private PlayerAction NowAction;
	private float NextActionTime;
	private int SocketIndex;
	private int TakeCount;

	void Awake () {
		AddAction("Standing", string.Empty, TypePlayerAction.AnimEND, string.Empty);
		AddAction("Idle", "Idle_Left", TypePlayerAction.AnimLoop, string.Empty);
		AddAction("Take", "Take_Left", TypePlayerAction.AnimLoop, string.Empty);
		AddAction("Jump", "Jump_Left", TypePlayerAction.AnimChange, "Idle");
		AddAction("Win", string.Empty, TypePlayerAction.AnimEND, string.Empty);
		AddAction("Lose", string.Empty, TypePlayerAction.AnimEND, string.Empty);
	}

	void AddAction(string sName, string sLeftName, TypePlayerAction Type, string sNext) {
		PlayerAction Action = new PlayerAction();
		Action.ActionName = sName;
		Action.LeftActionName = sLeftName;
		Action.ActionType = (int)Type;
		Action.NextAction = sNext;
		Actions.Add(sName, Action);
	}

	/// <summary>
	/// Back to the first rack of this player's mode: sockets 1-5 in modes 1-3, 6 or 7 (player 1 or
	/// 2) in mode 4, 8 in mode 5.
	/// </summary>
	public void Initlize() {
		SocketIndex = 0;
		if(MainProcess.GameMode == 4) SocketIndex = 4 + Player.ID;
		if(MainProcess.GameMode == 5) SocketIndex = 7;
		TakeCount = 0;
		NowBall = null;
		StopAllCoroutines();
		MoveToSocket();
		setStateAction("Standing");
	}

	void MoveToSocket() {
		transform.position = MainProcess.BallSockets[SocketIndex].Postion;
		transform.LookAt(new Vector3(Player.LookTargetPosition.x, transform.position.y, Player.LookTargetPosition.z));
	}

	public void UpdateProcess(string Message) {
		if(MainProcess.GameStep != enumGameStep.Playing || Message == string.Empty) return;
		if(Message == "Ready") {
			TakeBall();
		} else if(Message == "WrongThrow") {
			Player.ThrowJumpHigh = 99;
			ThrowBall();
		} else if(Message.StartsWith("Throw")) {
			float Offset = 0;
			float.TryParse(Message.Substring(5).Trim(':', ' '), NumberStyles.Float, CultureInfo.InvariantCulture, out Offset);
			Player.ThrowJumpHigh = Offset;
			ThrowBall();
		}
	}

	void TakeBall() {
		// Modes 1-3 have five balls a rack; modes 4 and 5 refill theirs.
		if(NowBall != null || (MainProcess.GameMode < 4 && TakeCount >= 5)) return;
		NowBall = MainProcess.BallSockets[SocketIndex].TakeBall(LaunchPostion);
		if(NowBall == null) return;
		TakeCount++;
		setStateAction("Take");
	}

	/// <summary>
	/// Aimed at the hoop with the socket's horizontal speed; the vertical speed follows from the
	/// height and distance under gravity 9.81, stepped every fixedDeltaTime. The timing offset shortens (early) or lengthens (late)
	/// the throw by a quarter of itself; outside GetThrowJumpHighResule's good bands (|offset| over
	/// 0.075, or 99) the ball also goes xLeftVel to the left or xRightVel to the right and misses.
	/// </summary>
	void ThrowBall() {
		if(NowBall == null) return;
		BallSocket Socket = MainProcess.BallSockets[SocketIndex];
		BallData Ball = NowBall;
		NowBall = null;
		Vector3 Dir = Player.LookTargetPosition - LaunchPostion.position;
		float High = Dir.y;
		Dir.y = 0;
		float FlyTime = Dir.magnitude / Socket.zVel;
		Dir.Normalize();
		float Offset = Mathf.Clamp(Player.ThrowJumpHigh, -0.2f, 0.2f);
		Vector3 Vel = Dir * Socket.zVel * (1 - Offset * 0.25f) + Vector3.up * (High / FlyTime + 4.905f * (FlyTime + Time.fixedDeltaTime));
		if(Offset > 0.075f) Vel -= Vector3.Cross(Vector3.up, Dir) * Socket.xLeftVel;
		if(Offset < -0.075f) Vel += Vector3.Cross(Vector3.up, Dir) * Socket.xRightVel;
		Ball.Status = BallStatus.Throw;
		Ball.PlayerID = Player.ID;
		Ball.rigidbody.useGravity = true;
		Ball.rigidbody.detectCollisions = true;
		Ball.rigidbody.velocity = Vel;
		MainProcess.AddThrowBall(Ball);
		MainProcess.BallCount++;
		setAction("Jump");
		if(MainProcess.GameMode < 4 && TakeCount >= 5 && SocketIndex < 4) StartCoroutine(NextSocket());
	}

	IEnumerator NextSocket() {
		yield return new WaitForSeconds(1.0f);
		SocketIndex++;
		TakeCount = 0;
		MoveToSocket();
	}

	// Plays an action at once (Jump, Win, Lose); an AnimChange action goes on to its NextAction.
	public void setAction(string sAnimName) {
		PlayAction(sAnimName, 0);
	}

	// Fades into a standing state (Standing, Idle, Take).
	public void setStateAction(string sAnimName) {
		PlayAction(sAnimName, 0.2f);
	}

	void PlayAction(string sAnimName, float FadeTime) {
		NowAction = (PlayerAction)Actions[sAnimName];
		if(Player.HandType == (int)DominantHand.Left && NowAction.LeftActionName != string.Empty) sAnimName = NowAction.LeftActionName;
		AnimationState AnimState = animation[sAnimName];
		if(AnimState == null) {
			Debug.LogError(gameObject.name + " animation no found! name= " + sAnimName);
			return;
		}
		AnimState.layer = NowAction.ActionLayer;
		AnimState.speed = NowAction.PlaySpeed;
		AnimState.wrapMode = NowAction.ActionType == (int)TypePlayerAction.AnimLoop ? WrapMode.Loop : WrapMode.ClampForever;
		if(FadeTime > 0) {
			animation.CrossFade(sAnimName, FadeTime);
		} else {
			animation.Play(sAnimName);
		}
		NextActionTime = Time.time + AnimState.length / NowAction.PlaySpeed;
	}

	void Update() {
		if(NowAction != null && NowAction.ActionType == (int)TypePlayerAction.AnimChange && Time.time >= NextActionTime) {
			setStateAction(NowAction.NextAction);
		}
	}

	public void SetVisabled(bool IsVisabled) {
		gameObject.SetActiveRecursively(IsVisabled);
	}

	/// <summary>
	/// Called on each score. In PK the scorer's item (ItemType 1-4) plays its clip, named as the
	/// item's prefab, on the opponent's goal, which got Item01's clips in SetBasketballGoal.
	/// </summary>
	public void UseItem() {
		if(MainProcess.GameMode != 4 || Player.Opponent == null || Player.ItemType == 0) return;
		Player.Opponent.BasketballGoal.animation.Play("Item" + Player.ItemType.ToString("00"));
	}
}

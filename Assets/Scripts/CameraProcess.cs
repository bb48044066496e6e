using UnityEngine;

/// <summary>
/// The game camera ("GameCamera"). Its prefab pose is the menu view; during a game it glides to the
/// pose of the step: in front of the player at Start and End, behind the player looking at the hoop
/// while playing. FadeIn/FadeOut fade a black full-screen texture in real time.
/// </summary>
public class CameraProcess : MonoBehaviour {

	public Texture2D FadeTexture;
	public float MoveSpeed = 2.0f;

	private enumCameraStep NowStep = enumCameraStep.None;
	private PlayerProcess NowPlayer;
	private Vector3 HomePosition;
	private Quaternion HomeRotation;
	private float FadeFrom = 0, FadeTo = 0, FadeStart = 0, FadeTime = 0;

	public static void Init() {
		GameObject obj = GameObject.Find("GameCamera");
		if(!obj) {
			obj = (GameObject)Instantiate(Resources.Load("PrefabScene/GameCamera"));
			obj.name = "GameCamera";
		}
	}

	void Awake() {
		HomePosition = transform.position;
		HomeRotation = transform.rotation;
	}

	public void SetCameraStep(enumCameraStep step) {
		SetCameraStep(step, null);
	}

	/// <summary>
	/// None puts the camera back to the menu view at once. Menu glides back to it and fades the
	/// screen in again, since the result screens follow the end's FadeOut.
	/// </summary>
	public void SetCameraStep(enumCameraStep step, PlayerProcess player) {
		NowStep = step;
		NowPlayer = player;
		if(step == enumCameraStep.None) {
			transform.position = HomePosition;
			transform.rotation = HomeRotation;
		} else if(step == enumCameraStep.Menu) {
			FadeIn(1.0f);
		}
	}

	void Update() {
		if(NowStep == enumCameraStep.None) return;
		Vector3 Pos = HomePosition;
		Quaternion Rot = HomeRotation;
		if(NowPlayer != null && NowStep != enumCameraStep.Menu) {
			Vector3 p = NowPlayer.transform.position;
			Vector3 f = NowPlayer.transform.forward;
			Vector3 Target = NowPlayer.Player.LookTargetPosition;
			// In PK the camera looks between the two players and their goals.
			if(MainProcess.GameMode == 4) {
				p.x = 1.85f;
				Target.x = 1.85f;
			}
			Vector3 Look = p + Vector3.up * 1.2f;
			if(NowStep == enumCameraStep.Playing) {
				Pos = p - f * 4.0f + Vector3.up * 2.6f;
				Look = Target;
			} else if(NowStep == enumCameraStep.Start) {
				Pos = p + f * 5.0f + Vector3.up * 2.0f;
			} else {
				Pos = p + f * 3.0f + Vector3.up * 1.6f;
			}
			Rot = Quaternion.LookRotation(Look - Pos);
		}
		float t = Mathf.Clamp01(Time.deltaTime * MoveSpeed);
		transform.position = Vector3.Lerp(transform.position, Pos, t);
		transform.rotation = Quaternion.Slerp(transform.rotation, Rot, t);
	}

	// Black to clear over t seconds.
	public void FadeIn(float t) {
		SetFade(1, 0, t);
	}

	// From the present shade to black over t seconds.
	public void FadeOut(float t) {
		SetFade(FadeAlpha(), 1, t);
	}

	void SetFade(float From, float To, float t) {
		FadeFrom = From;
		FadeTo = To;
		FadeTime = t;
		FadeStart = Time.realtimeSinceStartup;
	}

	float FadeAlpha() {
		if(FadeTime <= 0) return FadeTo;
		return Mathf.Lerp(FadeFrom, FadeTo, (Time.realtimeSinceStartup - FadeStart) / FadeTime);
	}

	void OnGUI() {
		float a = FadeAlpha();
		if(a <= 0) return;
		GUI.depth = -1000;
		GUI.color = new Color(0, 0, 0, a);
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadeTexture);
		GUI.color = Color.white;
	}
}

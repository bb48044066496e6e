/*
 * Builds and hands out the basketballs held by one socket. SetPostionData must run first: it
 * stores the launch velocities, hides the socket unless the game mode and id enable it, and turns
 * the children Ball1 to BallN into physics balls. TakeBall then gives the balls out in rack order,
 * wrapping around. In game modes 4 and 5 it refills each taken slot with a copy that EnableNewBall
 * activates after a staggered delay.
 */
using UnityEngine;
using System.Collections;

public class BallSocket : MonoBehaviour
{
	private BallData[] Balls;
	private int Index;
	public Vector3 Postion;
	public Vector3 NewPostion;
	public float yVel;
	public float zVel;
	public float yVel2;
	public float zVel2;
	public float xLeftVel;
	public float xRightVel;
	private float NewBallTime = 0;
	void Awake ()
	{
		Animation[] m_List = gameObject.GetComponentsInChildren<Animation> ();
		foreach (Animation anim in m_List) {	
			Destroy (anim);
		}
	}
	public void SetPostionData (int id, PlayerData Player, Vector3 pos, float y, float z, float y2, float z2, float xLeft, float xRight)
	{
		Postion = pos;
		yVel = y;
		zVel = z;
		yVel2 = y2;
		zVel2 = z2;
		xLeftVel = xLeft;
		xRightVel = xRight;
		bool IsBallEnabled = false;
		// Modes 4 and 5 use an eight-ball rack of money balls. Mode 4 enables ids 6 and 7, mode 5
		// enables only id 8, and every other mode enables ids up to 5.
		bool IsAddMoneyBall = MainProcess.GameMode == 4 || MainProcess.GameMode == 5;
		if (MainProcess.GameMode == 4) {
			if (id == 6 || id == 7) {
				IsBallEnabled = true;
			}
		} else if (MainProcess.GameMode == 5) {
			if (id == 8) {
				IsBallEnabled = true;
			}
		} else if (id <= 5) {
			IsBallEnabled = true;
		}
		if (IsBallEnabled == false) {
			gameObject.SetActiveRecursively (false);
			return;
		}
		if (IsAddMoneyBall) {
			Balls = new BallData[8];
		} else {
			Balls = new BallData[5];
		}
		for (int k = 1; k <= Balls.Length; k++) {
			var ball = transform.Find ("Ball" + k).gameObject;
			// In money modes every slot is swapped for the player's prefab; otherwise only the
			// last slot is. For example, BallType 3 loads Prefab/Basketball03.
			if (IsAddMoneyBall || (k == Balls.Length)) {
				var type = Player.BallType;
				var newball = (GameObject)Instantiate (Resources.Load ("Prefab/Basketball" + type.ToString ("00")));
				newball.name = ball.name;
				newball.transform.position = ball.transform.position;
				newball.transform.parent = ball.transform.parent;
				DestroyObject (ball);
				ball = newball;
			}
			ball.AddComponent<SphereCollider> ();
			var rg = ball.AddComponent<Rigidbody> ();
			rg.mass = 1;
			rg.drag = 0;
			rg.angularDrag = 0;
			rg.useGravity = true;
			var script = ball.AddComponent<BallData> ();	
			script.FindParticle ();
			script.IsMoneyBall = false;
			if (IsAddMoneyBall) {
				script.IsMoneyBall = true;
			}
			// The last slot's position is kept as the spawn point where TakeBall places refill
			// copies.
			if (k == Balls.Length) {
				NewPostion = ball.transform.position;
				
				if (id <= Balls.Length) {
					script.IsMoneyBall = true;
				}
			}
			Balls [k - 1] = script;
		}
	}

	public BallData TakeBall (Transform LaunchPostion)
	{
		if (Index >= Balls.Length) {
			return null;
		}
		var ball = Balls [Index];
		var IsAddMoneyBall = MainProcess.GameMode == 4 || MainProcess.GameMode == 5;
		// The copy takes the taken ball's slot at once but stays inactive until EnableNewBall
		// turns it on.
		if (IsAddMoneyBall) {
			var newball = (GameObject)Instantiate (ball.gameObject);
			newball.name = ball.gameObject.name;
			newball.transform.position = NewPostion;
			newball.transform.parent = ball.gameObject.transform.parent;
			Balls [Index] = newball.GetComponent<BallData> ();
			newball.SetActiveRecursively (false);
			StartCoroutine (EnableNewBall (newball));
		}
		ball.transform.position = LaunchPostion.transform.position;
		ball.transform.parent = LaunchPostion.parent;
		ball.rigidbody.useGravity = false;
		ball.rigidbody.detectCollisions = false;
		ball.rigidbody.Sleep ();
		ball.gameObject.name = "Basketball";
		ball.Status = BallStatus.Take;
		ball.SetParticleEnable (1, true);
		Index++;
		// Wrapping to 0 means the rack is reused from the first slot after the last ball is taken.
		if (Index >= Balls.Length) {
			Index = 0;
		}
		return ball;
	}

	public IEnumerator EnableNewBall (GameObject obj)
	{
		// Each refill is scheduled 0.5 s after the later of now and the previous refill, so calls
		// at Time.time 10 and 10.1 activate at 10.5 and 11.0.
		var t = NewBallTime + 0.5f;
		if (Time.time > NewBallTime) {
			t = Time.time + 0.5f;
		}
		NewBallTime = t;
		while (t > Time.time) {
			yield return 1;
		}
		obj.SetActiveRecursively (true);		
	}
}

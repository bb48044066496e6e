// Stand-in for the iTween plug-in: tweens done over frames by a component on the target; only the members the game calls.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds an iTween component that waits out any delay and then runs the tween in Update.
/// Only the easetypes linear, easeOutElastic and easeInOutExpo are told apart, and any other eases
/// as easeOutExpo. A looptype of loop ends after one pass, and callback keys such as oncomplete are
/// ignored, unlike in iTween.
/// </summary>
public class iTween : MonoBehaviour
{
	public delegate void StaticEven();
	// Raised when a tween that does not loop ends.
	public static StaticEven sFinishEven;

	string method, ease = "easeoutexpo";
	Hashtable args = new Hashtable();
	bool pingPong, running;
	float time = 1, delay, elapsed;
	Vector3 from, to, moved;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, "moveby", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	// Keys are not case sensitive, as in iTween.
	static void Launch(GameObject target, string method, Hashtable args)
	{
		iTween tw = target.AddComponent<iTween>();
		tw.method = method;
		foreach (DictionaryEntry e in args) tw.args[e.Key.ToString().ToLower()] = e.Value;
		tw.time = tw.Num("time", 1);
		tw.delay = tw.Num("delay", 0);
		if (tw.args.Contains("easetype")) tw.ease = tw.args["easetype"].ToString().ToLower();
		tw.pingPong = "pingpong".Equals(("" + tw.args["looptype"]).ToLower());
	}

	float Num(string key, float def) { return args.Contains(key) ? Convert.ToSingle(args[key]) : def; }
	Vector3 Target(string key, Vector3 v)
	{
		if (args.Contains(key)) return (Vector3)args[key];
		return new Vector3(Num("x", v.x), Num("y", v.y), Num("z", v.z));
	}

	void Update()
	{
		if (delay > 0) { delay -= Time.deltaTime; return; }
		if (!running)
		{
			running = true;
			if (method == "move") { from = transform.position; to = Target("position", from); }
			else if (method == "scale") { from = transform.localScale; to = Target("scale", from); }
			else { from = moved = Vector3.zero; to = Target("amount", from); }
		}
		elapsed += Time.deltaTime;
		float p = time > 0 ? Math.Min(elapsed / time, 1) : 1;
		Vector3 v = from + (to - from) * Ease(p);
		if (method == "move") transform.position = v;
		else if (method == "scale") transform.localScale = v;
		else { transform.Translate(v - moved); moved = v; }
		if (p < 1) return;
		if (pingPong) { Vector3 f = from; from = to; to = f; elapsed = 0; return; }
		Destroy(this);
		if (sFinishEven != null) sFinishEven();
	}

	float Ease(float p)
	{
		if (p >= 1) return 1;
		if (ease == "linear") return p;
		if (ease == "easeoutelastic") return p <= 0 ? 0 : (float)(Math.Pow(2, -10 * p) * Math.Sin((p - 0.075) * 2 * Math.PI / 0.3) + 1);
		if (ease == "easeinoutexpo") { p *= 2; return p < 1 ? (float)(0.5 * Math.Pow(2, 10 * (p - 1))) : (float)(0.5 * (2 - Math.Pow(2, -10 * (p - 1)))); }
		return (float)(1 - Math.Pow(2, -10 * p)); // easeOutExpo, iTween's default
	}
}

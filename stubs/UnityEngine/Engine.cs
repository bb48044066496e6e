// Stand-in for the Unity engine: the player's frame loop, run by a host (the start program or the tests).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public bool done; }
		internal class Invocation { public string method; public float at, repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Stopwatch clock = Stopwatch.StartNew();
		static double lastReal;
		static float fixedLeft;

		// Host settings: real time (start program) or a fixed step as fast as it can (tests).
		public static bool RealTime;
		public static float FrameStep = 1 / 30f;
		public static bool QuitRequested;
		public static List<string> Errors = new List<string>();
		public static string DataPath = System.IO.Path.Combine(Environment.CurrentDirectory, "GameData");

		// The first scene: one object with the given components.
		public static GameObject LoadScene(string name, params Type[] components)
		{
			var go = new GameObject(name, false);
			foreach (Type t in components) go.AddComponent(t);
			go.Enter();
			return go;
		}

		public static void Frame()
		{
			double now = clock.Elapsed.TotalSeconds;
			float dt = RealTime ? (float)Math.Min(now - lastReal, 0.1) : FrameStep;
			lastReal = now;
			Time.frameCount++;
			// In test mode this advances by the fixed frame step rather than by the clock, whereas
			// Unity's realtimeSinceStartup is wall-clock time that ignores the game's pacing.
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			for (fixedLeft += Time.deltaTime; fixedLeft >= Time.fixedDeltaTime; fixedLeft -= Time.fixedDeltaTime)
			{
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.started) { b.started = true; var r = b.Call("Start") as IEnumerator; if (r != null) b.StartCoroutine(r); }
				if (b.enabled && !b.destroyed) b.Call("Update");
			}
			foreach (GameObject g in objects.ToArray())
				if (g.activeSelf) foreach (Component c in g.components.ToArray()) if (!(c is MonoBehaviour)) c.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in Behaviours(false))
				foreach (Invocation i in b.invokes.ToArray())
					if (Time.time >= i.at && !b.destroyed)
					{
						if (i.repeat > 0) i.at += i.repeat; else b.invokes.Remove(i);
						b.Call(i.method);
					}
			foreach (Routine r in routines.ToArray()) if (!r.done && Ready(r)) Step(r);
			routines.RemoveAll(r => r.done);
			Broadcast("LateUpdate");
			GUI.HostBeginFrame();
			// Each behaviour's OnGUI runs only once per frame here, while Unity calls OnGUI
			// several times per frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour b in Behaviours()) { GUI.HostBeginOnGUI(); b.Call("OnGUI"); }
			foreach (var d in doomed.ToArray()) if (d.Value <= Time.time) { doomed.Remove(d); DestroyNow(d.Key); }
			Input.HostEndFrame();
			if (RealTime) { double spare = FrameStep - (clock.Elapsed.TotalSeconds - now); if (spare > 0) Thread.Sleep((int)(spare * 1000)); }
		}

		// Runs frames until the condition holds or the game time runs out; true when it held.
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (!condition())
			{
				if (QuitRequested || Time.realtimeSinceStartup > end) return false;
				Frame();
			}
			return true;
		}
		public static void Run(float seconds) { RunUntil(() => false, seconds); }

		public static void Quit() { Broadcast("OnApplicationQuit"); PlayerPrefs.Save(); }

		// What the screen holds: the active objects showing a texture or a text, then the GUI of the last frame.
		public static string DescribeScreen()
		{
			var sb = new System.Text.StringBuilder();
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeSelf) continue; // Unity 3: an object renders by its own active flag
				Renderer r = g.components.Find(c => c is Renderer) as Renderer;
				TextMesh t = g.components.Find(c => c is TextMesh) as TextMesh;
				string path = g.name;
				for (Transform p = g.transform.parent; p != null; p = p.parent) path = p.name + "/" + path;
				if (r != null && r.enabled && r.material.mainTexture != null) sb.AppendLine("object " + path + " texture " + r.material.mainTexture.name);
				if (t != null && t.text != "" && (r == null || r.enabled)) sb.AppendLine("object " + path + " text \"" + t.text + "\"");
			}
			return sb.Append(GUI.Describe()).ToString();
		}

		static void Broadcast(string method) { foreach (MonoBehaviour b in Behaviours()) b.Call(method); }
		static List<MonoBehaviour> Behaviours(bool enabledOnly = true)
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (g.activeSelf && !g.destroyed)
					foreach (Component c in g.components.ToArray())
					{
						var b = c as MonoBehaviour;
						if (b != null && b.awoken && (b.enabled || !enabledOnly) && !b.destroyed) list.Add(b);
					}
			return list;
		}

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && (m == null || mi.GetParameters().Length > 0)) m = mi;
			return methods[key] = m;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e.ToString());
			Debug.LogError(e);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner };
			r.stack.Push(e);
			owner.routines.Add(r);
			routines.Add(r);
			Step(r);
			return new Coroutine { routine = r };
		}

		static bool Ready(Routine r)
		{
			if (r.owner.destroyed || !r.owner.gameObject.activeSelf) { r.done = true; return false; }
			if (r.wait is WaitForSeconds) return Time.time >= ((WaitForSeconds)r.wait).until;
			if (r.wait is Coroutine) return ((Coroutine)r.wait).routine.done;
			if (r.wait is WWW) return ((WWW)r.wait).isDone;
			return true;
		}

		static void Step(Routine r)
		{
			try
			{
				while (r.stack.Count > 0)
				{
					IEnumerator e = r.stack.Peek();
					if (!e.MoveNext()) { r.stack.Pop(); continue; }
					r.wait = e.Current;
					if (r.wait is WaitForSeconds) ((WaitForSeconds)r.wait).until = Time.time + ((WaitForSeconds)r.wait).seconds;
					if (r.wait is IEnumerator) { r.stack.Push((IEnumerator)r.wait); continue; }
					return;
				}
			}
			catch (Exception ex) { Report(ex); }
			r.done = true;
			r.owner.routines.Remove(r);
		}

		internal static void Destroy(Object o, float t) { doomed.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			var go = o as GameObject;
			if (go == null && o is Transform) go = ((Transform)o).gameObject;
			if (go != null)
			{
				foreach (GameObject g in go.Hierarchy())
				{
					foreach (Component c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
					g.destroyed = g.transform.destroyed = true;
					objects.Remove(g);
				}
				go.transform.Attach(null);
				return;
			}
			var comp = o as Component;
			if (comp != null)
			{
				if (comp is MonoBehaviour && ((MonoBehaviour)comp).awoken) ((MonoBehaviour)comp).Call("OnDestroy");
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				Physics.Unregister(comp);
				return;
			}
			o.destroyed = true;
		}
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { internal Engine.Routine routine; }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

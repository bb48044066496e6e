// Runs the game as the start program does: a fresh load of the engine stand-in and the game's scripts
// (so every static starts new, as in a new process), the first scene, frames on a fast clock, the
// platform stand-in on loopback and the web stand-ins shared by the whole run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using GameHall;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	static int nextPort = 27000 + Environment.ProcessId % 1000 * 20;
	public static readonly WebStandIn Web = StartWeb();
	static Func<string, string> tokens = u => null;

	readonly AssemblyLoadContext context = new AssemblyLoadContext("game", true);
	readonly Assembly engine, scripts;
	public readonly Platform Platform;
	public readonly string DataPath;

	static WebStandIn StartWeb()
	{
		int port = nextPort++;
		var web = new WebStandIn(port, u => tokens(u), "1", "1", "promo.png", "SwitchGame:promo");
		web.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
		return web;
	}

	// user null: nobody logged in; controllers: how many are connected at the start.
	public Game(string user = "player", int controllers = 1, string dataPath = null, int switchResult = 0)
	{
		DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		int port = nextPort++;
		Platform = new Platform(port, user, user == null ? null : "token-" + user, switchResult) { Log = TextWriter.Null };
		Platform.Start();
		tokens = Platform.TokenOf;
		Environment.SetEnvironmentVariable("GAMEFIFO_PORT", "" + port);
		string dir = AppContext.BaseDirectory;
		engine = context.LoadFromAssemblyPath(Path.Combine(dir, "UnityEngine.dll"));
		scripts = context.LoadFromAssemblyPath(Path.Combine(dir, "Assembly-CSharp.dll"));
		context.Resolving += (c, n) => n.Name == "UnityEngine" ? engine : n.Name == "Assembly-CSharp" ? scripts : null;
		Set("UnityEngine.Engine.DataPath", DataPath);
		Set("UnityEngine.Debug.Output", (Action<string>)(s => { }));
		Call("UnityEngine.Engine.LoadScene", "Logo", new[] { Type("LogoProcess"), Type("UnityEngine.AudioSource") });
		for (int i = 1; i <= controllers; i++) Send("connect " + i, 0);
	}

	public Type Type(string name) { return (name.StartsWith("UnityEngine.") ? engine : scripts).GetType(name, true); }

	MemberInfo Member(string path)
	{
		int dot = path.LastIndexOf('.');
		Type t = Type(path.Substring(0, dot));
		return t.GetMember(path.Substring(dot + 1), BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)[0];
	}

	// A static field or property by "Type.Member".
	public object Get(string path)
	{
		MemberInfo m = Member(path);
		return m is FieldInfo ? ((FieldInfo)m).GetValue(null) : ((PropertyInfo)m).GetValue(null);
	}
	public void Set(string path, object value)
	{
		MemberInfo m = Member(path);
		if (m is FieldInfo) ((FieldInfo)m).SetValue(null, value); else ((PropertyInfo)m).SetValue(null, value);
	}
	public object Call(string path, params object[] args)
	{
		int dot = path.LastIndexOf('.');
		MethodInfo m = Type(path.Substring(0, dot)).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(x => x.Name == path.Substring(dot + 1) && x.GetParameters().Length == args.Length);
		return m.Invoke(null, args);
	}
	// An instance member of an object from the game: a field, property or a method with arguments.
	public static object Of(object target, string member, params object[] args)
	{
		const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(member, all);
			if (f != null) return f.GetValue(target);
			PropertyInfo p = t.GetProperty(member, all);
			if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(target);
			MethodInfo m = t.GetMethods(all).FirstOrDefault(x => x.Name == member && x.GetParameters().Length == args.Length);
			if (m != null) return m.Invoke(target, args);
		}
		throw new MissingMemberException(target.GetType().Name, member);
	}

	public static void SetField(object target, string name, object value) { target.GetType().GetField(name).SetValue(target, value); }
	public static object Component(object gameObject, Type type) { return gameObject.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(gameObject, new object[] { type }); }

	public string Is(string path) { return "" + Get(path); }
	public bool Until(Func<bool> condition, float seconds = 30) { return (bool)Call("UnityEngine.Engine.RunUntil", condition, seconds); }
	// Frames until the condition holds, within the game seconds given and at least 2 real seconds, with short
	// real pauses: for what another thread brings (the platform's lines, the servers' answers).
	public bool Within(Func<bool> condition, float seconds = 10)
	{
		var real = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; t < seconds || real.ElapsedMilliseconds < 2000; t += 0.1f, System.Threading.Thread.Sleep(20))
			if (Until(condition, t < seconds ? 0.1f : 0.04f)) return true;
		return false;
	}
	public void Run(float seconds) { Call("UnityEngine.Engine.Run", seconds); }
	public bool Quit { get { return (bool)Get("UnityEngine.Engine.QuitRequested"); } }
	public string Screen() { return (string)Call("UnityEngine.Engine.DescribeScreen"); }
	public string[] Errors() { return ((System.Collections.IEnumerable)Get("UnityEngine.Engine.Errors")).Cast<string>().ToArray(); }

	// A controller's line through the platform; the frames run once it has reached the game (the platform
	// relays it on another thread, and the fast clock could otherwise run past it).
	public void Send(string line, float seconds = 0.5f)
	{
		string[] w = line.Split(' ');
		object device = ((Array)Get("GameFifo.Devices")).GetValue(int.Parse(char.IsDigit(line[0]) ? w[0] : w[1]));
		var queue = (System.Collections.ICollection)Of(device, "Messages");
		string status = w[0] == "connect" ? "Connect" : w[0] == "disconnect" ? "None" : null;
		Platform.Command(line);
		for (int i = 0; i < 2000 && (status != null ? "" + Of(device, "Status") != status : queue.Count == 0); i++) System.Threading.Thread.Sleep(1);
		Run(seconds);
	}
	public void Key(string key, float seconds = 0.3f) { Call("UnityEngine.Input.HostTap", Enum.Parse(Type("UnityEngine.KeyCode"), key)); Run(seconds); }
	public void Click(string text, float seconds = 0.3f) { Call("UnityEngine.GUI.HostClickText", text); Run(seconds); }

	// Start-up to the main menu (the pairing screen closed by a connected controller).
	public Game ToMainMenu()
	{
		Assert.True(Until(() => Is("UIProcess.MenuType") == "MainMenu" && Is("LoadingProcess.LoadingIsClose") == "True" && Is("DeviceProcess.IsEnabled") == "False", 60), "no main menu");
		Run(0.5f);
		return this;
	}

	public void Dispose()
	{
		try { Call("UnityEngine.Engine.Quit"); } catch (Exception) { }
		Platform.Stop();
		context.Unload();
	}
}

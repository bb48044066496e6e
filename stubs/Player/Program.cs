// Stand-in for the Unity player: loads the game's first scene (an object with LogoProcess and an AudioSource),
// runs its frames in real time until Application.Quit, with the game hall stand-ins (platform, game server,
// message server) on this machine. Console lines: see README.md ("Playing from the console").
using System;
using System.Collections.Concurrent;
using System.Threading;
using GameHall;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string user = args.Length > 0 ? args[0] : null;
		int fifoPort = Port("GAMEFIFO_PORT", 17788), webPort = Port("GAMEHALL_WEB_PORT", 17789);
		var platform = new Platform(fifoPort, user, null, args.Length > 1 ? int.Parse(args[1]) : 0);
		var web = new WebStandIn(webPort, platform.TokenOf, "1", "1", "promo.png", "SwitchGame:promo");
		platform.Start();
		web.Start();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + webPort);
		Environment.SetEnvironmentVariable("GAMEFIFO_PORT", "" + fifoPort);

		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); }) { IsBackground = true }.Start();
		Engine.RealTime = true;
		Engine.LoadScene("Logo", typeof(LogoProcess), typeof(AudioSource));
		while (!Engine.QuitRequested)
		{
			string line;
			while (lines.TryTake(out line)) Host(line.Trim(), platform);
			Engine.Frame();
		}
		Engine.Quit();
		web.Stop();
		platform.Stop();
		return 0;
	}

	static int Port(string name, int fallback)
	{
		string v = Environment.GetEnvironmentVariable(name);
		return v != null ? int.Parse(v) : fallback;
	}

	// key K | click TEXT | point X Y | type TEXT | screen | quit; anything else goes to the platform's console.
	static void Host(string line, Platform platform)
	{
		string[] w = line.Split(new[] { ' ' }, 2);
		string rest = w.Length > 1 ? w[1] : "";
		switch (w[0])
		{
			case "key": Input.HostTap((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
			case "click": GUI.HostClickText(rest); break;
			case "point": string[] p = rest.Split(' '); GUI.HostClickPoint(float.Parse(p[0]), float.Parse(p[1])); break;
			case "type": GUI.HostType(rest); break;
			case "screen": Console.Write(Engine.DescribeScreen()); break;
			case "quit": Application.Quit(); break;
			case "": break;
			default: try { platform.Command(line); } catch (Exception e) { Console.WriteLine("? " + e.Message); } break;
		}
	}
}

// Stand-in host for the game hall platform and the game's web servers (not part of the game): starts
// Platform and WebStandIn and feeds the platform the console's commands (listed at the top of Platform.cs).
// Usage: GameHall [port [user [token [switchResult]]]]   port: GAMEFIFO_PORT or 17788; no user when absent.
// The web servers listen on GAMEHALL_WEB_PORT or 17789: start the game with http_proxy=http://127.0.0.1:<that>.
using System;
using System.Threading;

public static class Program
{
	public static void Main(string[] args)
	{
		string env = Environment.GetEnvironmentVariable("GAMEFIFO_PORT");
		int port = args.Length > 0 ? int.Parse(args[0]) : string.IsNullOrEmpty(env) ? 17788 : int.Parse(env);
		Platform platform = new Platform(port, args.Length > 1 ? args[1] : null, args.Length > 2 ? args[2] : null,
			args.Length > 3 ? int.Parse(args[3]) : 0);
		platform.Start();
		string web = Environment.GetEnvironmentVariable("GAMEHALL_WEB_PORT");
		new GameHall.WebStandIn(string.IsNullOrEmpty(web) ? 17789 : int.Parse(web), platform.TokenOf, "1", "1", "promo.png", "SwitchGame:promo").Start();
		Console.WriteLine("game hall platform on 127.0.0.1:" + port);
		for (string line; (line = Console.ReadLine()) != null; ) {
			try { platform.Command(line); } catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		// Without a console (input closed) it keeps serving until it is stopped.
		Thread.Sleep(Timeout.Infinite);
	}
}

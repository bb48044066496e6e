// Stand-in host for the game hall platform (not part of the game): starts Platform and feeds it the
// console's commands (listed at the top of Platform.cs).
// Usage: GameHall [port [user [token [switchResult]]]]   port: GAMEFIFO_PORT or 17788; no user when absent.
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
		Console.WriteLine("game hall platform on 127.0.0.1:" + port);
		for (string line; (line = Console.ReadLine()) != null; ) {
			try { platform.Command(line); } catch (Exception e) { Console.WriteLine("? " + e.Message); }
		}
		// Without a console (input closed) it keeps serving until it is stopped.
		Thread.Sleep(Timeout.Infinite);
	}
}

// Stand-in for the TV-box game hall platform (not part of the game): it pairs the phone controllers,
// relays their messages and knows the logged-in user. It talks with the game's GameFifo over one TCP
// connection on 127.0.0.1, one text line per message.
//
// Game -> platform                         Platform -> game
//   UserInfo2                                UserInfo <user> <token>  ("UserInfo" when nobody is logged in)
//   GetDevList                               DevStatus 1 <status> and DevStatus 2 <status>
//   GetQR <id>                               QR <id> <pairing string>
//   GetRewardPoint                           RewardPoint <points>
//   RefreshToken                             nothing; a new token, which the next UserInfo carries
//   Dev <id> SetAsPlayDev|CloseGame          nothing (printed)
//   Msg <id> LeftHand|RightHand              nothing (printed; a text for that phone)
//   Scene <id> <n>                           nothing (printed; the screen that phone shows)
//   UnsetAllPlayDev, Recharge                nothing (printed)
//   any other line: the promotion's          SwitchResult <n>  (n from the command line, 0 by default;
//   switch-game command                      0 or -1: the game exits, -3/-4: it shows a warning)
// Status: None (not connected), Connect (paired), Preconnect, ONLINE. A change is sent at once as DevStatus.
//
// Console commands (Command):
//   connect <id>            controller 1 or 2 pairs (status Connect)
//   disconnect <id>         it leaves (status None)
//   status <id> <status>    sets any status, e.g. status 1 ONLINE
//   points <n>              sets the platform's reward points
//   <id> <message>          controller id sends <message> (to the game as "Msg <id> <message>"):
//                           Enter, Back, Up, Down, Left, Right, X, Ready, WrongThrow, GoodPos, WrongPos,
//                           Pos:<data>, Throw:<jump timing offset> (e.g. 1 Throw:0.03; |offset| < 0.05 is
//                           a perfect jump, < 0.1 a good one, above 0.075 / below -0.075 too early / late)
// Repeated polls (UserInfo2, GetDevList, GetQR) whose answer has not changed are not printed again.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public class Platform
{
	/// <summary>Every line the game sent; lock it to read it while the game runs.</summary>
	public List<string> Received = new List<string>();
	public TextWriter Log = Console.Out;
	public int RewardPoints;

	readonly int port;
	readonly string user;
	readonly int switchResult;
	string token;
	readonly string[] status = { "None", "None", "None" };
	readonly string[] pairing = new string[3];
	readonly Dictionary<string, string> lastShown = new Dictionary<string, string>();
	readonly object sync = new object();
	TcpListener listener;
	TcpClient game;
	StreamWriter gameWriter;

	public Platform(int port, string user, string token, int switchResult)
	{
		this.port = port;
		this.user = user;
		this.token = user == null ? null : token ?? NewToken();
		this.switchResult = switchResult;
		for (int i = 1; i < 3; i++)
			pairing[i] = "gamehall-pair:" + i + ":" + NewToken().Substring(0, 8);
	}

	static string NewToken() { return Guid.NewGuid().ToString("N"); }

	/// <summary>The user's valid token (a new one after RefreshToken), or null for anyone else.</summary>
	public string TokenOf(string user) { return user != null && user == this.user ? token : null; }

	public void Start()
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Stop();
		lock (sync) game?.Close();
	}

	void Accept()
	{
		try {
			while (true) {
				TcpClient c = listener.AcceptTcpClient();
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		} catch (SocketException) { } catch (ObjectDisposedException) { }
	}

	// One game at a time: a new connection replaces the old one.
	void Serve(TcpClient c)
	{
		lock (sync) {
			game?.Close();
			game = c;
			gameWriter = new StreamWriter(c.GetStream()) { AutoFlush = true };
			Print("game connected");
		}
		try {
			StreamReader reader = new StreamReader(c.GetStream());
			for (string line; (line = reader.ReadLine()) != null; )
				Answer(line);
		} catch (IOException) { } catch (ObjectDisposedException) { }
		lock (sync) {
			if (game == c) { game = null; gameWriter = null; Print("game disconnected"); }
		}
		c.Close();
	}

	void Answer(string line)
	{
		lock (Received) Received.Add(line);
		string[] p = line.Split(' ');
		string answer = null;
		switch (p[0]) {
			case "UserInfo2": answer = user == null ? "UserInfo" : "UserInfo " + user + " " + token; break;
			case "GetDevList": answer = "DevStatus 1 " + status[1] + "\nDevStatus 2 " + status[2]; break;
			case "GetQR": answer = "QR " + p[1] + " " + pairing[int.Parse(p[1])]; break;
			case "GetRewardPoint": answer = "RewardPoint " + RewardPoints; break;
			case "RefreshToken": if (user != null) token = NewToken(); break;
			case "Dev": case "Msg": case "Scene": case "UnsetAllPlayDev": case "Recharge": break;
			default: answer = "SwitchResult " + switchResult; break;
		}
		lock (sync) {
			bool poll = p[0] == "UserInfo2" || p[0] == "GetDevList" || p[0] == "GetQR";
			string shown;
			if (!poll || !lastShown.TryGetValue(line, out shown) || shown != answer)
				Print("< " + line + (answer == null ? "" : "   > " + answer.Replace("\n", " | ")));
			lastShown[line] = answer;
			if (answer != null) Write(answer);
		}
	}

	/// <summary>A console command (see the top of this file).</summary>
	public void Command(string line)
	{
		string[] p = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (p.Length < 2)
			Print("commands: connect <id> | disconnect <id> | status <id> <status> | points <n> | <id> <message>");
		else if (int.TryParse(p[0], out _))
			Send("Msg " + Controller(p[0]) + " " + p[1].Trim());
		else if (p[0] == "connect")
			SetStatus(p[1], "Connect");
		else if (p[0] == "disconnect")
			SetStatus(p[1], "None");
		else if (p[0] == "status") {
			string[] q = p[1].Split(' ', StringSplitOptions.RemoveEmptyEntries);
			SetStatus(q[0], q[1]);
		} else if (p[0] == "points")
			RewardPoints = int.Parse(p[1]);
		else
			throw new ArgumentException("unknown command: " + p[0]);
	}

	static int Controller(string s)
	{
		int id = int.Parse(s.Trim());
		if (id != 1 && id != 2) throw new ArgumentException("controllers are 1 and 2");
		return id;
	}

	void SetStatus(string id, string st)
	{
		int i = Controller(id);
		status[i] = st;
		Send("DevStatus " + i + " " + st);
	}

	void Send(string line)
	{
		lock (sync) {
			Print("> " + line + (gameWriter == null ? "   (no game connected)" : ""));
			Write(line);
		}
	}

	void Write(string text)
	{
		try { gameWriter?.WriteLine(text); } catch (IOException) { } catch (ObjectDisposedException) { }
	}

	void Print(string text) { lock (sync) Log.WriteLine(text); }
}

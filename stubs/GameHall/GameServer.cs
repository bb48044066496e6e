// Stand-in for the game's two web servers, which this machine can't reach: the game server (each user's
// money and owned items, the shop's ways and prices, challenge rewards; see ServerProcess) and the message
// server (the promotion picture; see MessageServer.cs). Written from the game's requests, not the real servers.
//
// One HTTP/1.1 listener on 127.0.0.1:<port> serves both fixed host names, picked by the request's host:
//   http://gameserver.example/game/Server.aspx?data=<encrypted>   (MDefine_Center.mServerUrl)
//   http://msgserver.example/message/Manager.aspx?data=<encrypted> and /message/data/<FileName>
// The game reaches it through the proxy setting: http_proxy=http://127.0.0.1:<port>
// (HttpClient then sends "GET http://host/path?query").
//
// API:  var web = new WebStandIn(port, currentToken, msgStatus, msgVersion, msgFileName, msgCommand);
//       web.Start(); ... web.Stop();
//       web.Game.GiveMoney(user, money)  -- the only way money is given (for tests); the server is unpaid.
// currentToken(user) gives the user's valid token (from the platform stand-in); a stale token is answered
// with ERR 118, after which the game asks the platform for a new one and retries.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace GameHall;

public class WebStandIn
{
	public readonly GameServer Game;
	public readonly MessageServer Message;
	readonly TcpListener listener;

	public WebStandIn(int port, Func<string, string> currentToken, string msgStatus, string msgVersion, string msgFileName, string msgCommand)
	{
		Game = new GameServer(currentToken);
		Message = new MessageServer(msgStatus, msgVersion, msgFileName, msgCommand);
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public void Start()
	{
		listener.Start();
		Task.Run(async () =>
		{
			try { while (true) { TcpClient c = await listener.AcceptTcpClientAsync(); _ = Task.Run(() => Serve(c)); } }
			catch (Exception) { } // stopped
		});
	}

	public void Stop() => listener.Stop();

	// One GET per connection: request line and headers, then the answer, then close.
	void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream s = client.GetStream();
				var reader = new StreamReader(s, Encoding.ASCII);
				string[] first = (reader.ReadLine() ?? "").Split(' ');
				string host = "", line;
				while (!string.IsNullOrEmpty(line = reader.ReadLine()))
					if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
				byte[] body = null;
				string type = "text/plain";
				if (first.Length == 3 && first[0] == "GET")
				{
					var uri = new Uri(first[1].StartsWith("http://") ? first[1] : "http://" + host + first[1]);
					string data = HttpUtility.ParseQueryString(uri.Query)["data"] ?? "";
					if (uri.Host == GameServer.Host && uri.AbsolutePath == "/game/Server.aspx")
						body = Encoding.ASCII.GetBytes(Game.Answer(data));
					else if (uri.Host == MessageServer.Host)
						body = Message.Answer(uri.AbsolutePath, data, out type);
				}
				string head = body == null ? "HTTP/1.1 404 Not Found\r\nContent-Length: 0\r\n"
					: "HTTP/1.1 200 OK\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\n";
				s.Write(Encoding.ASCII.GetBytes(head + "Connection: close\r\n\r\n"));
				if (body != null) s.Write(body);
			}
			catch (Exception e) { Console.Error.WriteLine("web stand-in: " + e.Message); }
		}
	}

	// The protocol's encoding (ServerProcess / DYMsgDownload): UTF-8 bytes xor (key % 127) xor a random
	// byte, as hex, with the random byte appended.
	public static string Encrypt(int key, string text)
	{
		byte rnd = (byte)Random.Shared.Next(125);
		var sb = new StringBuilder();
		foreach (byte b in Encoding.UTF8.GetBytes(text)) sb.Append(((byte)(b ^ rnd ^ key % 127)).ToString("x2"));
		return sb.Append(rnd.ToString("x2")).ToString();
	}

	public static string Decrypt(int key, string hex)
	{
		byte[] data;
		try { data = Convert.FromHexString(hex); } catch (FormatException) { return ""; }
		if (data.Length < 2) return "";
		byte rnd = data[^1];
		for (int i = 0; i < data.Length - 1; i++) data[i] = (byte)(data[i] ^ rnd ^ key % 127);
		return Encoding.UTF8.GetString(data, 0, data.Length - 1);
	}

	// "Key=Value" lines (either line end) to a dictionary with upper-case keys.
	public static Dictionary<string, string> Properties(string text)
	{
		var d = new Dictionary<string, string>();
		foreach (string l in text.Split('\n'))
		{
			int p = l.IndexOf('=');
			if (p > 0) d[l.Substring(0, p).Trim().ToUpperInvariant()] = l.Substring(p + 1).Trim();
		}
		return d;
	}
}

// The game server: commands GetUserInfo, BuyItem and Challenge (ServerProcess), key 27.
public class GameServer
{
	public const string Host = "gameserver.example";
	const int Key = 27;
	// key|way|price for each item of the game's table (ShopProcess); way is ItemGetWay's number
	// (0 Free, 1 Shop, 2-4 Challenge1-3, 6 Challenge4); for the challenges (E) the price is the score to reach.
	public const string Items = "C00|0|0,C01|2|0,C02|3|0,C03|4|0,C04|1|250,C05|1|250,C06|1|250,C07|1|300,"
		+ "B00|0|0,B01|1|120,B02|6|0,B03|1|120,B04|1|150,B05|1|150,"
		+ "D00|0|0,D01|0|0,D02|1|150,D03|1|300,D04|1|300,D05|1|300,D06|1|350,D07|1|150,"
		+ "A00|0|0,A01|1|300,A02|1|300,A03|1|300,A04|1|300,"
		+ "E01|2|10,E02|3|20,E03|4|30,E04|6|40,F01|1|500";
	readonly Func<string, string> currentToken;
	readonly Dictionary<string, int> money = new Dictionary<string, int>();
	readonly Dictionary<string, List<string>> owned = new Dictionary<string, List<string>>();

	public GameServer(Func<string, string> currentToken) { this.currentToken = currentToken; }

	public void GiveMoney(string user, int amount) { lock (this) money[user] = Money(user) + amount; }

	public int Money(string user) { lock (this) return money.TryGetValue(user, out int m) ? m : 0; }

	public List<string> Owned(string user)
	{
		lock (this) { if (!owned.ContainsKey(user)) owned[user] = new List<string>(); return owned[user]; }
	}

	// The item's way and price, or null for a key not in the table.
	static string[] Item(string key)
	{
		foreach (string it in Items.Split(',')) if (it.StartsWith(key + "|")) return it.Split('|');
		return null;
	}

	public string Answer(string data)
	{
		var q = WebStandIn.Properties(WebStandIn.Decrypt(Key, data));
		q.TryGetValue("CMD", out string cmd);
		string user = q.GetValueOrDefault("USERID", ""), key = q.GetValueOrDefault("ITEMKEY", ""), token = q.GetValueOrDefault("TOKEN", "");
		string answer;
		lock (this)
		{
			int m = Money(user);
			List<string> own = Owned(user);
			string[] item = Item(key);
			if (token == "" || token != currentToken(user))
				answer = "ERR 118" + (cmd == "BuyItem" ? " " + m : "");
			else if (cmd == "GetUserInfo")
				answer = ("OK " + m + " " + Items + " " + string.Join(",", own)).Trim();
			else if (cmd == "BuyItem" && item != null && item[1] == "1")
			{
				int price = int.Parse(item[2]);
				if (own.Contains(key)) answer = "OK " + m;
				else if (m < price) answer = "ERR 113 " + m;
				else { money[user] = m - price; own.Add(key); answer = "OK " + (m - price); }
			}
			else if (cmd == "Challenge" && item != null && key[0] == 'E')
			{
				int.TryParse(q.GetValueOrDefault("SCORE"), out int score);
				string gift = "";
				foreach (string it in Items.Split(','))
					if (it.Split('|')[1] == item[1] && it[0] != 'E') gift = it.Substring(0, 3);
				if (score < int.Parse(item[2])) answer = "ERR 120"; // level not reached
				else
				{
					foreach (string k in new[] { key, gift }) if (!own.Contains(k)) own.Add(k);
					answer = "OK " + gift;
				}
			}
			else answer = "ERR 112" + (cmd == "BuyItem" ? " " + m : ""); // unknown command or item
		}
		Console.WriteLine("game server: " + cmd + " " + user + " " + key + " -> " + answer);
		return WebStandIn.Encrypt(Key, answer);
	}
}

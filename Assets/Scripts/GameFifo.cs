using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using QRCoder;

/// <summary>
/// A controller as the platform reports it. None means not connected; Connect is a paired
/// controller.
/// </summary>
public enum enumDeviceStatus
{
	None,
	Preconnect,
	Connect,
	ONLINE
}

/// <summary>
/// The game's link to the game hall platform: one TCP connection to the platform on this machine
/// (127.0.0.1, port from GAMEFIFO_PORT, 17788 by default), one text line per message. The game
/// runs without the platform; a background thread connects when it is there and reads its lines.
/// Replies are stored as they come; controller messages wait until GetMsg hands them out.
/// Devices 1 and 2 are the controllers.
/// </summary>
public class GameFifo
{
	public class DeviceData
	{
		public string FifoMessage = string.Empty;
		public enumDeviceStatus Status = enumDeviceStatus.None;
		public Texture2D QREncodeTexture;
		public int FifoNowScene;
		public Queue<string> Messages = new Queue<string> ();
		// The last pairing string received, and the one QREncodeTexture shows.
		public string QRString;
		public string QREncoded;
	}

	public static DeviceData[] Devices = new DeviceData[] { new DeviceData (), new DeviceData (), new DeviceData () };
	public static UserInfoData UserInfo = new UserInfoData ();
	public static bool IsCheckDevice = true;
	public static bool IsAndroid = false;
	public static bool DebugMode = false;
	public static List<string> FiFoLogs = new List<string> ();
	// The platform's answer to the promotion's switch-game command, e.g. "0"; empty until it comes.
	public static string sSwitchGameResultMessage = string.Empty;
	// -1 until the platform answers GetRewardPoint.
	public static int iGetRewardPoint = -1;

	private static TcpClient Client;
	private static StreamWriter Writer;
	private static bool IsStop;
	private static int LastFrame = -1;

	static GameFifo ()
	{
		// The first attempt is made at once, so the lines sent at start-up reach a running platform.
		Connect ();
		Thread thread = new Thread (new ThreadStart (ReadThread));
		thread.IsBackground = true;
		thread.Start ();
	}

	private static TcpClient Connect ()
	{
		TcpClient client = new TcpClient ();
		try {
			string port = Environment.GetEnvironmentVariable ("GAMEFIFO_PORT");
			client.Connect ("127.0.0.1", string.IsNullOrEmpty (port) ? 17788 : int.Parse (port));
			lock (Devices) {
				Writer = new StreamWriter (client.GetStream ());
				Writer.AutoFlush = true;
				Client = client;
			}
		} catch (Exception) {
			client.Close ();
			client = null;
		}
		return client;
	}

	private static void ReadThread ()
	{
		TcpClient client = Client;
		while (!IsStop) {
			if (client == null) {
				client = Connect ();
			}
			if (client != null) {
				try {
					StreamReader reader = new StreamReader (client.GetStream ());
					string line;
					while ((line = reader.ReadLine ()) != null) {
						OnLine (line);
					}
				} catch (Exception) {
				}
				lock (Devices) {
					Writer = null;
					Client = null;
				}
				client.Close ();
				client = null;
				// Without the platform there are no controllers.
				Devices [1].Status = enumDeviceStatus.None;
				Devices [2].Status = enumDeviceStatus.None;
			}
			if (!IsStop) {
				Thread.Sleep (1000);
			}
		}
	}

	// Runs on the reading thread.
	private static void OnLine (string line)
	{
		string[] parts = line.Split (new char[] { ' ' }, 3);
		if (parts [0] == "Msg") {
			lock (Devices) {
				Devices [int.Parse (parts [1])].Messages.Enqueue (parts [2]);
			}
		} else if (parts [0] == "DevStatus") {
			Devices [int.Parse (parts [1])].Status = (enumDeviceStatus)Enum.Parse (typeof(enumDeviceStatus), parts [2]);
		} else if (parts [0] == "QR") {
			Devices [int.Parse (parts [1])].QRString = parts [2];
		} else if (parts [0] == "UserInfo") {
			// "UserInfo" alone means nobody is logged in.
			UserInfo.Token = parts.Length > 2 ? parts [2] : string.Empty;
			UserInfo.UserID = parts.Length > 1 ? parts [1] : string.Empty;
			UserInfo.IsRead = true;
		} else if (parts [0] == "RewardPoint") {
			iGetRewardPoint = int.Parse (parts [1]);
		} else if (parts [0] == "SwitchResult") {
			sSwitchGameResultMessage = parts [1];
		}
	}

	/// <summary>
	/// Called by UIProcess each frame (twice: from Update and from its coroutine). The first call
	/// of a frame moves at most one waiting message of each controller into its FifoMessage; later
	/// calls in the same frame clear them, so a menu does not act on one message twice. Returns
	/// controller 1's message, else controller 2's. Pairing strings that came since the last call
	/// are turned into QR code textures here, on the main thread.
	/// </summary>
	public static string GetMsg ()
	{
		bool isNewFrame = Time.frameCount != LastFrame;
		LastFrame = Time.frameCount;
		string cmd = string.Empty;
		for (int i = 1; i < Devices.Length; i++) {
			DeviceData dev = Devices [i];
			dev.FifoMessage = string.Empty;
			lock (Devices) {
				if (isNewFrame && dev.Messages.Count > 0) {
					dev.FifoMessage = dev.Messages.Dequeue ();
				}
			}
			if (cmd == string.Empty) {
				cmd = dev.FifoMessage;
			}
			string qr = dev.QRString;
			if (qr != null && qr != dev.QREncoded) {
				dev.QREncoded = qr;
				QRCodeData data = new QRCodeGenerator ().CreateQrCode (qr, QRCodeGenerator.ECCLevel.M);
				Texture2D tex = new Texture2D (2, 2);
				tex.LoadImage (new PngByteQRCode (data).GetGraphic (8));
				tex.name = "QR " + qr;
				dev.QREncodeTexture = tex;
			}
		}
		return cmd;
	}

	public static void SendMsg (string msg)
	{
		Send (msg);
	}

	/// <summary>
	/// A message for controller id's phone, e.g. LeftHand.
	/// </summary>
	public static void SendMsg (int id, string msg)
	{
		Send ("Msg " + id + " " + msg);
	}

	/// <summary>
	/// A command about controller id for the platform, e.g. SetAsPlayDev or CloseGame.
	/// </summary>
	public static void SendDevMsg (int id, string msg)
	{
		Send ("Dev " + id + " " + msg);
	}

	/// <summary>
	/// Sets the screen controller id's phone shows; DeviceProcess restores it after pairing.
	/// </summary>
	public static void SetFifoScene (int id, int scene)
	{
		Devices [id].FifoNowScene = scene;
		Send ("Scene " + id + " " + scene);
	}

	public static void GetQRString (int id)
	{
		Send ("GetQR " + id);
	}

	/// <summary>
	/// Lines sent while the platform is not there are dropped.
	/// </summary>
	private static void Send (string line)
	{
		lock (Devices) {
			if (Writer == null) {
				return;
			}
			try {
				Writer.WriteLine (line);
			} catch (Exception) {
				Writer = null;
			}
		}
	}

	public static void StopConnect ()
	{
		IsStop = true;
		lock (Devices) {
			if (Client != null) {
				Client.Close ();
			}
			Writer = null;
		}
	}

	/// <summary>
	/// Keeps the last 10 lines for the F12 overlay (FPS).
	/// </summary>
	public static void AddLog (string log)
	{
		FiFoLogs.Add (log);
		if (FiFoLogs.Count > 10) {
			FiFoLogs.RemoveAt (0);
		}
	}
}

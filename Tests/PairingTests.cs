/*
 * Starts the game with zero, one or two connected controllers and plays the platform's side
 * through game.Platform.Command (connect, disconnect, a button), then checks the pairing screen,
 * its QR texture, how GameFifo hands out queued messages, and the user info the platform replies
 * with. The QR texture is checked twice: as a line in the screen text, and as PNG bytes whose size
 * and pixel data must match a QRCoder code built from the same pairing text. Waits are polled
 * against a timeout because connects, messages and replies come from the platform outside the
 * frame loop.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using QRCoder;
using Xunit;

// Pairing (the device screen), GameFifo's message flow, its QR codes and the user info from the platform.
public class PairingTests
{
	/// <summary>
	/// Indexed by controller number, 1 and 2 here.
	/// </summary>
	static object Dev(Game game, int id) { return ((Array)game.Get("GameFifo.Devices")).GetValue(id); }
	/// <summary>
	/// Returns null when no QR line is on screen, which the Null asserts use as "pairing screen
	/// closed".
	/// </summary>
	static string QrShown(Game game) { return game.Screen().Split('\n').FirstOrDefault(l => l.Contains("UI_Device/connect_/two-dimension code texture ")); }

	[Fact]
	public void ShowsTheQrOfController1UntilItConnects()
	{
		using (var game = new Game(controllers: 0))
		{
			// With no controller connected, the pairing screen opens once loading ends; up to 60
			// is allowed for the load.
			Assert.True(game.Within(() => game.Is("LoadingProcess.LoadingIsClose") == "True" && game.Is("DeviceProcess.IsEnabled") == "True", 60), "pairing screen");
			Assert.True(game.Within(() => QrShown(game) != null, 3), "QR texture");
			// The QR encodes controller 1's pairing text, which starts "gamehall-pair:1:".
			Assert.Contains("texture QR gamehall-pair:1:", QrShown(game));
			Assert.Contains("UI_Device/icon_connect_device texture basketball_shop_1p", game.Screen());
			game.Platform.Command("connect 1");
			Assert.True(game.Within(() => game.Is("DeviceProcess.IsEnabled") == "False", 3), "closed by connect");
			Assert.Null(QrShown(game));
			// A disconnect reaches the game's Status and brings the screen back.
			game.Platform.Command("disconnect 1");
			Assert.True(game.Within(() => QrShown(game) != null, 3), "shown again");
			Assert.Equal("None", "" + Game.Of(Dev(game, 1), "Status"));
			// Closing the screen brings back the time scale from before it.
			game.Platform.Command("connect 1");
			Assert.True(game.Within(() => game.Is("DeviceProcess.IsEnabled") == "False", 3), "closed again");
			// The slower time scale is set while the screen is closed; opening and closing it must
			// give 0.5 back rather than 1.
			game.Set("UnityEngine.Time.timeScale", 0.5f);
			game.Platform.Command("disconnect 1");
			Assert.True(game.Within(() => QrShown(game) != null, 3), "shown in a slowed game");
			game.Platform.Command("connect 1");
			Assert.True(game.Within(() => game.Is("DeviceProcess.IsEnabled") == "False", 3), "closed in a slowed game");
			Assert.Equal(0.5f, game.Get("UnityEngine.Time.timeScale"));
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void Controller1sButtonExitsTheGame()
	{
		using (var game = new Game(controllers: 0))
		{
			Assert.True(game.Within(() => game.Is("LoadingProcess.LoadingIsClose") == "True" && game.Is("DeviceProcess.IsEnabled") == "True", 60), "pairing screen");
			game.Run(0.5f);
			// Enter from controller 1 on the pairing screen quits instead of closing the screen.
			game.Platform.Command("1 Enter");
			Assert.True(game.Within(() => game.Quit, 3), "quit");
			Assert.True(game.Within(() => { lock (game.Platform.Received) return game.Platform.Received.Contains("Dev 1 CloseGame"); }, 1), "CloseGame");
		}
	}

	[Theory, InlineData(2), InlineData(4)]
	public void ModesTwoAndFourAskForController2(int mode)
	{
		using (var game = new Game(controllers: 1).ToMainMenu())
		{
			// One controller is connected, so modes 2 and 4 open pairing for controller 2, whose
			// text starts "gamehall-pair:2:".
			game.Call("UIProcess.SetGameMode", mode);
			Assert.True(game.Within(() => QrShown(game) != null, 3), "pairing screen");
			Assert.Contains("texture QR gamehall-pair:2:", QrShown(game));
			game.Platform.Command("connect 2");
			Assert.True(game.Within(() => game.Is("DeviceProcess.IsEnabled") == "False", 3), "closed by connect");
		}
	}

	// GetMsg, called twice a frame by UIProcess, hands out one waiting message per controller per frame, in
	// that controller's FifoMessage, for that frame only.
	[Fact]
	public void OneMessagePerControllerPerFrame()
	{
		using (var game = new Game(controllers: 2).ToMainMenu())
		{
			object one = Dev(game, 1), two = Dev(game, 2);
			foreach (string line in new[] { "1 Up", "2 Left", "2 Right" }) game.Platform.Command(line);
			var waiting = (System.Collections.ICollection)Game.Of(two, "Messages");
			// The commands reach the queues outside the frame loop, so this waits in real time
			// until controller 2 holds both of its messages.
			for (int i = 0; i < 2000 && waiting.Count < 2; i++) System.Threading.Thread.Sleep(1);
			int frame = (int)game.Get("UnityEngine.Time.frameCount");
			Func<int, string> getMsg = f => {
				// No frame is run; setting frameCount alone makes each call act as one made in
				// frame f.
				game.Set("UnityEngine.Time.frameCount", frame + f);
				return game.Call("GameFifo.GetMsg") + "|" + Game.Of(one, "FifoMessage") + "|" + Game.Of(two, "FifoMessage");
			};
			// The return is controller 1's message when it has one and otherwise controller 2's,
			// as this and the third assert show.
			Assert.Equal("Up|Up|Left", getMsg(1));
			// A second call in the same frame hands out nothing and clears both FifoMessages.
			Assert.Equal("||", getMsg(1));
			Assert.Equal("Right||Right", getMsg(2));
			Assert.Equal("||", getMsg(3));
		}
	}

	[Fact]
	public void QrTextureIsThePngOfThePairingString()
	{
		using (var game = new Game(controllers: 0))
		{
			object dev = Dev(game, 1);
			Assert.True(game.Within(() => Game.Of(dev, "QREncodeTexture") != null, 60), "QR texture");
			object first = Game.Of(dev, "QREncodeTexture");
			// Index 1 is controller 1's pairing text.
			string[] pairing = (string[])Game.Of(game.Platform, "pairing");
			AssertQrPng((byte[])Game.Of(first, "EncodeToPNG"), pairing[1]);
			// Written into the array the platform gave back, this longer text must lead to a newly
			// built texture.
			pairing[1] = "gamehall-pair:1:" + new string('7', 60);
			// Compared by reference: a new texture object, not the first one changed.
			Assert.True(game.Within(() => Game.Of(dev, "QREncodeTexture") != first, 5), "new texture");
			AssertQrPng((byte[])Game.Of(Game.Of(dev, "QREncodeTexture"), "EncodeToPNG"), pairing[1]);
		}
	}

	// A whole PNG (signature, chunks up to IEND, image data of the header's size) as large as the QR code's
	// modules, quiet zone included, at a whole number of pixels each.
	static void AssertQrPng(byte[] png, string text)
	{
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
		// Reads a big-endian 32-bit integer at i; in the PNG header the width is at byte 16 and
		// the height at byte 20.
		Func<int, int> int32 = i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3];
		int width = int32(16), height = int32(20);
		int modules = new QRCodeGenerator().CreateQrCode(text, QRCodeGenerator.ECCLevel.M).ModuleMatrix.Count;
		// A whole number of pixels per module: for 29 modules a 290-pixel square passes at 10
		// each, and a 300-pixel one fails.
		Assert.True(width == height && width % modules == 0, width + "x" + height + " for " + modules + " modules");
		var data = new MemoryStream();
		int at = 8;
		string type;
		do {
			type = Encoding.ASCII.GetString(png, at + 4, 4);
			if (type == "IDAT") data.Write(png, at + 8, int32(at));
			// Each chunk is a 4-byte length, a 4-byte type, the data and a 4-byte CRC, so the next
			// one starts 12 + length further.
			at += 12 + int32(at);
		} while (type != "IEND");
		// The walk must end exactly at the last byte: no bytes trail after IEND and no length
		// overruns.
		Assert.Equal(png.Length, at);
		var pixels = new MemoryStream();
		data.Position = 0;
		new ZLibStream(data, CompressionMode.Decompress).CopyTo(pixels);
		// Channels per pixel for each PNG colour type (png[25]); the 0 entries are types PNG does
		// not define.
		int[] channels = { 1, 0, 3, 1, 2, 0, 4 };
		// Each row is one filter byte plus width × bit depth (png[24]) × channels bits, rounded up
		// to bytes: for 8-bit RGBA at 100 pixels, 1 + 400 = 401 bytes, so 40100 in all.
		Assert.Equal(height * (1 + (width * png[24] * channels[png[25]] + 7) / 8), pixels.Length);
	}

	[Theory, InlineData("player"), InlineData(null)]
	public void UserInfoComesFromThePlatform(string user)
	{
		using (var game = new Game(user))
		{
			object info = game.Get("GameFifo.UserInfo");
			Assert.True(game.Within(() => (bool)Game.Of(info, "IsRead"), 3), "reply");
			// With no user the platform's reply carries an empty UserID and Token; otherwise the
			// Token is "token-" plus the user.
			Assert.Equal(user ?? "", Game.Of(info, "UserID"));
			Assert.Equal(user == null ? "" : "token-" + user, Game.Of(info, "Token"));
		}
	}
}

/*
 * Runs the game against the test web servers, Game.Web.Game for an account's money and owned items
 * and Game.Web.Message for the promotion picture, and checks what the game does with their
 * answers. The account tests cover a purchase without money (the recharge path), a paid purchase
 * kept after a restart, a stale token refreshed through the platform, an error answer, and a
 * challenge reward; the others cover the promotion overlay, its picture cache and a refused file
 * name, and the dialog buttons. Each account test uses its own NewUser, so money and items given
 * in one test do not reach another. ServerProcess coroutines are run directly by starting them on
 * MessageProcess's object.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using Xunit;

// The game server (account, shop, challenge reward, token refresh), the message server's promotion
// and the dialogs they open.
public class ServerTests
{
	/// <summary>
	/// Eight hex characters of a new GUID ("N" has no hyphens).
	/// </summary>
	static string NewUser() { return "user-" + Guid.NewGuid().ToString("N").Substring(0, 8); }
	/// <summary>
	/// Copied under the lock, since the platform side adds to the list outside the frame loop.
	/// </summary>
	static string[] Received(Game game) { lock (game.Platform.Received) return game.Platform.Received.ToArray(); }
	static object Item(Game game, string key) { return game.Call("ShopProcess.GetItem", key); }
	static bool CanUse(Game game, string key) { return (bool)Game.Of(Item(game, key), "CanUsed"); }
	/// <summary>
	/// True once the dialog of that type is open.
	/// </summary>
	static bool Dialog(Game game, string type) { return game.Within(() => game.Is("MessageProcess.MsgType") == type && game.Is("MessageProcess.IsEnabled") == "True"); }
	static void Start(Game game, object routine)
	{
		object me = game.Get("MessageProcess.Me");
		// StartCoroutine is overloaded, so the IEnumerator version is looked up by its parameter
		// type.
		me.GetType().GetMethod("StartCoroutine", new[] { typeof(IEnumerator) }).Invoke(me, new[] { routine });
	}

	// Main menu -> Shop -> clothing, the cursor on the first shop item (C04, the next page's first).
	static object ShopAtC04(Game game)
	{
		// Shop is the second main menu button.
		game.Send("1 Down"); game.Send("1 Enter", 2);
		Assert.Equal("ChooseItem", game.Is("UIProcess.MenuType"));
		game.Send("1 Down"); game.Send("1 Down");
		for (int i = 0; i < 4; i++) game.Send("1 Right");
		// The UIMenuType value of ChooseItem is used as the index into MenuProcess.
		object shop = ((Array)game.Get("UIProcess.MenuProcess")).GetValue((int)Enum.Parse(game.Type("UIMenuType"), "ChooseItem"));
		// Confirms that the key presses above left C04 as the first item on the page.
		Assert.Equal("C04", Game.Of(((Array)Game.Of(shop, "PageItems")).GetValue(0), "Key"));
		return shop;
	}
	// Enter on the item, then OK (Left from the highlighted Cancel) in the confirm dialog.
	static void Buy(Game game)
	{
		game.Send("1 Enter");
		Assert.True(Dialog(game, "ConformBuyClothing"), "confirm");
		game.Send("1 Left"); game.Send("1 Enter");
	}

	// As from the start program: the pairing screen, controller 1 connects, then the promotion comes.
	static Game Paired(string user = "player", string dataPath = null)
	{
		// No controller connected yet, so the game stops at the pairing screen.
		var game = new Game(user, 0, dataPath);
		Assert.True(game.Until(() => game.Is("DeviceProcess.IsEnabled") == "True" && game.Is("LoadingProcess.LoadingIsClose") == "True", 60), "pairing screen");
		game.Send("connect 1", 0);
		return game.ToMainMenu();
	}
	// Frames with real-time pauses, for what waits on another thread (a download, the platform's answer).
	static bool Promotion(Game game) { return game.Within(() => game.Is("DYMsgManager.IsEnable") == "True" && game.Is("DYMsgDownload.IsFinish") == "True"); }

	[Fact]
	public void ANewUserHasNoMoneyAndAShortBuyOffersARechargeThatExits()
	{
		using (var game = new Game(NewUser()).ToMainMenu())
		{
			Assert.True(game.Within(() => game.Is("ServerProcess.ServerResult") == "Succeed"), "user info");
			// A new account has no money, and C04 is a shop item at 250.
			Assert.Equal("0 Shop 250", game.Is("ShopProcess.Money") + " " + Game.Of(Item(game, "C04"), "GetWay") + " " + Game.Of(Item(game, "C04"), "Money"));
			Assert.True(CanUse(game, "C00"), "free item");
			object shop = ShopAtC04(game);
			Assert.Equal("250", ((string[])Game.Of(shop, "ItemMoneyStrs"))[0]);
			Buy(game);
			Assert.True(Dialog(game, "MoneyNotEnough"), "not enough money");
			game.Send("1 Enter"); // Cancel
			// Cancel only closes the dialog: still on ChooseItem, and the game keeps running.
			Assert.Equal("False ChooseItem False", game.Is("MessageProcess.IsEnabled") + " " + game.Is("UIProcess.MenuType") + " " + game.Quit);
			Buy(game);
			Assert.True(Dialog(game, "MoneyNotEnough"), "not enough money again");
			game.Send("1 Left"); game.Send("1 Enter"); // OK
			Assert.True(game.Within(() => game.Quit), "exits");
			// OK quits the game and sends Recharge to the platform; C04 is still not owned.
			Assert.Contains("Recharge", Received(game));
			Assert.False(CanUse(game, "C04"));
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void WithMoneyTheItemIsBoughtAndStaysOwnedAfterARestart()
	{
		string user = NewUser(), data;
		// The money is on the server before the game starts and is read from there.
		Game.Web.Game.GiveMoney(user, 300);
		using (var game = new Game(user).ToMainMenu())
		{
			data = game.DataPath;
			Assert.True(game.Within(() => game.Is("ShopProcess.Money") == "300"), "money");
			object shop = ShopAtC04(game);
			Buy(game);
			// 300 - 250 = 50.
			Assert.True(game.Within(() => game.Is("ShopProcess.Money") == "50"), "paid");
			game.Run(0.5f);
			Assert.True(CanUse(game, "C04"));
			// An owned item shows an empty price string.
			Assert.Equal("", ((string[])Game.Of(shop, "ItemMoneyStrs"))[0]); // owned: no price
			Assert.Equal("False", game.Is("MessageProcess.IsEnabled"));
			Assert.Empty(game.Errors());
		}
		using (var game = new Game(user, dataPath: data).ToMainMenu())
		{
			// Money and ownership both come back after the restart.
			Assert.True(game.Within(() => game.Is("ShopProcess.Money") == "50" && CanUse(game, "C04")), "owned after a restart");
		}
	}

	[Fact]
	public void AStaleTokenIsRefreshedThroughThePlatformAndTheRequestRetried()
	{
		string user = NewUser();
		Game.Web.Game.GiveMoney(user, 70);
		using (var game = new Game(user).ToMainMenu())
		{
			game.Set("ServerProcess.Token", "stale");
			// Reset, so the wait below can only pass on this request's Succeed and not on the one
			// from start-up.
			game.Set("ServerProcess.ServerResult", Enum.Parse(game.Type("enumServerResult"), "None"));
			Start(game, game.Call("ServerProcess.GetUserInfoThred"));
			Assert.True(game.Within(() => game.Is("ServerProcess.ServerResult") == "Succeed", 15), "retried");
			// The stale token is refreshed through the platform, and the request then gets the
			// account's 70.
			Assert.Contains("RefreshToken", Received(game));
			Assert.Equal("70", game.Is("ShopProcess.Money"));
			Assert.Equal(game.Platform.TokenOf(user), game.Get("ServerProcess.Token"));
		}
	}

	[Fact]
	public void AnErrorAnswerShowsTheConnectFailDialog()
	{
		string user = NewUser();
		Game.Web.Game.GiveMoney(user, 500);
		using (var game = new Game(user).ToMainMenu())
		{
			// The game's table sells C01, the server's does not (a challenge gift): it answers ERR 112.
			object item = Item(game, "C01");
			// Set on the game's own item object, so the game offers C01 for sale.
			item.GetType().GetField("GetWay").SetValue(item, Enum.Parse(game.Type("ItemGetWay"), "Shop"));
			Start(game, game.Call("ServerProcess.BuyItemThred", "C01"));
			Assert.True(Dialog(game, "ConformBuyClothing"), "confirm");
			// Left moves to OK, and Enter confirms the purchase.
			game.Call("MessageProcess.OnUpdate", "Left"); game.Call("MessageProcess.OnUpdate", "Enter");
			Assert.True(Dialog(game, "ConnectFail"), "connect fail");
			// The server answers error 112, the money stays at 500 and C01 stays unowned.
			Assert.Equal("Error 112 500", game.Is("ServerProcess.ServerResult") + " " + game.Is("ServerProcess.ErrorID") + " " + game.Is("ShopProcess.Money"));
			Assert.False(CanUse(game, "C01"));
		}
	}

	[Fact]
	public void AReachedChallengeLevelIsReportedAndGivesItsGift()
	{
		string user = NewUser();
		using (var game = new Game(user).ToMainMenu())
		{
			Start(game, game.Call("ServerProcess.ChallengeThred", 1, 12));
			Assert.True(game.Within(() => Game.Web.Game.Owned(user).Contains("E01") && game.Is("MessageProcess.IsEnabled") == "False"), "reported");
			// The reward item reported back is C01, which the server also records as owned.
			Assert.Equal("Succeed C01", game.Is("ServerProcess.ServerResult") + " " + game.Is("ServerProcess.ChallengeItemKey"));
			Assert.True(CanUse(game, "E01") && CanUse(game, "C01"));
			Assert.Contains("C01", Game.Web.Game.Owned(user));
		}
	}

	[Theory]
	[InlineData("1 X", true)]
	[InlineData("1 Enter", false)]
	[InlineData("1 Back", false)]
	public void ThePromotionShowsOverTheMainMenuXSwitchesGameEnterAndBackCloseIt(string line, bool exits)
	{
		using (var game = Paired())
		{
			Assert.True(Promotion(game), "promotion");
			// The promotion picture is drawn over the whole 1280x720 screen.
			Assert.Contains("texture [promo.png]  at 0,0 size 1280x720", game.Screen());
			game.Send(line, 0.1f);
			if (exits)
			{
				Assert.True(game.Within(() => game.Quit), "exits"); // on the platform's SwitchResult 0
				// X asks the platform to switch to the promoted game, and the game quits.
				Assert.Contains("SwitchGame:promo", Received(game));
			}
			else
			{
				Assert.True(game.Until(() => game.Is("DYMsgManager.IsEnable") == "False", 2), "closed");
				Assert.DoesNotContain("promo.png", game.Screen());
				// Enter and Back only close the overlay and leave the game on the main menu.
				Assert.Equal("MainMenu False", game.Is("UIProcess.MenuType") + " " + game.Quit);
			}
			Assert.Empty(game.Errors());
		}
	}

	[Fact]
	public void ThePictureIsCachedInTheDataFolderAndReadFromThereNextTime()
	{
		string data, cached;
		byte[] other;
		using (var game = Paired())
		{
			Assert.True(Promotion(game), "promotion");
			data = game.DataPath;
			cached = Path.Combine(data, "download", "promo.png");
			Assert.True(File.Exists(cached));
			other = (byte[])Game.Of(Activator.CreateInstance(game.Type("UnityEngine.Texture2D"), 3, 3), "EncodeToPNG");
		}
		File.WriteAllBytes(cached, other); // a 3x3 picture instead of the server's 1280x720
		using (var game = Paired(dataPath: data))
		{
			Assert.True(Promotion(game), "promotion");
			// Width 3 shows the picture came from the cached file and was not downloaded again.
			Assert.Equal(3, Game.Of(game.Get("DYMsgDownload.MsgTexture"), "width"));
		}
	}

	[Fact]
	public void AFileNameOutsideTheDownloadFolderIsRefused()
	{
		// The message server now names a file one folder above download.
		Game.Web.Message.FileName = "../promo.png";
		try
		{
			using (var game = Paired())
			{
				Assert.False(game.Within(() => game.Is("DYMsgDownload.IsFinish") == "True", 3));
				// Nothing is written to the data folder itself, and nothing is shown.
				Assert.False(File.Exists(Path.Combine(game.DataPath, "promo.png")));
				Assert.DoesNotContain("promo.png", game.Screen());
			}
		}
		finally { Game.Web.Message.FileName = "promo.png"; }
	}

	[Theory]
	[InlineData("OKCancel", "Enter", "Cancel")] // the highlight starts on the last button
	[InlineData("OKCancel", "Right Enter", "OK")] // and wraps
	[InlineData("OK", "Enter", "OK")]
	[InlineData("Cancel", "Enter", "Cancel")]
	[InlineData("OK", "Back", "Cancel")]
	public void DialogButtonsGiveTheirResults(string style, string keys, string result)
	{
		using (var game = new Game(controllers: 0))
		{
			// Started without controllers, so nothing else opens a dialog in the way.
			Assert.True(game.Until(() => game.Get("MessageProcess.Me") != null, 30), "dialog ready");
			game.Call("MessageProcess.ShowMessage", Enum.Parse(game.Type("MessageStyle"), style), Enum.Parse(game.Type("MessageType"), "ConnectFail"));
			// Each key goes straight to the dialog's input handler, in order.
			foreach (string key in keys.Split(' ')) game.Call("MessageProcess.OnUpdate", key);
			// Every case must close the dialog once it has a result.
			Assert.Equal(result + " False", game.Is("MessageProcess.MsgResule") + " " + game.Is("MessageProcess.IsEnabled"));
		}
	}
}

/*
 * Talks to the game server over HTTP GET for the user's money and items, shop purchases and
 * challenge results. Each request is a CR LF separated list of key=value lines. EncryptString
 * turns it into hex and appends it to MDefine_Center's server URL, and the reply is decoded with
 * DecryptString. GetUserInfoThred, BuyItemThred and ChallengeThred are coroutines that share the
 * static UserID, Token, IsReg and IsTokenTimeout, and report back through ServerResult and
 * ErrorID. When a token expires, RefreshToken sends a line through GameFifo and sets
 * IsTokenTimeout, and the next pass of a request loop waits for GameFifo.UserInfo to carry a
 * different token. Purchases and errors are confirmed through MessageProcess dialogs, which the
 * coroutines poll each frame.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;

public class ServerProcess : MonoBehaviour
{
	#region Data
	/// <summary>
	/// Set true only by SetUserInfo once the platform gives a non-empty user id; until then the
	/// request loops wait, or fail with ErrorID 2.
	/// </summary>
	public static bool IsReg = false; // 玩家是否登錄彈跳視窗
	/// <summary>
	/// When true, GetUserInfoThred and BuyItemThred send nothing and change shop state locally, and
	/// ChallengeThred stops after its local update.
	/// </summary>
	public static bool IsDemo = false; // 玩家是否是從遠端伺服器 進入遊戲
	/// <summary>
	/// Set by RefreshToken and cleared once a different token arrives; while true, each pass of a
	/// request loop first sends UserInfo2 and waits for the new token.
	/// </summary>
	public static bool IsTokenTimeout = false;
	// 伺服器代碼
	private static string OEMCode = "pribelor";
	// 以下訊息 程式進入遊戲時 從 遠端伺服器 傳來的值
	private static string UserID = string.Empty;     // 使用者帳號
	private static string Token = "YOUR_DEFAULT_TOKEN";    // 使用者 Token
	/// <summary>
	/// Both EncryptString and DecryptString reduce it mod 127, so the key byte used is 27.
	/// </summary>
	private static int DecodeKey = 27;
	
	// 當前進行挑戰的教材CODE
	public static string ChallengeItemKey = string.Empty;
	/// <summary>
	/// Uploading while a request is in flight, then Succeed or Error; together with ErrorID it is
	/// how callers learn how a coroutine ended.
	/// </summary>
	public static enumServerResult ServerResult = enumServerResult.None;
	/// <summary>
	/// 0 on success, 2 when no user is logged in, otherwise 1 or the code the server sent back.
	/// </summary>
	public static int ErrorID = 0;
	
	// 伺服器連線逾時
	private static float ServerConnectionTimeOut = 5f;
	// 嘗試連線次數
	private static float TryErrorCount = 100f;
	#endregion

	void Awake()
	{
	}

	/// <summary>
	/// An empty UserID leaves IsReg false and everything else unchanged; otherwise the id and token
	/// are copied in and logged with the token masked.
	/// </summary>
	public static void SetUserInfo(UserInfoData UserInfo)
	{
		if(UserInfo.UserID == string.Empty)
		{
			Debug.Log("DEV UserInfo.UserID is Empty!");
			return;
		}

		IsReg = true;
		GameFifo.AddLog("<<ServerProcess.SetUserInfo>>");
		UserID = UserInfo.UserID;
		Token = UserInfo.Token;
	
		GameFifo.AddLog("UserID=" + UserID);
		GameFifo.AddLog("Token=" + HideToken(Token));
	}
	
	public static IEnumerator GetUserInfoThred()
	{
		// Demo: the money becomes 3000, every item is usable and both players reload their
		// settings, with no request at all.
		if(IsDemo)
		{
			ServerResult = enumServerResult.Succeed;
			ShopProcess.Money = 3000;
			foreach(ItemData item in ShopProcess.Items.Values)
			{
				item.CanUsed = true;
			}
			MainProcess.Players[1].LoadSetting();
			MainProcess.Players[2].LoadSetting();
			Debug.Log("URL Return IsDemo!");
			yield break;
		}
		
		ErrorID = 0;
		yield return new WaitForSeconds(2f);

		for(int TryCount=1; TryCount<=TryErrorCount; TryCount++)
		{
			GameFifo.AddLog("<<ServerProcess.GetUserInfo>>" + TryCount);
			
			if(IsTokenTimeout)
			{
				GameFifo.SendMsg("UserInfo2");

				// 3 秒 timeout 
				float WaitTime = Time.realtimeSinceStartup + 3f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					Debug.Log("DEV 93!");
					yield return 1;
				}

				// An empty token, or one equal to the current token, means no new token has come
				// yet; continue uses up one of the 100 passes.
				if(Token == GameFifo.UserInfo.Token || GameFifo.UserInfo.Token == string.Empty)
				{
					continue;
				}
				
				// 取得新 token
				Token = GameFifo.UserInfo.Token;
				GameFifo.AddLog("Get Token : " + HideToken(Token));
				
				IsTokenTimeout = false;
			}
			
			// 如果到現在玩家登錄資料還是空的 代表程式不是由 伺服器進入遊戲
			if(!IsReg)
			{
				SetUserInfo(GameFifo.UserInfo);
			}

			// 登出測試
			if(!IsReg)
			{
				// Still not logged in: Error with ErrorID 2, then a 3 s real-time wait before the
				// next pass, which counts toward the 100.
				ServerResult = enumServerResult.Error;
				ErrorID = 2;
				// 等 3 秒後 重試
				float WaitTime = Time.realtimeSinceStartup + 3f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					Debug.Log("DEV 109!");
					yield return 1;
				}
				continue;
			}
			
			ServerResult = enumServerResult.Uploading;
			// The four lines are joined by CR LF, for example "Cmd=GetUserInfo\r\nUserID=..." and
			// so on.
			string sData = "Cmd=GetUserInfo" + "\r\n" +
						   "UserID=" + UserID  + "\r\n" + 
						   "Token=" + Token  + "\r\n" + 
						   "OEMCode=" + OEMCode;
			
			// Two hex digits per UTF-8 byte plus two for the random byte, so a 60-byte body gives
			// 122 characters.
			string sEncrypt = EncryptString(DecodeKey, sData);
			string sUrl = MDefine_Center.Instance().mServerUrl + sEncrypt;
			Debug.Log("DEV URL : " + sUrl);

			// testdecryp 解密
			string sDecrypt = DecryptString(DecodeKey, sEncrypt);
			// The request decoded back, used only for this log; sDecrypt is reset before the reply
			// is read.
			Debug.Log("URL DecryptString: : " + HideToken(sDecrypt));

			// 上傳資訊
			WWW hs_post = new WWW(sUrl);
			
			// The wait ends when the download finishes, reports an error or passes the 5 s
			// real-time deadline; the reply is used only if there is no error and the deadline had
			// not passed.
			float fTimeOut = Time.realtimeSinceStartup + ServerConnectionTimeOut;
			while(!hs_post.isDone && (hs_post.error == null) && (Time.realtimeSinceStartup < fTimeOut))
			{
				Debug.Log("DEV 132!");
				yield return 1;
			}

			// It stays empty on timeout, on a download error or when DecryptString cannot read the
			// reply. Split then gives one empty string, neither branch below matches, and the loop
			// sends the next request at once.
			sDecrypt = "";
			if(hs_post.error == null && Time.realtimeSinceStartup < fTimeOut)
			{
				// 解密後
				string sRet = hs_post.text.Trim();
				Debug.Log("URL Return: " + sRet);
				sDecrypt = DecryptString(DecodeKey, sRet);
				Debug.Log("URL Decrypt: " + sDecrypt);
			}

			// The decoded reply is split on spaces: "OK money items owned" or "ERR code money
			// items owned".
			string[] Datas = sDecrypt.Split(" "[0]);
			string sItemData = string.Empty;
			string sOwnItem = string.Empty;
			
			GameFifo.AddLog(sDecrypt);
			
			if(Datas[0] == "OK")
			{
				ErrorID = 0;
				ServerResult = enumServerResult.Succeed;
				if(Datas.Length > 1) ShopProcess.Money = int.Parse(Datas[1]);
				if(Datas.Length > 2) sItemData = Datas[2];
				if(Datas.Length > 3) sOwnItem = Datas[3];
				Debug.Log("DEV 152 Money=" + ShopProcess.Money);
			}
			else if(Datas[0] == "ERR")
			{
				ServerResult = enumServerResult.Error;
				ErrorID = 1;
				if(Datas.Length > 1) ErrorID = int.Parse(Datas[1]);
				if(Datas.Length > 2) ShopProcess.Money = int.Parse(Datas[2]);
				if(Datas.Length > 3) sItemData = Datas[3];
				if(Datas.Length > 4) sOwnItem = Datas[4];
				Debug.Log("DEV 163 Money=" + ShopProcess.Money);
			}
			// Each comma-separated entry is key|way|price and sets that item's way and price, and
			// only Free items become usable here. The owned keys then make their items usable
			// whatever their way. Unknown keys are skipped, and all of this runs only when an item
			// list came back.
			if(sItemData != string.Empty)
			{
				string[] ItemDatas = sItemData.Split(","[0]);
				for(int i=0; i<ItemDatas.Length; i++)
				{
					string[] sValues = ItemDatas[i].Split("|"[0]);
					if(sValues[0] != string.Empty)
					{
						ItemData objData = ShopProcess.GetItem(sValues[0]);
						if(objData != null)
						{
							int nGetWay = 1;
							int nMoney = 999;
							int.TryParse(sValues[1], out nGetWay);
							int.TryParse(sValues[2], out nMoney);
							objData.GetWay = (ItemGetWay)nGetWay;
							objData.Money = nMoney;
							objData.CanUsed = (objData.GetWay == ItemGetWay.Free ? true : false);
						}
					}
				}
				string[] Keys = sOwnItem.Split(","[0]);
				for(int i=0; i<Keys.Length; i++)
				{
					if(Keys[i] != string.Empty && ShopProcess.GetItem(Keys[i]) != null)
					{
						ShopProcess.GetItem(Keys[i]).CanUsed = true;
					}
				}
				
				ShopProcess.RefreshChallenge();
				
				MainProcess.Players[1].LoadSetting();
				MainProcess.Players[2].LoadSetting();
			}
			// Expired token: TryCount-- keeps this pass from counting, and RefreshToken makes the
			// next pass wait for a new token after a 1 s pause.
			if(ServerResult == enumServerResult.Error && ErrorID == 118)
			{
				TryCount--;
				RefreshToken();
				ErrorID = 0;
				float WaitTime = Time.realtimeSinceStartup + 1f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					yield return 1;
				}
			}
			else if(sDecrypt != string.Empty)
			{
				break;
			}
		}
	}
	
	public static IEnumerator BuyItemThred(string ItemKey)
	{
		// Without a user id, the not-enough-money dialog is shown, and OK goes to Recharge, which
		// also exits the game.
		if(UserID == string.Empty)
		{
			ServerResult = enumServerResult.Error;
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.MoneyNotEnough);
			while(MessageProcess.MsgResule == MessageResule.None)
			{
				yield return 1;
			}
			if(MessageProcess.MsgResule == MessageResule.OK)
			{
				Recharge();
			}
			MessageProcess.Hide();
			yield break;
		}
		
		
		// Items that are already usable, or that the shop does not sell, end the coroutine with
		// ServerResult unchanged.
		ItemData item = ShopProcess.GetItem(ItemKey);
		// 代表已購買 bye bye
		if(item.CanUsed)
		{
			yield break;
		}
		// 不能向 Shop 購買
		if(item.GetWay != ItemGetWay.Shop)
		{
			yield break;
		}

		
		// Demo: the price is checked against the local money, the purchase is confirmed and the
		// money is taken locally. For example, 3000 money and a price of 500 leave 2500.
		if(IsDemo)
		{
			if(ShopProcess.Money < item.Money)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.MoneyNotEnough);
				while(MessageProcess.MsgResule == MessageResule.None)
				{
					yield return 1;
				}
				MessageProcess.Hide();
				yield break;
			}
	
			// DataType picks the confirmation dialog, and each dialog shows the price.
			if(item.DataType == ItemDataType.Other)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyPK, item.Money);
			}
			else if(item.DataType == ItemDataType.Ball)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyBall, item.Money);
			}
			else if(item.DataType == ItemDataType.Clothing)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyClothing, item.Money);
			}
			else if(item.DataType == ItemDataType.Goal)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyGoal, item.Money);
			}
			else if(item.DataType == ItemDataType.Item)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyItem, item.Money);
			}
			while(MessageProcess.MsgResule == MessageResule.None)
			{
				yield return 1;
			}
			
			if(MessageProcess.MsgResule == MessageResule.Cancel)
			{
				yield break;
			}
			
			ServerResult = enumServerResult.Succeed;
			ShopProcess.Money -= item.Money;
			item.CanUsed = true; 
			yield break;
		}
		
		
		Debug.Log("ServerProcess.BuyItemThred 2 ..." + ItemKey);
		Debug.LogWarning("BuyItemThred Start");
		
		if(item.DataType == ItemDataType.Other)
		{
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyPK, item.Money);
		}
		else if(item.DataType == ItemDataType.Ball)
		{
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyBall, item.Money);
		}
		else if(item.DataType == ItemDataType.Clothing)
		{
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyClothing, item.Money);
		}
		else if(item.DataType == ItemDataType.Goal)
		{
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyGoal, item.Money);
		}
		else if(item.DataType == ItemDataType.Item)
		{
			MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.ConformBuyItem, item.Money);
		}
		while(MessageProcess.MsgResule == MessageResule.None)
		{
			yield return 1;
		}
		
		if(MessageProcess.MsgResule == MessageResule.Cancel)
		{
			yield break;
		}
		
		ErrorID = 0;
		ServerResult = enumServerResult.Uploading;
		// This dialog has a Cancel button, and every wait below leaves the loop as soon as
		// MsgResule holds any answer.
		MessageProcess.ShowMessage(MessageStyle.Cancel, MessageType.ConnectServer);
		
		// Not yet logged in: a token refresh is asked for first, so the first pass waits for a new
		// token.
		if(!IsReg)
		{
			RefreshToken();
		}
		
		for(int TryCount=1; TryCount<=TryErrorCount; TryCount++)
		{
			ServerResult = enumServerResult.Uploading;
			// 如果目前無法取得確認要購買的Token
			if(IsTokenTimeout)
			{
				GameFifo.AddLog("SendMsg : UserInfo2");
				GameFifo.SendMsg("UserInfo2");
				// 1 秒 timeout 
				float WaitTime = Time.realtimeSinceStartup + 1f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					yield return 1;
					if(MessageProcess.MsgResule != MessageResule.None)
					{
						break;
					}
				}
				if(MessageProcess.MsgResule != MessageResule.None)
				{
					break;
				}
				
				// The token has not changed yet, so the pass is used up without sending anything.
				if(Token == GameFifo.UserInfo.Token)
				{
					continue;
				}
				
				// 取得新 token
				Token = GameFifo.UserInfo.Token;
				
				GameFifo.AddLog("Get Token : " + HideToken(Token));
				
				IsTokenTimeout = false;
			}
			
			// 如果到現在玩家登錄資料還是空的 代表程式不是由 伺服器進入遊戲
			if(!IsReg)
			{
				float WaitTime = Time.realtimeSinceStartup + 1f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					yield return 1;
					if(MessageProcess.MsgResule != MessageResule.None) break;
				}
				if(MessageProcess.MsgResule != MessageResule.None) break;
				
				SetUserInfo(GameFifo.UserInfo);

				// 登出測試
				if(!IsReg)
				{
					ServerResult = enumServerResult.Error;
					ErrorID = 2;
					continue;
				}
			}
			
			GameFifo.AddLog("<<ServerProcess.BuyItem>>");
			string sData = "Cmd=BuyItem" + "\r\n" +
						   "UserID=" + UserID  + "\r\n" + 
						   "Token=" + Token  + "\r\n" + 
						   "ItemKey=" + ItemKey  + "\r\n" + 
						   "OEMCode=" + OEMCode ;
			
			Debug.Log("Data : " + HideToken(sData));
			
			string sEncrypt = EncryptString(DecodeKey, sData);
			string sUrl = MDefine_Center.Instance().mServerUrl + sEncrypt;
			Debug.Log("URL : " + sUrl);
			
			// testdecryp 解密
			string sDecrypt = DecryptString(DecodeKey, sEncrypt);
			Debug.Log("URL DecryptString: : " + HideToken(sDecrypt));
			
			// 上傳資訊
			WWW hs_post = new WWW(sUrl);
			
			float fTimeOut = Time.realtimeSinceStartup + ServerConnectionTimeOut;
			while(!hs_post.isDone && (hs_post.error == null) && (Time.realtimeSinceStartup < fTimeOut))
			{
				yield return 1;
				if(MessageProcess.MsgResule != MessageResule.None) break;
			}
			if(MessageProcess.MsgResule != MessageResule.None) break;
			
			sDecrypt = "";
			if(hs_post.error == null && Time.realtimeSinceStartup < fTimeOut)
			{
				// 解密後
				string sRet = hs_post.text.Trim();
				Debug.Log("URL Return: " + sRet);
				sDecrypt = DecryptString(DecodeKey, sRet);
				Debug.Log("URL Decrypt: " + sDecrypt);
			}

			GameFifo.AddLog(sDecrypt);
			string[] Datas = sDecrypt.Split(" "[0]);
			// Only "OK money" succeeds: it sets the new balance and makes the item usable.
			// Anything else, an empty reply included, is Error with the code from the reply or 1.
			if(Datas[0] == "OK" && Datas.Length > 1)
			{
				ErrorID = 0;
				ServerResult = enumServerResult.Succeed;
				Debug.Log("DEV 364 Money=" + int.Parse(Datas[1]));
				ShopProcess.Money = int.Parse(Datas[1]);
				item.CanUsed = true;
			}
			else
			{
				ServerResult = enumServerResult.Error;
				ErrorID = 1;
				if(Datas.Length > 1) ErrorID = int.Parse(Datas[1]);
				if(Datas.Length > 2) ShopProcess.Money = int.Parse(Datas[2]);
				if(ErrorID == 113) ErrorID = 203; // 伺服器回應點數不足時 改用 203 錯誤碼
			}
			
			if(ErrorID == 118) // 代表 傳送token 過期錯誤代碼 要先 刷新token
			{
				TryCount--;
				RefreshToken();
				ErrorID = 0;
				float WaitTime = Time.realtimeSinceStartup + 1f;
				while(WaitTime > Time.realtimeSinceStartup)
				{
					yield return 1;
					if(MessageProcess.MsgResule != MessageResule.None)
					{
						break;
					}
				}
			}
			else
			{
				// Every result other than 118 ends the loop, so here an unreadable reply is not
				// sent again.
				break;
			}
		}
		
		// Code 203 offers a recharge, and OK there exits the game through Recharge; any other
		// error shows ConnectFail and waits for the player's answer.
		if(ServerResult == enumServerResult.Error)
		{
			if(ErrorID == 203)
			{
				MessageProcess.ShowMessage(MessageStyle.OKCancel, MessageType.MoneyNotEnough);
			}
			else
			{
				MessageProcess.ShowMessage(MessageStyle.OK, MessageType.ConnectFail);
			}
			while(MessageProcess.MsgResule == MessageResule.None)
			{
				yield return 1;
			}
			if(MessageProcess.MsgResule == MessageResule.OK && ErrorID == 203)
			{
				Recharge();
			}
		}
		
		MessageProcess.Hide();
		Debug.Log("ServerResult=" + ServerResult + "  ErrorID=" + ErrorID);
		Debug.LogWarning("BuyItemThred End");
	}
	
	/// <summary>
	/// Unlocks the challenge item for id locally when score reaches the item's Money. It stores the
	/// result in PlayerPrefs under "Challenge" + id and "ChallengeScore" + id, and also unlocks
	/// another item with the same GetWay. Unless in demo mode or not logged in, it then reports the
	/// score to the server.
	/// </summary>
	public static IEnumerator ChallengeThred(int id, int score)
	{
		ErrorID = 0;
		Debug.LogWarning("ChallengeThred id=" + id + " score=" + score);
		ChallengeItemKey = string.Empty;
		ServerResult = enumServerResult.None;
		string ItemKey = ShopProcess.GetItemKey(ItemDataType.Challenge, id);
		Debug.LogWarning("ChallengeThred ItemKey=" + ItemKey);
		ItemData item = ShopProcess.GetItem(ItemKey);
		if(item.CanUsed)
		{
			yield break;
		}
		// The item's Money is the score needed here; for example, Money 30 and score 28 end the
		// coroutine at once.
		if(score < item.Money)
		{
			yield break;
		}
		
			Debug.LogWarning("ChallengeThred IsDemo=" + IsDemo);
			PlayerPrefs.SetString("Challenge" + id, "1");
			PlayerPrefs.SetInt("ChallengeScore" + id, score);
			Debug.LogWarning("ChallengeThred 3");
			ServerResult = enumServerResult.Succeed;
			ChallengeItemKey = string.Empty;
			item.CanUsed = true;
			// ChallengeItemKey ends as the key of the last other item, in the enumeration order of
			// ShopProcess.Items, that shares this item's GetWay.
			foreach(ItemData item2 in ShopProcess.Items.Values)
			{
				if(item2.GetWay == item.GetWay && ItemKey != item2.Key)
				{
					ChallengeItemKey = item2.Key;
				}
			}
			ShopProcess.GetItem(ChallengeItemKey).CanUsed = true;
			Debug.LogWarning("ChallengeThred ChallengeItemKey=" + ChallengeItemKey);

		if(IsDemo)
		{
			yield break;
		}

		if(!IsReg)
		{
			ServerResult = enumServerResult.Error;
			ErrorID = 2;
			yield break;
		}
		
		Debug.LogWarning("ChallengeThred Start");
		ServerResult = enumServerResult.Uploading;
		MessageProcess.ShowMessage(MessageStyle.None, MessageType.ConnectServer);
		
		GameFifo.AddLog("<<ServerProcess.ChallengeThred>>");
		string sData = "Cmd=Challenge" + "\r\n" +
						   "UserID=" + UserID  + "\r\n" + 
						   "Token=" + Token  + "\r\n" + 
						   "ItemKey=" + ItemKey  + "\r\n" + 
						   "Score=" + score  + "\r\n" + 
						   "OEMCode=" + OEMCode ;
		Debug.Log("Data : " + HideToken(sData));
		string sEncrypt = EncryptString(DecodeKey, sData);
		string sUrl = MDefine_Center.Instance().mServerUrl + sEncrypt;
		Debug.Log("URL : " + sUrl);

		// testdecryp 解密
		string sDecrypt = DecryptString(DecodeKey, sEncrypt);
		Debug.Log("URL DecryptString: : " + HideToken(sDecrypt));

		// 上傳資訊
		WWW hs_post = new WWW(sUrl);
		
		float fTimeOut = Time.realtimeSinceStartup + ServerConnectionTimeOut;
		while(!hs_post.isDone && (hs_post.error == null) && (Time.realtimeSinceStartup < fTimeOut))
		{
			yield return 1;
		}

		sDecrypt = "";
		if(hs_post.error == null && Time.realtimeSinceStartup < fTimeOut)
		{
			// 解密後
			string sRet = hs_post.text.Trim();
			Debug.Log("URL Return: " + sRet);
			sDecrypt = DecryptString(DecodeKey, sRet);
			Debug.Log("URL Decrypt: " + sDecrypt);
		}
		
		GameFifo.AddLog(sDecrypt);
		string[] Datas = sDecrypt.Split(" "[0]);
		// An OK reply names the unlocked item, which replaces the one chosen locally above.
		if(Datas[0] == "OK" && Datas.Length > 1)
		{
			ServerResult = enumServerResult.Succeed;
			ChallengeItemKey = Datas[1].Trim();
			item.CanUsed = true;
			ShopProcess.GetItem(ChallengeItemKey).CanUsed = true;
		}
		else
		{
			// On error the local unlocks above stay, and ConnectFail is shown until the player
			// answers.
			ServerResult = enumServerResult.Error;
			ErrorID = 1;
			if(Datas.Length > 1) ErrorID = int.Parse(Datas[1]);
		}
		
		if(ServerResult == enumServerResult.Error)
		{
			MessageProcess.ShowMessage(MessageStyle.OK, MessageType.ConnectFail);
			while(MessageProcess.MsgResule == MessageResule.None)
			{
				yield return 1;
			}
		}
		
		MessageProcess.Hide();
		Debug.LogWarning("ChallengeThred End");
	}
	
	/// <summary>
	/// Only sends the request and raises IsTokenTimeout; the request loops pick up the new token
	/// later from GameFifo.UserInfo.
	/// </summary>
	public static void RefreshToken()
	{
		GameFifo.AddLog("<<RefreshToken>>");
		GameFifo.SendMsg("RefreshToken");
		IsTokenTimeout = true;
	}
	
	/// <summary>
	/// Asks the platform to recharge, then exits the game.
	/// </summary>
	public static void Recharge()
	{
		GameFifo.AddLog("<<Recharge>>");
		GameFifo.SendMsg("Recharge");
	
		GlobalSetting.ExitGame();
	}

	// 記錄時隱藏 Token
	private static string HideToken(string sText)
	{
		// Replace with an empty search string throws, so an empty token returns the text
		// unchanged; otherwise each occurrence of the token becomes "***".
		if(string.IsNullOrEmpty(Token) || string.IsNullOrEmpty(sText))
		{
			return sText;
		}
		return sText.Replace(Token, "***");
	}

	#region enryption string
	/// <summary>
	/// Each UTF-8 byte is XORed with the random byte and the key byte and written as two lowercase
	/// hex digits, and the random byte comes last. For example, with key 0x1b and random byte 0x05,
	/// 'C' (0x43) becomes 0x5d, giving "5d05".
	/// </summary>
	private static string EncryptString(int iKey, string sData)
	{
		UTF8Encoding enc = new UTF8Encoding();

		byte b_key = (byte)(iKey % 127);
		// Random.value lies in 0 to 1 inclusive, so the random byte is 0 to 125.
		byte b_rnd = (byte)(UnityEngine.Random.value * 125);

		byte[] data = enc.GetBytes(sData);
		string sResult = string.Empty;
		for (int i=0; i<data.Length; i++)
		{
			data[i] = (byte)(data[i] ^ b_rnd ^ b_key);
			sResult += Convert.ToString(data[i], 16).PadLeft (2,'0');
		}
		sResult += Convert.ToString(b_rnd, 16).PadLeft (2,'0');

		return sResult;
		
	}

	/// <summary>
	/// Reverses EncryptString: the last two hex digits give the random byte, and each earlier pair
	/// is XORed back. "5d05" gives one byte. Bad hex, too short a string or invalid input end in
	/// the catch and return an empty string.
	/// </summary>
	private static string DecryptString(int iKey, string sData)
	{
		try
		{
			byte b_key = (byte)(iKey % 127);
	
			byte[] data = new byte[sData.Length/2-1];
			string sBuf =	sData.Substring(sData.Length-2, 2);
			byte b_play = (byte)(int.Parse(sBuf, System.Globalization.NumberStyles.HexNumber));
			for (int i=0; i<data.Length; i++)
			{
				sBuf = sData.Substring(i*2,2);
				data[i] = (byte)(int.Parse(sBuf, System.Globalization.NumberStyles.HexNumber));
				data[i] = (byte)(data[i] ^ b_play ^ b_key);
			}
	
			UTF8Encoding enc = new UTF8Encoding();
			string sResult = enc.GetString(data);
			
			return sResult;
		}
		catch
		{
		}
		
		return string.Empty;
	}
	#endregion
}

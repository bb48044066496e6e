/*
 * Builds a static catalogue of shop and challenge entries and applies player selections from it.
 * Each entry is stored both in a Hashtable, under a key of one letter plus two digits, and in an
 * ArrayList for its type. Init fills the two default player slots, creates the lists, registers
 * every entry and then calls RefreshChallenge, so it has to run before any lookup or ChooseItem
 * call. RefreshChallenge unlocks entries from saved challenge results. ChooseItem marks one entry
 * per type as in use and copies its id into the player's data.
 */
using UnityEngine;
using System.Collections;
public class ShopProcess
{
	public static int Money = 0;
	
	// 所有物件的清單
	public static Hashtable Items = new Hashtable();
	
	/// <summary>
	/// One ArrayList per ItemDataType, indexed by the enum's integer value, holding the same
	/// ItemData objects as Items in the order they were registered.
	/// </summary>
	public static ArrayList[] ItemLists = new ArrayList[6];
	
	//初始化
	public static void Init()
	{
		MainProcess.Players[1].ID = 1;
		MainProcess.Players[1].SexType = 0;
		MainProcess.Players[1].ClothingType = 0;
		MainProcess.Players[1].GoalType = 0;
		MainProcess.Players[1].BallType = 0;
		MainProcess.Players[1].ItemType = 0;
		MainProcess.Players[1].HandType = (int)DominantHand.Right;
		
		MainProcess.Players[2].ID = 2;
		MainProcess.Players[2].SexType = 0;
		MainProcess.Players[2].ClothingType = 0;
		MainProcess.Players[2].BallType = 0;
		MainProcess.Players[2].GoalType = 0;
		MainProcess.Players[2].ItemType = 0;
		MainProcess.Players[2].HandType = (int)DominantHand.Right;

		// The lists must exist before AddItemData runs, because it appends to them.
		ItemLists[0] = new ArrayList();
		ItemLists[1] = new ArrayList();
		ItemLists[2] = new ArrayList();
		ItemLists[3] = new ArrayList();
		ItemLists[4] = new ArrayList();
		ItemLists[5] = new ArrayList();
		
		// 開始加入購買資料
		AddItemData(ItemDataType.Clothing, 0, ItemGetWay.Free, 0); // 基礎
		AddItemData(ItemDataType.Clothing, 1, ItemGetWay.Challenge1, 0); // 挑戰1
		AddItemData(ItemDataType.Clothing, 2, ItemGetWay.Challenge2, 0); // 挑戰2
		AddItemData(ItemDataType.Clothing, 3, ItemGetWay.Challenge3, 0); // 挑戰3
		AddItemData(ItemDataType.Clothing, 4, ItemGetWay.Shop, 200); // 水軍
		AddItemData(ItemDataType.Clothing, 5, ItemGetWay.Shop, 200); // 鄉民
		AddItemData(ItemDataType.Clothing, 6, ItemGetWay.Shop, 200); // 閃電泡泡
		AddItemData(ItemDataType.Clothing, 7, ItemGetWay.Shop, 200);

		AddItemData(ItemDataType.Ball, 0, ItemGetWay.Free, 0); // 基礎
		AddItemData(ItemDataType.Ball, 1, ItemGetWay.Shop, 100); // 水球
		AddItemData(ItemDataType.Ball, 2, ItemGetWay.Challenge4, 0); // 細菌球 挑戰第四關
		AddItemData(ItemDataType.Ball, 3, ItemGetWay.Shop, 100); // 炸彈球
		AddItemData(ItemDataType.Ball, 4, ItemGetWay.Shop, 100); // 石頭
		AddItemData(ItemDataType.Ball, 5, ItemGetWay.Shop, 100); // G8

		AddItemData(ItemDataType.Goal, 0, ItemGetWay.Free, 0); // 基礎
		AddItemData(ItemDataType.Goal, 1, ItemGetWay.Free, 0); // 草地
		AddItemData(ItemDataType.Goal, 2, ItemGetWay.Shop, 100); // 垃圾球門
		AddItemData(ItemDataType.Goal, 3, ItemGetWay.Shop, 300); // 足球球門
		AddItemData(ItemDataType.Goal, 4, ItemGetWay.Shop, 300); // 命案現場
		AddItemData(ItemDataType.Goal, 5, ItemGetWay.Shop, 300); // 足球球場
		AddItemData(ItemDataType.Goal, 6, ItemGetWay.Shop, 300); // 海沙灘
		AddItemData(ItemDataType.Goal, 7, ItemGetWay.Shop, 100); // 健身房	

		AddItemData(ItemDataType.Item, 0, ItemGetWay.Free, 0); // 基礎
		AddItemData(ItemDataType.Item, 1, ItemGetWay.Shop, 300); // 足球
		AddItemData(ItemDataType.Item, 2, ItemGetWay.Shop, 300); // 冰淇淋
		AddItemData(ItemDataType.Item, 3, ItemGetWay.Shop, 300); // 鞭子
		AddItemData(ItemDataType.Item, 4, ItemGetWay.Shop, 300); // 鍵盤乘車
		

		// 挑戰關卡
		AddItemData(ItemDataType.Challenge, 1, ItemGetWay.Challenge1, 10); //炎炎夏日
		AddItemData(ItemDataType.Challenge, 2, ItemGetWay.Challenge2, 20); //海灘測驗
		AddItemData(ItemDataType.Challenge, 3, ItemGetWay.Challenge3, 30); //命案現場
		AddItemData(ItemDataType.Challenge, 4, ItemGetWay.Challenge4, 40); //細菌派對

		AddItemData(ItemDataType.Other, 1, ItemGetWay.Shop, 500); // 清除所有戰績
		Debug.Log("AddItemData Count:" + Items.Count);
		
		// Runs after all entries exist so that saved challenge results can find their items.
		RefreshChallenge();
	}
	
	public static void RefreshChallenge()
	{
		// For each of challenges 1 to 4 saved as "1" in PlayerPrefs, the challenge entry becomes
		// usable, along with every other entry that shares its ItemGetWay. For example, a saved
		// Challenge2 unlocks E02 and Clothing C02, and Challenge4 unlocks E04 and Ball B02.
		for(int i=1; i<=4; i++)
		{
			string value = PlayerPrefs.GetString("Challenge" + i, string.Empty);
			if(value == "1")
			{
				string Key = GetItemKey(ItemDataType.Challenge, i);
				ItemData ChallengeItem = GetItem(Key);
				ChallengeItem.CanUsed = true;
				foreach(ItemData item in Items.Values)
				{
					if(item.GetWay == ChallengeItem.GetWay && Key != item.Key)
					{
						GetItem(item.Key).CanUsed = true;
					}
				}
			}
		}
	}
	
	public static bool ChooseItem(int playerid, ItemDataType dType, int id)
	{
		ItemData data = GetItem(dType, id);
		// Locked entries are refused with false, and nothing changes.
		if(!data.CanUsed)
		{
			return false;
		}
		
		// Clears IsUsed on every entry of this type except the chosen id; these flags live in the
		// shared static lists, not per player.
		foreach(ItemData item in ItemLists[(int)dType])
		{
			item.IsUsed = (item.ID == id);
		}
		
		PlayerData player = MainProcess.Players[playerid];
		// Challenge and Other selections only update the IsUsed flags.
		if(dType == ItemDataType.Clothing)
		{
			player.ClothingType = id;
		}
		else if(dType == ItemDataType.Ball)
		{
			player.BallType = id;
		}
		else if(dType == ItemDataType.Goal)
		{
			player.GoalType = id;
		}
		else if(dType == ItemDataType.Item)
		{
			player.ItemType = id;
		}
		return true;
	}
	
	public static bool AddMoney()
	{
		return true;
	}
	
	/// <summary>
	/// Logs an error when the key is missing and still returns null.
	/// </summary>
	public static ItemData GetItem(string key)
	{
		ItemData data = (ItemData)Items[key];
		if(data == null)
		{
			Debug.LogError("GetItem Fail! key=" + key);
		}
		return data;
	}
	
	/// <summary>
	/// Unlike the string overload, this one returns null for a missing entry without logging.
	/// </summary>
	public static ItemData GetItem(ItemDataType dType, int id)
	{
		string key = GetItemKey(dType, id);
		return (ItemData)Items[key];
	}
	
	public static string GetItemKey(ItemDataType dType, int id)
	{
		string key = string.Empty;
		if(dType == ItemDataType.Item)
		{
			key = "A";
		}
		else if(dType == ItemDataType.Ball)
		{
			key = "B";
		}
		else if(dType == ItemDataType.Clothing)
		{
			key = "C";
		}
		else if(dType == ItemDataType.Goal)
		{
			key = "D";
		}
		else if(dType == ItemDataType.Challenge)
		{
			key = "E";
		}
		else if(dType == ItemDataType.Other)
		{
			key = "F";
		}
		// Appends the id padded to two digits, so Clothing 3 becomes "C03"; an id of 100 or more
		// gives three digits.
		key += id.ToString("00");
		return key;
	}

	public static ArrayList GetItemList(ItemDataType dType)
	{
		return ItemLists[(int)dType];
	}
	
	private static void AddItemData(ItemDataType dType, int id, ItemGetWay gWay, int nMoney)
	{
		string key = GetItemKey(dType, id);
		ItemData data = new ItemData(key, dType, id, gWay, nMoney);
		Items.Add(key, data);
		ItemLists[(int)dType].Add(data);
	}
}

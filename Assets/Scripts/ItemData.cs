using UnityEngine;

public class ItemData {
	public string Key = string.Empty;
	public string Name = string.Empty;	
	public string PrefrabName = string.Empty;
	public ItemDataType DataType = ItemDataType.None;
	public int ID = 0;
	public ItemGetWay GetWay = ItemGetWay.Free;
	public int Money = 0;
	
	public bool CanUsed = false;
	public bool IsUsed = false;
	
	public GameObject ItemObject = null;
	
	
	/// <summary>
	/// Free items are usable at once. Other items start unusable.
	/// </summary>
	public ItemData(string key,ItemDataType dType,int id,ItemGetWay gWay,int nMoney){
		Key = key;
		DataType = dType;
		ID = id;
		GetWay = gWay;
		Money = nMoney;
		
		if(GetWay == ItemGetWay.Free){
			CanUsed = true;
		}
	}
	
	/// <summary>
	/// Builds the type prefix plus a two-digit ID, e.g. Ball with ID 3 gives "Basketball03". For
	/// Clothing, sex type 1 gives Female and anything else gives Male.
	/// </summary>
	public string GetPrefabName(int SexType){
		string ret = string.Empty;
		if(DataType == ItemDataType.Item){
			ret = "Item";
		}else if(DataType == ItemDataType.Ball){
			ret = "Basketball";
		}else if(DataType == ItemDataType.Goal){
			ret = "BasketballGoal";
		}else if(DataType == ItemDataType.Clothing){
			if(SexType == 1){
				ret = "Female";
			}else{
				ret = "Male";
			}
		}
		
		ret += ID.ToString("00");
		return ret;
	}
}

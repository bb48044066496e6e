using UnityEngine;
using System.Collections;

/// <summary>
/// The achievement table (Resources/Achievement.txt) and the player's progress. Every event name
/// (VarName) has a counter kept in PlayerPrefs, and so has every earned row. The table is read
/// the first time the class is used (GlobalSetting.Update reads mINitOK every frame).
/// </summary>
public class AchievementManager
{
	public static bool mINitOK = false;
	/// <summary>
	/// All rows in id order, so row i holds ID i + 1.
	/// </summary>
	public static ArrayList AchievementList = new ArrayList();
	// Rows earned since the last CheckAchievement.
	private static ArrayList mNewList = new ArrayList();

	static AchievementManager()
	{
		Init();
	}

	/// <summary>
	/// Reads the table and the earned flags again. A line is: ID, VarName, Count, Kind, Name,
	/// Description, split by tabs; lines starting with '#' are comments.
	/// </summary>
	public static void Init()
	{
		AchievementList.Clear();
		mNewList.Clear();
		TextAsset oText = (TextAsset)Resources.Load("Achievement");
		mINitOK = oText != null;
		if (!mINitOK) {
			return;
		}
		foreach (string sLine in oText.text.Split('\n')) {
			string[] sCol = sLine.TrimEnd('\r').Split('\t');
			if (sCol.Length < 6 || sCol[0].StartsWith("#")) {
				continue;
			}
			AchievementData oData = new AchievementData();
			oData.ID = int.Parse(sCol[0]);
			oData.VarName = sCol[1];
			oData.Count = int.Parse(sCol[2]);
			oData.Kind = int.Parse(sCol[3]);
			oData.Name = sCol[4];
			oData.Description = sCol[5];
			oData.IsGet = PlayerPrefs.GetInt("AchievementGet " + oData.ID, 0) == 1;
			AchievementList.Add(oData);
		}
	}

	/// <summary>
	/// Adds iCount to the counter of iVarName and earns every row of that name it reaches.
	/// </summary>
	public static void AddVarCount(string iVarName, int iCount)
	{
		int iNow = PlayerPrefs.GetInt("AchievementVar " + iVarName, 0) + iCount;
		PlayerPrefs.SetInt("AchievementVar " + iVarName, iNow);
		foreach (AchievementData oData in AchievementList) {
			if (oData.VarName == iVarName && !oData.IsGet && iNow >= oData.Count) {
				oData.IsGet = true;
				PlayerPrefs.SetInt("AchievementGet " + oData.ID, 1);
				mNewList.Add(oData);
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Returns the rows earned since the last call (each row is reported once).
	/// </summary>
	public static ArrayList CheckAchievement()
	{
		ArrayList oList = mNewList;
		mNewList = new ArrayList();
		return oList;
	}

	public static bool CheckAchievementGet(int iID)
	{
		foreach (AchievementData oData in AchievementList) {
			if (oData.ID == iID) {
				return oData.IsGet;
			}
		}
		return false;
	}
}

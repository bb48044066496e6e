/*
 * Draws a debug IMGUI row with a key field, a count field and a Check button. On a click it scans
 * AchievementManager.AchievementList for the first entry whose VarName equals the key, and adds
 * the parsed count to that variable.
 */
using UnityEngine;
//Achivement test UI BUG
public class AchivementTestBug : MonoBehaviour {
	
	private int count;
	private string key = string.Empty;
	private string countText = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	void OnGUI () {
		// input VarName
		GUI.Label(new Rect(50,100,30,25),"Key");
		key = GUI.TextField(new Rect(80,100,100,30),key);
		
		// input count
		GUI.Label(new Rect(185,100,30,25),"Count");
		countText = GUI.TextField(new Rect(225,100,25,30),countText);
		
		if(GUI.Button(new Rect(255,100,100,20),"Check")){
			for(int i=0;i<AchievementManager.AchievementList.Count;i++){
				AchievementData oData = (AchievementData)AchievementManager.AchievementList[i];
				if(oData.VarName != key){
					GUI.Label(new Rect(30,10,100,20),"Input errors, please retry!");
				}else{
					// TryParse sets count to 0 when the text is not an integer, and that 0 is
					// still passed on.
					int.TryParse(countText, out count);
					AchievementManager.AddVarCount(key, count);
					Debug.Log("key:"+key+"count:"+count);
					break;
				}
			}
			
		}
		
	}
}

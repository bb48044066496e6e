/*
 * Animated in-game banners for the countdown, current player, round result and throw rating, each
 * shown by swapping the texture on one of four child objects and playing its animation. Init
 * creates the object from a prefab when the scene lacks it; Start binds Me and the children and
 * hides them all, so the static wrappers work only after Start. Throw ratings also play voice
 * lines and count Perfect and Great throws to award achievements; SetResule resets both counts.
 */
using UnityEngine;
using System.Collections;

public class GamingMessage : MonoBehaviour {

	public static GamingMessage Me = null;
	
	/// <summary>
	/// Counts since the last SetResule call, so they run across all throws of a round.
	/// </summary>
	public static int PerfectCount = 0;
	public static int GreatCount = 0;
	public static void Init(){
		GameObject GMObj = GameObject.Find("GamingMessage");
		if(!GMObj){
			GMObj = (GameObject)Instantiate(Resources.Load("PrefabScene/GamingMessage"));
			GMObj.name = "GamingMessage";
		}
	}
	
	public static void SetStartTime(int sec){
		Me.SetTime(sec);
	}
	public static void SetStartPlayer(int id){
		Me.SetPlayer(id);
	}
	public static void SetEndResule(int id){
		Me.SetResule(id);
	}
	public static void SetPlayerThrowResule(int id){
		Me.SetThrowResule(id);
	}
	public static void Hide(){
		Me.TimeObject.SetActiveRecursively(false);
		Me.PlayrtObject.SetActiveRecursively(false);
		Me.ResuleObject.SetActiveRecursively(false);
		Me.ThrowResuleObject.SetActiveRecursively(false);
	}
	GameObject PlayrtObject,TimeObject,ResuleObject,ThrowResuleObject;
	void Start () {
		Me = this;
		TimeObject = transform.Find("time_start").gameObject;
		PlayrtObject = transform.Find("player_start").gameObject;
		ResuleObject = transform.Find("resule_end").gameObject;
		ThrowResuleObject = transform.Find("throw_resule").gameObject;
		Hide();
	}
	
	/// <summary>
	/// A positive sec shows that number's image; 0 shows the start image and hides it after 1 s; a
	/// negative value leaves the banner hidden.
	/// </summary>
	public void SetTime(int sec){
		TimeObject.SetActiveRecursively(false);
		string picName = string.Empty;
		if(sec>0){
			picName = "basketeball_text_"+sec;
		}else if(sec == 0){
			picName = "basketeball_text_start";
			StartCoroutine(CloseObjectThred(TimeObject,1));
		}else{
			return;
		}
		TimeObject.renderer.material.mainTexture = UIProcess_Base.GetPicture(picName);
		TimeObject.SetActiveRecursively(true);
		TimeObject.animation.Play();
	}
	
	public void SetPlayer(int id){
		PlayrtObject.SetActiveRecursively(false);
		// 0 only hides; 2 selects the second-player image, and any other value the first.
		if(id==0){
			return;
		}
		string picName = "1p game player";
		if(id==2){
			picName = "2p game player";
		}
		PlayrtObject.renderer.material.mainTexture = UIProcess_Base.GetPicture(picName);
		PlayrtObject.SetActiveRecursively(true);
		PlayrtObject.animation.Play();
	}
	public void SetResule(int id){
		
		PerfectCount=0;
		GreatCount=0;
		
		ResuleObject.SetActiveRecursively(false);
		if(id==0){
			return;
		}
		// 2 selects the failure image and any other non-zero id the success image.
		string picName = "challenge successful";
		if(id==2){
			picName = "challenge failed";
		}
		ResuleObject.renderer.material.mainTexture = UIProcess_Base.GetPicture(picName);
		ResuleObject.SetActiveRecursively(true);
		// The result animation plays at 0.4 of normal speed.
		ResuleObject.animation[ResuleObject.animation.clip.name].speed = 0.4f;
		ResuleObject.animation.Play();
	}
	public void SetThrowResule(int id){
		ThrowResuleObject.SetActiveRecursively(false);
		if(id==0){
			return;
		}
		// Ids outside 1..6 keep this default image and play no voice.
		string picName = "GOOD";
		
		if(id==1){
			picName = "GOOD";
		}else if(id == 2){
			picName = "TOO EARLY";
		}else if(id == 3){
			picName = "TOO LATE";
		}else if(id == 4){
			picName = "TOO EARLY";
		}else if(id == 5){
			picName = "PERFECT";
		}else if(id == 6){
			picName = "GREAT";
		}
		if(id==1){
			SoundProcess.SoundPlayWait(SoundType.PlayerSound1,0.8f,"voc_text_good");
		}else if(id==5){
			SoundProcess.SoundPlayWait(SoundType.PlayerSound1,0.8f,"voc_text_perfact");
		}else if(id==6){
			SoundProcess.SoundPlayWait(SoundType.PlayerSound1,0.8f,"voc_text_great");
		}
		
		if(id == 5){
			PerfectCount++;
			// Each achievement is added once, when the count reaches exactly that value.
			if(PerfectCount == 5){
				AchievementManager.AddVarCount("Perfect count 5", 1);
			}
			if(PerfectCount == 10){
				AchievementManager.AddVarCount("Perfect count 10", 1);
			}
			if(PerfectCount == 15){
				AchievementManager.AddVarCount("Perfect count 15", 1);
			}
			if(PerfectCount == 20){
				AchievementManager.AddVarCount("Perfect count 20", 1);
			}
			if(PerfectCount == 25){
				AchievementManager.AddVarCount("Perfect count 25", 1);
			}
		}
		
		
		if(id == 6){
			GreatCount++;
			if(GreatCount == 1){
				AchievementManager.AddVarCount("Great Count 1", 1);
			}
			if(GreatCount == 2){
				AchievementManager.AddVarCount("Great Count 2", 1);
			}
			if(GreatCount == 3){
				AchievementManager.AddVarCount("Great Count 3", 1);
			}
			if(GreatCount == 4){
				AchievementManager.AddVarCount("Great Count 4", 1);
			}
			if(GreatCount == 5){
				AchievementManager.AddVarCount("Great Count 5", 1);
			}
		}
		
		
		
		ThrowResuleObject.renderer.material.mainTexture = UIProcess_Base.GetPicture("ThrowResule/"+picName);
		ThrowResuleObject.SetActiveRecursively(true);
		ThrowResuleObject.animation.Play();
		// Each throw rating hides itself 1 s after it appears.
		StartCoroutine(CloseObjectThred(ThrowResuleObject,1));
	}
	
	/// <summary>
	/// Waits with Time.time, yielding one frame at a time, so the delay follows game time rather
	/// than real time.
	/// </summary>
	public IEnumerator CloseObjectThred(GameObject obj,float t){
		t += Time.time;
		while(t>Time.time){
			yield return 1;
		}
		obj.SetActiveRecursively(false);
	}
}

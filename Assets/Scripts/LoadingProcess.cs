/*
 * Shows a loading screen whose bar of 38 segments fills in step with the static LoadingStep
 * percentage. Show finds or creates the prefab instance, whose Awake sets Me, and then starts a
 * coroutine that reveals segments each frame. Hide clears IsEnabled; the coroutine then closes the
 * UI and sets LoadingIsClose.
 */
using UnityEngine;
using System.Collections;

public class LoadingProcess : MonoBehaviour {

    public static bool IsEnabled;
    public static LoadingProcess Me = null;
	
	public static void Init() {
		GameObject obj;
		obj = GameObject.Find("LoadingProcess");
		if(!obj) {
			// Show relies on Me being set by this instance's Awake.
			obj = (GameObject)GameObject.Instantiate(Resources.Load("PrefabScene/LoadingProcess"));
			obj.name = "LoadingProcess";
			
		}
	}
	
	public static void Show() {
        LoadingIsClose = false;
		Init();
		LoadingStep = 0;
		
		Me.ShowLoading ();
	}
	
	public static void Hide() {
		Me.HideLoading ();
	}

    GameObject[] LoadingBar = new GameObject[38];
    GameObject UILoading;
    GameObject LoadingPlayer;

    int BarStep;
    public static int LoadingStep;
    public static bool LoadingIsClose;
	
    void Awake() {
        Me = this;

        UILoading = transform.Find("Basketball_UI_Loading").gameObject;
        LoadingPlayer = transform.Find("Basketball_UI_Loading/Loading_player").gameObject;
        
        for (int i = 0; i < LoadingBar.Length; i++)
        {
            // The two-digit format gives child names _00 through _37.
            LoadingBar[i] = transform.Find("Basketball_UI_Loading/Bar/Loading_progress bar_" + i.ToString("00")).gameObject;
        }

		LoadingPlayer.renderer.enabled = false;

        UILoading.SetActiveRecursively(false);
    }

	public void ShowLoading () {
        StartCoroutine(LoadingThred()); 
	}

	public void HideLoading () {
        UILoading.SetActiveRecursively(false); 
        IsEnabled = false;
	}

    public IEnumerator LoadingThred()
    {
        IsEnabled = true;
        
        BarStep = 0;
        
        for (int i = 0; i < LoadingBar.Length; i++)
        {
            LoadingBar[i].renderer.enabled = false;
        }

        UILoading.SetActiveRecursively(true);

        while(IsEnabled)
        {
            // Integer math maps 0–100 to segment indexes. For example, LoadingStep 50 gives
            // 40*50/100 = 20, which shows segments 0 through 20. A value of 95 or more gives 38 or
            // higher and is clamped to 37.
            int step = (LoadingBar.Length + 2) * LoadingStep / 100;

            if (step >= LoadingBar.Length) step = LoadingBar.Length - 1;

            // BarStep only moves forward, so a falling LoadingStep leaves shown segments visible.
            while (BarStep <= step)
            {
                LoadingBar[BarStep].renderer.enabled = true; BarStep++;
            }
            yield return 1;
        }
        
        UILoading.SetActiveRecursively(false);

        LoadingIsClose = true;

    }
}

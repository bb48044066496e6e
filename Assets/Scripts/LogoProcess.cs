/*
 * Runs a short splash screen. After 0.5 seconds it plays the attached sound once and draws a
 * full-screen logo. After another 0.5 seconds it clears IsShow and destroys its own object.
 */
using UnityEngine;

public class LogoProcess : MonoBehaviour {
	
	public static bool IsShow = false;
    private bool IsPlaySound;

    private void Awake() {
       
    }

	void Start () {
		IsShow = true;
        IsPlaySound = false;
        GlobalSetting.Init();
    }

    private float ElapsedTime;

    // Counted once a frame here, since OnGUI can run more than once per frame.
    void Update() {
        ElapsedTime += Time.deltaTime;
    }

    private void OnGUI() {

        if (ElapsedTime < 0.5f) return;

        float time = ElapsedTime - 0.5f;

        if (!IsPlaySound) {
            IsPlaySound = true;
            gameObject.GetComponent<AudioSource>().Play();
        }

		Texture2D imgLogo = (Texture2D)Resources.Load("Photos/logo_anm/weldetra_anm_003");
		
        if (imgLogo != null) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imgLogo);
		
		// Because time is counted from the first 0.5 s delay, this fires once ElapsedTime passes
		// 1.0 s.
		if(time >  0.5f)
		{
            IsShow = false;
			Destroy (this.gameObject);
		}
	}
}

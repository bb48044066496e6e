using UnityEngine;

public class LogoProcess : MonoBehaviour {
	
	public static bool IsShow = false;
    private bool IsPlaySound;
    private int fps = 24;

    private void Awake() {
       
    }

	void Start () {
		IsShow = true;
        IsPlaySound = false;
        GlobalSetting.Init();
    }

    private float ThrowTime;

    // Counted once a frame here, since OnGUI can run more than once per frame.
    void Update() {
        ThrowTime += Time.deltaTime;
    }

    private void OnGUI() {

        // Nothing is drawn and no sound plays during the first 0.5 s.
        if (ThrowTime < 0.5f) return;

        float time = ThrowTime - 0.5f;

        if (!IsPlaySound) {
            IsPlaySound = true;
            AudioSource audio = gameObject.GetComponent<AudioSource>();
            audio.Play();
        }

		int KeyImage = (int)(time * fps);
		
		Texture2D imgLogo = (Texture2D)Resources.Load("Photos/logo_anm/weldetra_anm_003");
		
        if (imgLogo != null) GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), imgLogo);
		
		// The object is destroyed 0.5 s after the sound starts, which is about 1 s in total.
		if(time >  0.5f)
		{
            IsShow = false;
			Destroy (this.gameObject);
		}
	}
}

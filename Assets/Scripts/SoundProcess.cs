/*
 * Plays music and sound effects through a fixed bank of AudioSources on one persistent object,
 * reached through static methods. Awake adds twelve sources: the first two loop and the rest play
 * once. Each SoundType value is used directly as an index into that bank. Clips are loaded by name
 * from the Resources Audio folder on first use and then cached. A comma-separated name plays its
 * first part at once and queues the rest, which Update starts one by one as the channel falls
 * silent; delayed plays run as coroutines on the instance that Awake saves.
 */
using UnityEngine;
		using System.Collections;
		using System.Collections.Generic;
		
public class SoundProcess : MonoBehaviour {

	public static float SoundLevel = 0.75f;
	public static float MusicLevel = 0.5f;	
	
	/// <summary>
	/// Clip cache keyed by sound name; once a name is loaded it is never loaded again.
	/// </summary>
	private static Hashtable Sounds = new Hashtable();
	private static ArrayList Audios = new ArrayList();
	private static string NowSongName = string.Empty;
	/// <summary>
	/// Parallel queues: entry i here is the channel and entry i of SoundNameQueue is the clip name,
	/// so both are always added to and removed from together.
	/// </summary>
	private static ArrayList SoundIDQueue = new ArrayList();
	private static ArrayList SoundNameQueue = new ArrayList();	
	private static SoundProcess Me = null;

	public static void Init() {
		GlobalSetting.Init ();
	}

	void OnApplicationQuit() {
		SoundStopAll();
	}

	void OnLevelWasLoaded (int level) {
	}
	
	void Awake() {
		Me = this;
		
		GlobalSetting.Init();
		
		Object.DontDestroyOnLoad(this.gameObject);
		
		for(int i=0; i < 2; i++) {
			AudioSource asource = this.gameObject.AddComponent<AudioSource>();
			asource.loop = true;
			Audios.Add(asource);
		}
		
		// Starts at the current count, so these one-shot channels fill indices 2 through 11.
		for(int i=Audios.Count; i <= 11; i++) {
			AudioSource asource = this.gameObject.AddComponent<AudioSource>();
			asource.loop = false;
			Audios.Add(asource);			
		}
	}

	void Start() {
	}

	void Update() {
		// Only the head of the queue is checked, and only once its channel has stopped; for
		// "a,b,c" on one channel, b starts the frame after a ends and c after b.
		if(SoundIDQueue.Count == 0) return;

		AudioSource source = (AudioSource)Audios[(int)SoundIDQueue[0]];
		if (source.isPlaying) return;
	
		int id = (int)SoundIDQueue[0];
		string soundname = (string)SoundNameQueue[0];
		SoundIDQueue.RemoveAt(0);
		SoundNameQueue.RemoveAt(0);
		SoundPlayNow((SoundType)id, soundname);	
	}

	// Use this function if you need to play a Music (SoundType.Music)
	public static void MusicPlay(string MusicName) {
		AudioSource asource = (AudioSource)Audios[(int)SoundType.Music];
		// Asking for the song already playing does nothing, so it is not restarted.
		if(NowSongName == MusicName && asource.isPlaying) return;
		NowSongName = MusicName;
		SoundPlayNow(SoundType.Music, MusicName);
	}
	
	// Internal, Call SoundPlay instead
	public static void SoundPlayNow(SoundType SType, string SoundName) {
		int pos = (int)SType;
		AudioSource asource = (AudioSource)Audios[pos];
		float fVol = 0;
	
		if(Sounds.Contains(SoundName) == false) {
			Sounds.Add(SoundName, Resources.Load("Audio/" + SoundName) as AudioClip);
		}
		
		asource.clip = (AudioClip)Sounds[SoundName];
		if(asource.isPlaying) asource.Stop();

		if(pos == (int)SoundType.Music) fVol = MusicLevel; else fVol = SoundLevel;
		asource.volume = fVol;
		asource.Play();
	}
	
	// Use this function if you need to play a Sound
	public static void SoundPlay(SoundType SType, string SoundName) {
		int nType = (int)SType;
		if(Audios.Count == 0) Init();
		
		// Pending parts from an earlier call are dropped, so a new call cancels the rest of the
		// last sequence.
		SoundIDQueue.Clear();
		SoundNameQueue.Clear();
		
		if(SoundName.IndexOf(",") >= 0) {
			string[] Split = SoundName.Split(","[0]);
		
			SoundName = Split[0];
			for(int i=1; i < Split.Length; i++) {
				SoundIDQueue.Add(nType);
				SoundNameQueue.Add(Split[i]);
			}
		}

		SoundPlayNow(SType, SoundName);
	}
	
	// Check Sound is Playing.
	public static bool IsSoundPlaying(SoundType SType) {
		int nType = (int)SType;
		if(Audios.Count == 0) Init();

		AudioSource asource = (AudioSource)Audios[nType];
		return asource.isPlaying;
	}

	// Sound Pause module
	public static void SoundPause(SoundType SType) {
		int nType = (int)SType;
		if(Audios.Count == 0) Init();
		
		AudioSource asource = (AudioSource)Audios[nType];
		asource.Pause();
	}
	
	// Sound Stop module
	public static void SoundStop(SoundType SType) {
		int nType = (int)SType;
		if(Audios.Count == 0) Init();
		
		AudioSource asource = (AudioSource)Audios[nType];
		asource.Stop();
	}
	
	// Sound All Stop module
	public static void SoundStopAll() {
		foreach(AudioSource ASound in Audios) {
			ASound.Stop();
		}
	}	
	
	// Sound Play with Volume settings
	public static void SoundPlay(SoundType SType, string SoundName, float Vol) {
		// After the play, which resets the volume to the global level.
		SoundPlay(SType, SoundName);
		SetSoundVolume(SType, Vol);
	}
	
	// Set Sound Volume
	public static void SetSoundVolume(SoundType SType, float fVol) {
		int nType = (int)SType;
		if(Audios.Count == 0) Init();

		if(nType == (int)SoundType.Music) {
			fVol *= MusicLevel;
		} else {
			fVol *= SoundLevel;
		}
		
		// A Vol of 0.8 on an effect channel gives 0.8 × 0.75 = 0.6, while 3 on music gives 1.5,
		// which is clamped to 1.
		if(fVol < 0.0f) fVol = 0.0f; else if (fVol > 1.0f) fVol = 1.0f;

		AudioSource asource = (AudioSource)Audios[nType];
		asource.volume = fVol;
	}

	// Play Sound after WaitTime (Call SoundPlay internally)
	public static void SoundPlayWait(SoundType SType, float WaitTime, string SoundName) {
		Me.SetSoundPlayWait(SType, WaitTime, SoundName);
	} 
	
	public void SetSoundPlayWait(SoundType SType, float WaitTime, string SoundName) {
		StartCoroutine(Me.PlaySoundThred(SType, WaitTime, SoundName));
	}
	
	public IEnumerator PlaySoundThred(SoundType SType, float WaitTime, string SoundName) {
		// Turns the delay into an absolute time and yields every frame until that time passes; the
		// sound then goes through SoundPlayNow, so commas are not split and the queue is left as
		// it is.
		WaitTime += Time.time;
		while (WaitTime > Time.time) {
			yield return 1;
		}
		SoundPlayNow(SType, SoundName);
	}

}

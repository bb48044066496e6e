/*
 * Replays this object's animation once at random intervals, each time at a random speed, and plays
 * SoundClip once when the clip time reaches PlayTime, only while the static IsEnabled is set.
 * Example: RandomSpeed 0.25 gives speeds from 0.75 to 1.25; waits run from 0 to RandomWaitTime
 * seconds.
 */
using UnityEngine;

public class ItemSound : MonoBehaviour
{
	public AudioClip SoundClip;
	public float PlayTime = 0;
	
	public float RandomWaitTime = 2;
	public float RandomSpeed = 0.25f;
	
	private float SoundPlayTime;
	private float NextTime;
	private bool IsPlayed = false;
	
	private AudioSource SoundSource;
	private AnimationState anim;
	
	public static bool IsEnabled = false;
	
	void Start(){
		anim = this.gameObject.animation[this.animation.clip.name];
		SoundSource = gameObject.AddComponent<AudioSource>();
		SoundSource.loop = false;
		SoundSource.Stop();
		anim.wrapMode = WrapMode.Once;
	}
	
	void  Update (){
		if(!IsEnabled && SoundSource.isPlaying){
			SoundSource.Stop ();
		}
		
		if(animation.isPlaying){
				if(anim.time >= SoundPlayTime && !IsPlayed){
					IsPlayed = true;
					if(IsEnabled){
						SoundSource.volume = SoundProcess.SoundLevel;
						SoundSource.clip = SoundClip;
						SoundSource.Play();
					}
				}
		}else{
			//play anim
			if(NextTime == 0){
				// NextTime of 0 means no replay is scheduled yet.
				NextTime = Time.time + (Random.value*RandomWaitTime);
			}else if(Time.time > NextTime){
				//play
				anim .speed = Random.value*RandomSpeed*2 - RandomSpeed + 1;
				// anim.time is clip time, which the speed already scales.
				SoundPlayTime = PlayTime;
				NextTime = 0;
				IsPlayed = false;
				animation.Play();
			}
		}
		
	}
	
}

using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Plays the game's sounds while the sound setting is on; boss clips are listed by boss number.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static SoundManager soundManger;
	public AudioClip heroBatTu;
	public AudioClip bomBoss3Fire;
	public List<AudioClip> bossLaugh;
	public List<AudioClip> bossDie;
	public List<AudioClip> bossHit;
	private AudioSource audioSource;

	void Awake(){
		soundManger = this;
		audioSource = GetComponent<AudioSource> ();
	}

	public void MakeHeroBatTuSound(){
		PlaySound (heroBatTu);
	}

	public void MakeBomBoss3Fire(){
		PlaySound (bomBoss3Fire);
	}

	public void MakeBossLaughSound(int bossNumber){
		PlaySound (bossLaugh[bossNumber - 1]);
	}

	public void MakeBossDieSound(int bossNumber){
		PlaySound (bossDie[bossNumber - 1]);
	}

	public void MakeBossHitSound(int bossNumber){
		PlaySound (bossHit[bossNumber - 1]);
	}

	void PlaySound(AudioClip clip){
		if (ObscuredPrefs.GetBool ("SoundOn")) {
			audioSource.PlayOneShot (clip);
		}
	}

}

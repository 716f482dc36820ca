/*
 * Central audio singleton: mixer mute switches, one-shot and looped effects, and throttled
 * character voice lines. SoundType and CharacterSoundType values index the sounds and
 * characterSounds arrays, so the array order in the inspector must follow the enum order. Update
 * keeps the defusing source in step with canPlayDefusingSound, which bombs set, and advances the
 * voice timer only during unpaused, unended play. PlayCharacterSound drops a request within 5 s of
 * the last line, while paused or after game end unless acceptPause is false, or while a line is
 * playing; otherwise it plays the clip after a delay.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;
using System.Collections;

public class AudioManager : Singleton<AudioManager>{

	public AudioMixer masterMixer;
	public AudioMixer soundMixer;
	public AudioSource soundAudioSource;
	public AudioSource voiceoverAudioSource;
	public AudioSource soundAudioSourceRiver;
	public AudioSource soundAudioSourceDefusing;
	public AudioSource soundAudioSourceAmbient01;
	public AudioSource musicAudioSource;
	public AudioSource uiAudioSource;

	public Sound[] sounds;
	public Sound[] characterSounds;

	public bool canPlayDefusingSound { get; set; }

	// iba ak je viac ako 5 sec spolu vsetky rec
	float timeBetweenVoice = 10;

	#region API
	public enum SoundType
	{
		/// <summary>
		/// -1 fails the index check in every play method, so None plays nothing.
		/// </summary>
		None = -1,
		// default game:
		Click = 0,
		CollectCoin, // 1
		CollectTime, //2
		AirplanePassing, // 3
		Buy, //4
		JumpBarel, // 5
		JumpWater, //6
		CarHit, // 7
		BombDefused, // 8
		BombDefusing, //9
		Emp, // 10
		Gate_Close, // 11
		Jump01,  //12
		Jump02,  //13
		Jump03,  //14
		Jump04,  //15
		Jump05,  //16
		Jump06,  //17
		Claim, //18
		FlashGrenade, //19 
		BoxReward, // 20
		Wrong, // 21
		CodeLockBeep, // 22
		FuseGrab, // 23
		FuceClick, // 24
		Positive, // 25
		CollectMagnet, // 26
		CheckpointSuccess, // 27
		RankUp, // 28
		GameOver, // 29
		Slide, // 30
		ZoomIn, // 31
		Fireworks, // 32
		CardHide, // 33
		CardMix, // 34
		CardMoveToLoot, // 35
		CardShow, // 36
		CardTwistLong, // 37
		CardTwistShort, // 38
		CollectGrenade, // 39
		CollectLetter, // 40
		AddedStar, // 41
	}

	public enum CharacterSoundType
	{
		None = -1,
		ReadyForAction = 0,
		Smell = 1, // wha is that?
		Waiting = 2, // kde si a co sa stalo nestojim s sebou
		Waiting2 = 3,
		BetterSuit = 4,
		Waiting3 = 5,
		TickTack = 6,
		Defusing = 7,
		Traffic = 8,
		Medic = 9,
		Boat,
		Boat3,
		Poh,
		Poh2,
		Waiting5, // Tak kde si
		Grenade,
		Easy,
		Close,
		DearGod,
		Help,
		GoodTeam,
		ReadyForAction2,
		Noo,
		Traffic2,
		Highscore, // Like that
		Highscore2,
		LevelUp,
		Hit,
		Hit2,
		Hit3,
		Noo2,
		Imgood,
		GoAhead,
		Backtowork,
		Iloveit,
		ProceedWithcaution,
		Ilovebombs,
		BombEnthusiast,
		UNUSED,
		WeDidIt,
		Finally,
		WhatYouGot,
		MoveAlongPeople, // Traffic 3
	}
	#endregion //API

	/// <summary>
	/// The per-clip volume, used whenever a caller passes volume 0.
	/// </summary>
	[System.Serializable]
	public class Sound{
		public AudioClip audioClip;
		[Range(0f,1f)] public float volume = 1;
	}

	void Awake(){
		soundAudioSource.playOnAwake = false;
		voiceoverAudioSource.playOnAwake = false;
		soundAudioSourceAmbient01.Play();

	}

	void Start(){
		SetMusic();
		SetSounds();
	}

	void Update(){
		if (canPlayDefusingSound && !soundAudioSourceDefusing.isPlaying)
		{
			// A random clip is started each time the last one has finished, giving a continuous
			// defusing loop.
			soundAudioSourceDefusing.GetComponent<PlaySound> ().PlayRandom();
		}

		if (!canPlayDefusingSound && soundAudioSourceDefusing.isPlaying)
		{
			soundAudioSourceDefusing.Stop();
		}

		// The null check lets this run before GameMaster exists; the voice timer starts at 10, so
		// the first line passes the 5 s gate.
		if (Singleton<GameMaster>.Instance != null && !Singleton<GameMaster>.Instance.isGameEnded && !GameStateManager.isPaused)
		{
			timeBetweenVoice += Time.deltaTime;
		}

	}

	public void SetMusic(){
		// 0 dB for on and -80 dB, silent, for off, through the mixer's exposed parameter.
		masterMixer.SetFloat("Music", Singleton<GameSettings>.Instance.data.options.music ? 0 : -80);
	}

	public void SetSounds(){
		masterMixer.SetFloat("Sounds", Singleton<GameSettings>.Instance.data.options.sound ? 0 : -80);
	}

	public void MuteSounds(){
		masterMixer.SetFloat("Sounds", -80);
	}

	public void MuteMusic(){
		masterMixer.SetFloat("Music", -80);
	}

	public void UnMuteGame(){
		// The Game channel sits on soundMixer, separate from the Music and Sounds switches on
		// masterMixer.
		soundMixer.SetFloat("Game", 0);
	}

	public void MuteGame(){
		soundMixer.SetFloat("Game", -80);
	}

	#region sounds

	/// <summary>
	/// Volume 0 means use the clip's default; e.g. a clip set to 0.6 plays at 0.6 unless the caller
	/// passes a non-zero value.
	/// </summary>
	public void PlayOneShotSound(AudioSource aSource, SoundType type, float atTime = 0, float volume = 0) {
		if ((int)type >= 0 && (int)type < sounds.Length && sounds[(int)type] != null) {
			float aVol = 1;
			if (volume == 0) {
				aVol = sounds[(int)type].volume;
			}else{
				aVol = volume;
			}
			aSource.PlayOneShot(sounds[(int)type].audioClip, aVol);
		}

		// atTime is applied after the play call and whether or not the type was valid.
		if (atTime > 0) {
			aSource.time = atTime;
		}
	}

	public void PlayUiOneShotSound(SoundType type, float atTime = 0, float volume = 0) {
		if ((int)type >= 0 && (int)type < sounds.Length && sounds[(int)type] != null) {
			float aVol = 1;
			if (volume == 0) {
				aVol = sounds[(int)type].volume;
			}else{
				aVol = volume;
			}
			uiAudioSource.PlayOneShot(sounds[(int)type].audioClip, aVol);
		}

		if (atTime > 0) {
			uiAudioSource.time = atTime;
		}
	}

	public void PlayOneShotSound(SoundType type, float atTime = 0, float volume = 0) {
		if ((int)type >= 0 && (int)type < sounds.Length && sounds[(int)type] != null) {
			float aVol = 1;
			if (volume == 0) {
				aVol = sounds[(int)type].volume;
			}else{
				aVol = volume;
			}
			soundAudioSource.PlayOneShot(sounds[(int)type].audioClip, aVol);
		}

		if (atTime > 0) {
			soundAudioSource.time = atTime;
		}
	}

	public void PlaySound(SoundType type, bool loop = false, float atTime = 0, float volume = 0){
		// Stopping first means the source plays only this clip; an invalid type leaves it silent.
		soundAudioSource.Stop ();

		if ((int)type >= 0 && (int)type < sounds.Length && sounds[(int)type] != null) {
			if (volume == 0) {
				soundAudioSource.volume = sounds[(int)type].volume;
			}else{
				soundAudioSource.volume = volume;
			}

			soundAudioSource.loop = loop;
			soundAudioSource.clip = sounds[(int)type].audioClip;
			soundAudioSource.Play();
		}

		if (atTime > 0) {
			soundAudioSource.time = atTime;
		}
	}
	#endregion

	public void PlayCharacterSound(CharacterSoundType type, float waiting = 0, bool acceptPause = true){
		// The 5 s gap also holds back requests while a delayed line is still waiting.
		if (timeBetweenVoice < 5)
		{
			return;
		}

		if (Singleton<GameMaster>.Instance.isGameEnded && acceptPause)
		{
			return;
		}

		if (GameStateManager.isPaused &&acceptPause)
		{
			return;
		}

		if (!voiceoverAudioSource.isPlaying)
		{
			// The timer is reset when the line is scheduled and again when it plays, so the gap
			// counts from when it starts.
			timeBetweenVoice = 0;
			StartCoroutine(IE_PlayCharacterSound(type, waiting));
		}else{
			Debug.Log("uz hraju");
		}
	}

	IEnumerator IE_PlayCharacterSound(CharacterSoundType type, float waitingTime){
		yield return new WaitForSeconds(waitingTime);
		timeBetweenVoice = 0;
		// The same bounds and null check as the effect methods; only the clip's own volume is
		// used.
		if ((int)type >= 0 && (int)type < characterSounds.Length && characterSounds[(int)type] != null) {
			float aVol = 1;
			aVol = characterSounds[(int)type].volume;

			voiceoverAudioSource.PlayOneShot(characterSounds[(int)type].audioClip, aVol);
		}
	}

	public void PlayUiClick(){
		PlayUiOneShotSound(SoundType.Click);
	}
}

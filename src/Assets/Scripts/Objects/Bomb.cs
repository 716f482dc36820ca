/*
 * Runs a live bomb: its countdown, the hold-to-defuse progress, and the explosion or successful
 * defuse. While the game is not paused and the bomb is armed and undefused, Update lowers timer
 * each frame and calls Explode at zero. During a defuse it first spends a 0.25 s delay, then runs
 * down defusingTimer, then calls Defuse. A defuse waits 1.3 s, then flies the mesh, faster and
 * faster, to the top-right of the screen; on arrival the object is deactivated and the game bar
 * animates its count. Awake calls Init, which returns the bomb to an unarmed state.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Bomb : BaseBomb{

	public Transform meshTransform;
	public GameObject explosionObject;
	public AudioSource audioBombTicking;
	public PlaySound playSound;
	public MeshRenderer[] meshRenderer;
	public TweenLightIntensity tweenLight;
	public ParticleSystem defusingParticle;

	private float poolReleaseTime;

	/// <summary>
	/// Corner flight state: a countdown before the flight starts, a flag while it runs, and a speed
	/// that grows over time.
	/// </summary>
	private bool gotoScreenCorner = false;
	private float gotoScreenCornerSpeed;
	private float gotoScreenCornerForTime;

	Camera mainCamera;

	void Awake(){
		mainCamera = Camera.main;
		Init();
	}

	void Update(){
		if (!GameStateManager.isPaused && active && !wasDefused) {
			if (timer > 0) {
				timer -= Time.deltaTime;
				// One decimal place, e.g. 4.27 shows as "4.3".
				timeLabel = timer.ToString("F1");
			}
			else
			{
				Explode();
			}

			if (defusing && !wasDefused) {
				// The particle Play call repeats every frame of the delay; defusingTimer does not
				// drop until the delay has run out.
				if (defusingDelay >= 0) {
					defusingDelay -= Time.deltaTime;

					defusingParticle.Play();
				} else if (defusingTimer >= 0) {
					defusingTimer -= Time.deltaTime;
				} else {
					Defuse();
				}
			}
		}

		// Defuse sets this to 1.3; when it runs out, the flight to the corner begins.
		if (gotoScreenCornerForTime > 0)
		{
			gotoScreenCornerForTime -= Time.deltaTime;
			if (gotoScreenCornerForTime <= 0)
			{
				gotoScreenCorner = true;
			}
		}

		if (gotoScreenCorner)
		{
			// Viewport point (0.95, 0.93) is near the top-right corner, taken 1 unit in front of
			// the camera.
			Vector3 target = mainCamera.ViewportToWorldPoint(new Vector3(0.95f, 0.93f, 1));

			// Speed is the largest step allowed per frame and grows by 2.8 per second; e.g. at 60
			// fps it is about 2.8 units per frame after one second.
			gotoScreenCornerSpeed += Time.deltaTime * 2.8f;
			
			meshTransform.position = Vector3.MoveTowards(meshTransform.position, target, gotoScreenCornerSpeed);
			// Within 0.1 units of the corner the bomb hides itself and the game bar counts it.
			if (Vector3.Distance(meshTransform.position, target) < 0.1f) {
				gotoScreenCorner = false;
				gameObject.SetActive(false);
				
				Singleton<UiManager>.Instance.gameBar.AnimateIncreasingDefusedBombs();
			}
		}
	}

	public override void Explode(){
		// If the BombMalfunction value is below the stored luck (cast to int), BombManager
		// disables the bomb and luck resets to 0 instead of the bomb exploding.
		if (Singleton<PowerUpManager>.Instance.GetPowerUpValue(PowerUp.BombMalfunction) < (int)Singleton<GameSettings>.Instance.data.defusedBombsLuck) {
			Singleton<BombManager>.Instance.DisableBombByMalfunction();
			Singleton<GameSettings>.Instance.data.defusedBombsLuck = 0;
		}else{
			// The flag is dropped here because base.Explode clears isHighscoreBomb right after.
			if (isHighscoreBomb)
			{
				CreateHighscoreFlag();
			}

			base.Explode();

			StopDefusing();
			active = false;
			explosionObject.SetActive(true);

			for (int i = 0; i < meshRenderer.Length; i++) {
				// Only the renderers are turned off, so the object stays alive while the explosion
				// object and light tween play.
				meshRenderer[i].enabled = false;
			}

			Singleton<BombManager>.Instance.HideBombInfo(this);

			tweenPlayer.StopAllGroups();
			tweenPlayer.ResetToStartAllGroups();
			tweenLight.PlayForward();

			// With bombNotExploding set, the game does not end, but the sound and the analytics
			// event below still run.
			if (!Singleton<GameSettings>.Instance.bombNotExploding)
			{
				if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.DefuseBomb)
				{
					Singleton<TutorialManager>.Instance.state = TutorialManager.State.BombExploded;
				}
				
				Bounce.instance.CheckOnBridgePosition();
				
				Singleton<GameMaster>.Instance.EndGame(meshTransform.position);
				Singleton<GameMaster>.Instance.player.animationController.CatchingHead();
			}

			playSound.PlayRandom();

			Analytics.Instance.logDeathEvent("BombExplode");
		}
	}

	public override void StartDefusing(){
		if (active && !wasDefused) {
			// An integer range with an exclusive maximum, so there is a 1 in 15 chance of a voice
			// line.
			if (UnityEngine.Random.Range(0, 15) == 0)
			{
				Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Defusing, 0.5f, true);
			}

			defusingDelay = 0.25f;
			defusing = true;
			Singleton<AudioManager>.Instance.canPlayDefusingSound = true;

			// With 7 s or less left, the duration is drawn again from the lower half of the
			// window, [value - range/2, value). It is drawn again only while defusingTimer still
			// equals the constant, that is, before any progress.
			if (timer <= 7) {
				// malus
				PowerUpManager pum = Singleton<PowerUpManager>.Instance;
				if (pum != null && defusingTimer == defusingTimerCONST) {
					// kratsi case na defusing
					defusingTimer = UnityEngine.Random.Range(pum.GetPowerUpValue(PowerUp.FasterDefus) - pum.GetPowerUpRange(PowerUp.FasterDefus)/2f, pum.GetPowerUpValue(PowerUp.FasterDefus));
					defusingTimerCONST = defusingTimer;
				}
			}
		}
	}

	public override void StopDefusing(){
		defusing = false;
		audioBombTicking.Stop();
		Singleton<AudioManager>.Instance.canPlayDefusingSound = false;
		defusingParticle.Stop();
	}

	public override void Defuse(float delay = 0){
		// Kept before base.Defuse, which clears isHighscoreBomb.
		bool isHighscore = isHighscoreBomb;
		base.Defuse(delay);

		// The wasDefused guard makes the count, sounds, corner flight and quest progress happen
		// once per bomb.
		if (!wasDefused) {
			wasDefused = true;
			timeLabel = "OFF";

			Singleton<GameMaster>.Instance.AddDefusedBomb(1);

			Singleton<AudioManager>.Instance.PlayOneShotSound (AudioManager.SoundType.BombDefused);
			tweenPlayer.StopAllGroups();
			tweenPlayer.Play();

			StopDefusing();

			Singleton<BombManager>.Instance.HideBombInfo(this);
			gotoScreenCornerForTime = 1.3f; 

			if (isHighscore)
			{
				if (!Singleton<TutorialManager>.Instance.activated)
				{
					// 0 or 1 with equal chance; no voice line is played while the tutorial is
					// active.
					var rnd = UnityEngine.Random.Range (0, 2);
					if (rnd == 0) {
						Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Highscore, 0.5f, true);
					} else 
					if (rnd == 1) {
						Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Highscore2, 0.5f, true);
					} 
				}
			}else 
			if (timer <= 5)
			{
				// With 5 s or less left there is a 3 in 4 chance of one of three lines; rnd 3
				// plays nothing.
				var rnd = UnityEngine.Random.Range (0, 4);
				if (rnd == 0) {
					Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Close, 1.0f, true);
				} else 
				if (rnd == 1)
				{
					Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Poh, 1.0f, true);
				} else 
				if (rnd == 2)
				{
					Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Poh2, 1.0f, true);	
				}
			}else
			if (timer >= 10)
			{
				// With 10 s or more left there is a 1 in 5 chance of the Easy line.
				var rnd = UnityEngine.Random.Range (0, 5);
				if (rnd == 0) {
					Singleton<AudioManager>.Instance.PlayCharacterSound (AudioManager.CharacterSoundType.Easy, 1.0f, true);
				}
			}

			Singleton<QuestManager>.Instance.IncreaseValue (Quest.Type.DefuseOneGame, 1);
		}
	}

	public override void StopBeepSound(){
		audioBombTicking.Stop ();
	}

	/// <summary>
	/// Declared without override, so it hides BaseBomb.Init; a call through a BaseBomb reference
	/// runs only the base version.
	/// </summary>
	public void Init() {
		base.Init ();
		for (int i = 0; i < meshRenderer.Length; i++) {
			meshRenderer [i].enabled = true;
		}

		active = false;
		wasDefused = false;

		RecalculateDefuseTime();
		defusingTimerCONST = defusingTimer;

		defusingDelay = 0.25f;
		isShortTimeAlertActive = false;

		poolReleaseTime = 8;

		tweenPlayer.ResetToStartAllGroups();
		tweenPlayer.Play(0, true);

		explosionObject.SetActive(false);
		tweenLight.ResetToStart();

		gotoScreenCorner = false;
		gotoScreenCornerForTime = 0;
		// Speed starts at one frame's delta and grows from there.
		gotoScreenCornerSpeed = Time.deltaTime;

		// Moves the mesh back to the object's origin, undoing the corner flight.
		meshTransform.localPosition = Vector3.zero;
	}
}

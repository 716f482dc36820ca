/*
 * Holds the state shared by every bomb: countdown timer, defuse duration and progress, level
 * membership, highscore marker and EMP disable. Subclasses provide starting and stopping a defuse
 * and the beep. Init resets the flags, Activate arms the bomb, and Explode marks it exploded and
 * shakes the camera. The base Defuse only handles collecting a highscore bomb. defusingProgress is
 * worked out from defusingTimer counting down from defusingTimerCONST, and both are set by
 * RecalculateDefuseTime.
 */
using UnityEngine;

public abstract class BaseBomb : MonoBehaviour{
	public enum Type { Normal = 0, MiniGame = 1 }

	public Type type;
	public MiniGameType miniGameType;
	public TweenPlayer tweenPlayer;

	/// <summary>
	/// Seconds left before the bomb explodes; subclasses subtract Time.deltaTime from it.
	/// </summary>
	[HideInInspector] public float timer = 3000;
	[HideInInspector] public bool wasDefused;
	[HideInInspector] public bool active;

	[HideInInspector] public bool defusing;
	[HideInInspector] public string timeLabel;

	public GameObject sparksParticleObject;
	public GameObject highscoreAura;
	public GameObject highscoreFlag;

	[HideInInspector] public bool isShortTimeAlertActive;
	[HideInInspector] public int level;
	[HideInInspector] public Line line;

	/// <summary>
	/// Full defuse duration for this bomb; it is the denominator of defusingProgress.
	/// </summary>
	protected float defusingTimerCONST;
	public float defusingTimer;
	protected float defusingDelay;

	private bool mIsHighscoreBomb = false;

	private Transform baseTransform;
	/// <summary>
	/// Looks up transform on first access and then returns the cached value.
	/// </summary>
	public Transform mTransform
	{
		get
		{
			if (baseTransform == null) {
				baseTransform = transform;
			}
			return baseTransform;
		}
	}

	public bool isDisabledByEmp { get; set; }
	
	public bool exploded { get; set; }

	public abstract void StartDefusing();

	public abstract void StopDefusing();

	public abstract void StopBeepSound();

	public bool isTimerVisible { get; set; }

	public void Activate(){
		Debug.Log("Bomb activate:"+name);
		active = true;
		wasDefused = false;
	}

	public virtual void Init(){
		isDisabledByEmp = false;
		sparksParticleObject.SetActive(false);
		highscoreAura.SetActive(false);
		isHighscoreBomb = false;
		exploded = false;
		isTimerVisible = true;
	}

	public virtual void Explode(){
		exploded = true;

		isHighscoreBomb = false;

		Singleton<GameMaster>.Instance.cameraShake.Shake(1, new Vector3(0.35f, 0.35f, 0));
	}

	/// <summary>
	/// The highscore flag is cleared before collecting, so repeated calls collect a bomb only once.
	/// </summary>
	public virtual void Defuse(float delay = 0){
		if (isHighscoreBomb && Singleton<GameMaster>.Instance.shouldShowHighscore)
		{
			CreateHighscoreFlag();
			isHighscoreBomb = false;

			Singleton<GameMaster>.Instance.CollectHighscoreBomb();
		}
	}
	protected void CreateHighscoreFlag()
	{
		// The clone is parented to the line and keeps the original's world position, with the
		// original's world scale taken as its local scale; the original flag is then hidden.
		GameObject newObject = Instantiate(highscoreFlag, line.transform);
		newObject.transform.position = highscoreFlag.transform.position;
		newObject.transform.localScale = highscoreFlag.transform.lossyScale;
		highscoreFlag.SetActive(false);
	}

	public float defusingProgress{
		get{
			// Rises from 0 as defusingTimer counts down; e.g. a constant of 3 with 1.5 left gives
			// 0.5.
			return (defusingTimerCONST - defusingTimer)/defusingTimerCONST;
		}
	}

	/// <summary>
	/// Adds time only to bombs on the current level; others are left unchanged.
	/// </summary>
	public void Suspend(float value){
		if (isInCurrentLevel)
		{
			timer += value;
		}
	}

	/// <summary>
	/// Recalculate defuse time. Do not use most often!
	/// </summary>
	public void RecalculateDefuseTime(){
		PowerUpManager pum = Singleton<PowerUpManager>.Instance;
		// Draws uniformly from a window centred on the FasterDefus value and as wide as its range;
		// e.g. value 3 and range 1 give 2.5..3.5. Without a PowerUpManager the duration is a flat
		// 3.
		if (pum != null) {
			// kratsi case na defusing
			defusingTimer = Random.Range(pum.GetPowerUpValue(PowerUp.FasterDefus) - pum.GetPowerUpRange(PowerUp.FasterDefus)/2f, pum.GetPowerUpValue(PowerUp.FasterDefus) + pum.GetPowerUpRange(PowerUp.FasterDefus)/2f);
		}else {
			defusingTimer = 3;
		}
		defusingTimerCONST = defusingTimer;
	}

	/// <summary>
	/// Sets wasDefused so the countdown stops, but it does not call Defuse, so no defused bomb is
	/// counted and no highscore is collected.
	/// </summary>
	public void DisableByEmp(){
		isDisabledByEmp = true;
		StopBeepSound();
		sparksParticleObject.SetActive(true);
		wasDefused = true;
		tweenPlayer.Stop(0);
		isHighscoreBomb = false;
		Singleton<GameMaster>.Instance.player.animationController.Defusing = false;
	}

	public bool isInCurrentLevel {
		get {
			return level == Singleton<GameMaster>.Instance.level;
		}
	}

	public bool isHighscoreBomb {
		get {
			return mIsHighscoreBomb;
		}
		set {
			// Acts only on changes of state, so setting the same value again does not restart the
			// particles; on false the aura object stays active and only its particles stop.
			if (value && !mIsHighscoreBomb) {
				highscoreAura.SetActive (true);
				highscoreAura.GetComponent<ParticleSystem>().Play();
				highscoreFlag.SetActive (true);
			}

			if (!value && mIsHighscoreBomb) {
				highscoreFlag.SetActive (false);
				highscoreAura.GetComponent<ParticleSystem>().Stop();
			}

			mIsHighscoreBomb = value;
		}
	}

	public bool canBeVisibleTimer{
		get{
			// True only for a bomb that has been armed and not yet defused.
			return active && !wasDefused;
		}
	}
}

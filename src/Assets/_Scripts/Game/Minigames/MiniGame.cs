/*
 * Base type for timed mini-games. Activate shows the bar and resets the warning state, and Update
 * counts down time while the game is active, drives both fill bars, and starts the warning tween
 * once under half the time. When time runs out, Update calls Fail, which reports to GameMaster
 * before End hides the bar. Succeed calls End first, then records quests, analytics and sound.
 * time and timeMax have protected setters, so only this class and derived types set them; Activate
 * does not.
 */
using UnityEngine;

public abstract class MiniGame : MonoBehaviour
{
	public GameObject	bar;
	public UnityEngine.UI.Image		progressBar;
	public UnityEngine.UI.Image		progressBarRed;
	public MiniGameType	minigameType;

	public float		time			{ get; protected set; }
	public float		timeMax			{ get; protected set; }
	public bool			isActive		{ get; set; }
	protected bool		isWarningMode;

	public const int DIFFICULTY_MAX = 10;
	public int difficulty;
	
	public virtual void Activate()
	{
		isActive = true;
		isWarningMode = false;
		bar.SetActive(true);
		progressBar.GetComponent<TweenAlpha>().ResetToStart();
	}
	
	public virtual void Generate()
	{

	}
	
	protected virtual void Update()
	{
		// Counting stops once time reaches zero, so Fail runs a single time when time runs out.
		if (isActive && time > 0)
		{
			time -= Time.deltaTime;

			if (time <= 0)
			{
				Fail();
			}
		}
		
		// For example, with a timeMax of 10 the warning starts when time falls below 5; it is not
		// reset until the next Activate.
		if (time < timeMax / 2 && !isWarningMode)
		{
			isWarningMode = true;
			progressBar.GetComponent<TweenAlpha>().Play();
		}

		progressBar.fillAmount = time / timeMax;
		progressBarRed.fillAmount = progressBar.fillAmount;
	}

	public virtual void End()
	{
		isActive = false;
		UiManager.instance.screenMiniGames.End();
		bar.SetActive(false);
	}

	public virtual void Succeed()
	{
		End();
		
		Analytics.Instance.logMinigameEvent(minigameType.ToString(), MiniGameManager.instance.currentDifficulty, true);
		QuestManager.instance.IncreaseValue(Quest.Type.MinigameSuccess, 1);
		QuestManager.instance.IncreaseValue(Quest.Type.DefuseOneGame, 1);

		AudioManager.instance.PlayOneShotSound(AudioManager.SoundType.Positive);

		// The integer overload returns 0 or 1, so the character sound plays on about half of the
		// successes.
		int rnd = Random.Range(0, 2);
		
		if (rnd == 0)
		{
		}
		else
		if (rnd == 1)
		{
			AudioManager.instance.PlayCharacterSound(AudioManager.CharacterSoundType.Imgood, 0.5f, true);
		}

		UiManager.instance.screenMiniGames.Succeed();
	}

	public virtual void Fail()
	{
		Debug.Log("MiniGame: failed");
		Analytics.Instance.logMinigameEvent(minigameType.ToString(), MiniGameManager.instance.currentDifficulty, false);
		GameMaster.instance.DeactivateMiniGame(false);
		End();
	}

	public enum RewardType
	{
		None,
		Coins,
		Money,
		Time
	}

	[System.Serializable]
	public class Reward
	{
		public RewardType type;
		public int value;
	}

	// virtual functions
	public virtual void OnHide()
	{

	}
}

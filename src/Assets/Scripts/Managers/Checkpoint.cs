/*
 * Drives a gate. It opens the door tween once all bombs are defused and the tutorial state allows
 * it, and closes it again if bombs become undefused. For checkpoints on the current level it also
 * starts a countdown shown on the game screen. PublicUpdate is not a Unity message and uses
 * Time.deltaTime, so it expects one call per frame from elsewhere. When the player enters the
 * trigger, the checkpoint stops the player, reports to GameMaster whether the countdown ran out,
 * and closes the door. isUsed then freezes all further updates.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {

    public GameObject door;

	/// <summary>
	/// Set once by the player's trigger and never cleared here, so a passed checkpoint stays inert.
	/// </summary>
	bool isUsed = false;
    bool isDoorOpen = false;

    private TweenPosition doorTween;

    public bool isTimerRunning;
    private float timer;
    private bool isTimerWarning;

    private void Start()
    {
        door.SetActive(true);
        isDoorOpen = false;
        doorTween = door.GetComponent<TweenPosition>();
        doorTween.ResetToStart();
	}
	

    public void PublicUpdate()
    {

        if(!isUsed && !GameStateManager.isPaused)
        {

            // pokud jsou vsechny bomby defused
            if (Singleton<BombManager>.Instance.isAllBombsDefused && !isDoorOpen && !GameStateManager.isPaused)
            {
                // Relies on enum order: the door opens only from LETTERS onward, or when no
                // tutorial runs.
                if (Singleton<TutorialManager>.Instance.state >= TutorialManager.State.LETTERS || Singleton<TutorialManager>.Instance.state == TutorialManager.State.NONE)
                {
                    isDoorOpen = true;
                    doorTween.PlayForward();

                    // Activate timer on each checkpoint on current level
                    if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.GetComponent<Line>() != null && transform.parent.parent.GetComponent<Line>().level == Singleton<GameMaster>.Instance.level)
                    {
                        // Only a checkpoint whose grandparent is a Line of the current level gets
                        // a countdown; others just open the door.
                        Singleton<GameMaster>.Instance.ActivateCheckpointTimer(this);

                        Singleton<UiManager>.Instance.screenGame.ActivateGateTimer(new Vector3(transform.position.x + 0.2f, transform.position.y, transform.position.z));
                        isTimerRunning = true;
                        timer = Singleton<GroundGeneration>.Instance.CalculateTimeToCheckpoint();
                    }
                }
            }
            else if(!Singleton<BombManager>.Instance.isAllBombsDefused && isDoorOpen)
            {
                isDoorOpen = false;
                doorTween.ResetToStart();
            }

            // Stops counting at zero; the warning fires once when five seconds or less remain.
            if(isTimerRunning && timer > 0.0f)
            {
                timer -= Time.deltaTime;
                Singleton<UiManager>.Instance.screenGame.SetGateTimer(timer);

                if(timer <= 5.0f && !isTimerWarning)
                {
                    isTimerWarning = true;
                    Singleton<UiManager>.Instance.screenGame.ActivateGateTimerWarning();
                }

                if(timer <= 0.0f)
                {
                    isTimerRunning = false;
                    Singleton<UiManager>.Instance.screenGame.EndGateTimer();
                    Singleton<GroundGeneration>.Instance.DisappearTimeCoins();
                }
            }
        }
    }

	void OnTriggerEnter(Collider other) {

		if (other.name.Equals("PlayerObject") && !isUsed) 
		{
			// stop player moving and call checkpoint logic
			Bounce.instance.direction = Bounce.Direction.NONE;
            Singleton<UiManager>.Instance.screenGame.DeactivateGateTimer();
            // Passes true whenever timer is zero or less, including a checkpoint whose countdown
            // never started, since timer defaults to 0.
            Singleton<GameMaster>.Instance.CheckpointReached(timer <= 0.0f);
			Debug.Log ("checkpoint!");
			isUsed = true;
            isDoorOpen = false;
            doorTween.PlayReverse();

            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Gate_Close);
		}
	}

    public void SuspendGateTimer(float time)
    {
        // Extra time is added only while the countdown is running.
        if(isTimerRunning)
        {
            timer += time;
        }

        
    }
}

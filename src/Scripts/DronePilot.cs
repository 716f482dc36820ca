/*
 * Drives a drone that tracks the grid cell under it, fires at the player when that cell is within
 * one unit of them, and shows blinking stars while stunned. Firing and stunning both stop the
 * movement animator, and a coroutine or the end-of-stun hook turns it back on. Stun timing comes
 * from BaseUnit, while the local paused flag only governs its own unpause countdown.
 */
using UnityEngine;
using System.Collections;

public class DronePilot : BaseUnit
{
    public Transform droneTransform;
    public bool paused;
    public GameObject stars;
    public Animator animator;
    public Animator droneMoveAnimator;
    public GameObject droneGO;
    public Transform explosionSquare;
    public ParticleSystem lightning;
    public AudioSource audioSource;

    private bool unpause;
    private float unpauseTime = -1;

    private bool isFiring;
    private Player player;
    private Transform playerTransform;

    void Start()
    {
        player = Singleton<GameMaster>.Instance.player;
        playerTransform = player.playerPos;
        stars.SetActive(false);
        explosionSquare.position = droneGO.transform.position;
        Init();
    }

    public void Init()
    {
        droneMoveAnimator.SetInteger("MoveID", Random.Range(1, 4));
    }

    protected override void Update()
    {
        // paused only drives this countdown: after Unpause(t), paused clears on the first frame
        // the remaining time is at or below zero, so Unpause(0) clears it on the next frame.
        if (paused)
        {
            if(unpauseTime > 0)
            {
                unpauseTime -= Time.deltaTime;
            }
            else if (unpauseTime <= 0 && unpause)
            {
                paused = false;
                unpause = false;
            }
        }

        // Snaps the square to the cell under the drone, with x at the nearest half-step centre, z
        // at the nearest integer and y at 0. For example, x 3.2 gives Round(3.7) - 0.5 = 3.5, and
        // z 2.6 gives 3.
        explosionSquare.position = new Vector3(Mathf.Round(droneGO.transform.position.x + 0.5f) - 0.5f, 0, Mathf.Round(droneGO.transform.position.z));

        // isFiring stays set until IE_StopShooting clears it, so this check fires again no sooner
        // than 4.5 seconds later.
        if (Vector3.Distance(explosionSquare.position, player.transform.position) < 1 && !isFiring)
        {
            Fire();
        }

		base.Update();
    }

    public void Fire()
    {
        player.StartStars();
        audioSource.Play();
        isFiring = true;
        lightning.Play();
        droneMoveAnimator.enabled = false;
        StartCoroutine("IE_StopShooting");        
    }

    IEnumerator IE_StopShooting()
    {
        // Lightning plays for 1.5 seconds, then the drone stays still and cannot fire for 3 more
        // seconds, 4.5 seconds in total.
        yield return new WaitForSeconds(1.5f);
        lightning.Stop();
        yield return new WaitForSeconds(3f);
        isFiring = false;
        droneMoveAnimator.enabled = true;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Unpause(float time = 0)
    {
        unpauseTime = time;
        unpause = true;
    }

    public override void Stun(float duration)
    {
		// Overwrites any remaining stun time rather than adding to it.
		base.Stun (duration);

        stars.SetActive(true);
        animator.SetBool("Shoot", false);
        droneMoveAnimator.enabled = false;
        StartCoroutine("IE_StarBlinking");

    }

	protected override void OnEndOfStun()
	{
		StopCoroutine("IE_StarBlinking");
		stars.SetActive(false);
		droneMoveAnimator.enabled = true;
	}

    /// <summary>
    /// Blinks the stars during the last 3 seconds of a stun by alternating two thresholds. From a
    /// long stun, the stars hide once stunTime drops below 2.8 and showIn becomes about 2.7. Below
    /// that they show again and hideIn becomes about 2.5, so each cycle keeps them hidden 0.1 s and
    /// visible 0.2 s. The loop never ends by itself: OnEndOfStun stops it by name, which works
    /// because Stun starts it by name.
    /// </summary>
    IEnumerator IE_StarBlinking()
    {
        WaitForEndOfFrame endFrame = new WaitForEndOfFrame();

        float hideIn = 2.8f;
        float showIn = 2.7f;

        while (true)
        {
            if (stunTime < 3)
            {
                if (stunTime < hideIn)
                {
                    stars.SetActive(false);
                    showIn = stunTime - 0.1f;
                    hideIn = 0;
                }
                if (stunTime < showIn)
                {
                    stars.SetActive(true);
                    hideIn = stunTime - 0.2f;
                    showIn = 0;
                }
            }
            yield return endFrame;
        }
    }
}

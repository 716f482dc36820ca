/*
 * Counts down a pooled danger square. At impact it spawns a pooled small explosion at its
 * position, injures the player if they are inside its trigger, and returns itself to its pool.
 * Activate must run first, because the countdown only advances once isActivated is set, and
 * Activate also resets the player-in-zone flag for the new use.
 */
using UnityEngine;

public class ExplosionSquare : MonoBehaviour 
{
	public GameObject graphics;
	public TweenScale tween;
	public TweenPosition bombTween;
    public float timeToImpact = 3;
	private bool isPlayerInZone;
	private bool isActivated;

	private bool showDecals;
	private bool showLight;
	private GameObject burntGroundObject;
	private GameObject lightObject;

	void Update()
	{
        if (timeToImpact > 0 && isActivated)
        {
            timeToImpact -= Time.deltaTime;
			if(timeToImpact <= 0)
			{
				GameObject smallBomb = Singleton<ObjectPoolManager>.Instance.smallBombExplosionPool.Get();
				smallBomb.transform.position = transform.position;
				smallBomb.SetActive(true);

				graphics.SetActive(false);

				if(isPlayerInZone)
				{
					Singleton<GameMaster>.Instance.player.SetInjure(Bounce.Direction.DOWN, InjureType.explosion, false);
				}

				// Pooled explosions can differ between uses, so the cached child is looked up
				// again whenever its parent isn't the explosion just taken from the pool.
				if(burntGroundObject == null || burntGroundObject.transform.parent != smallBomb.transform)
				{
					burntGroundObject = smallBomb.transform.FindChild("BurntGround").gameObject;

				}
				burntGroundObject.SetActive(showDecals);

				if(lightObject == null || lightObject.transform.parent != smallBomb.transform)
				{
					lightObject = smallBomb.transform.FindChild("Light").gameObject;
				}
				lightObject.SetActive(showLight);

                // timeToImpact is at or just below zero here, so the delay is about 9.5 seconds
                // minus the frame's overshoot; for example, -0.02 gives 9.48.
                Singleton<ObjectPoolManager>.Instance.smallBombExplosionPool.Release(smallBomb, timeToImpact + 0.5f + 9);

                Singleton<ObjectPoolManager>.Instance.explosionSquarePool.Release(gameObject);

				Singleton<ExplosionManager>.Instance.UnRegisterExplosion(transform.position);
			}
        }
	}

    public void Activate(float duration, bool showDecals, bool showLight)
    {
		tween.duration = duration;
		timeToImpact = duration;
		tween.PlayForward();

		isActivated = true;

		// Starts the bomb tween late enough to end exactly at impact: a duration of 3 with a
		// 0.5-second bomb tween gives a delay of 2.5.
		bombTween.delay = duration - bombTween.duration;
		bombTween.PlayForward();

		this.showDecals = showDecals;
		this.showLight = showLight;

		graphics.SetActive(true);
		isPlayerInZone = false;
    }

	void OnTriggerEnter(Collider col)
	{
		if(col.tag.Equals("Player"))
		{
			isPlayerInZone = true;
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.tag.Equals("Player"))
		{
			isPlayerInZone = false;
		}
	}
}

/*
 * Tracks a stun countdown: Stun sets it, Update drains it while the game isn't paused, and
 * OnEndOfStun runs on the frame it runs out.
 */
using UnityEngine;

public class BaseUnit : MonoBehaviour
{
	protected float stunTime = 0;

	public bool isStunned
	{
		get
		{
			return stunTime > 0;
		}
	}

	public virtual void Init()
	{
		stunTime = 0;
	}

	public virtual void Stun(float duration)
	{
		stunTime = duration;
	}

	protected virtual void Update()
	{
		if(!GameStateManager.isPaused && stunTime > 0)
		{
			stunTime -= Time.deltaTime;
			if(stunTime <= 0)
			{
				OnEndOfStun();
			}
		}
	}

	protected virtual void OnEndOfStun()
	{
		
	}
}

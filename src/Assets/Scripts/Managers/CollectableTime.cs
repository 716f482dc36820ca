/*
 * A pooled time pickup. Collecting it draws a random bonus, suspends every bomb in BombManager's
 * list and the gate timer by that amount, and shows the bonus on screen. Hide makes Update shrink
 * the mesh and turn its object off once it is nearly gone. Activate restores the mesh, its scale
 * and the pickup state so a pooled object can be reused.
 */
using UnityEngine;

public class CollectableTime : Collectable
{
	public TweenPlayer tweenPlayer;
	public Transform meshTransform;

    public new Animation animation;

    private bool hiding;

    protected override void OnCollect()
    {
        value = Singleton<CollectablePreferences>.Instance.GetTimeBonusRandom();
        // The bonus is stored in the int value field, so it is always a whole number.
        SuspendBomb(value);

		tweenPlayer.StopAllGroups();
        animation.Play();
		
		// 0–4, so the tick voice has a 1 in 5 chance.
		int i = Random.Range(0, 5);
		
		if (i == 0)
		{
			Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.TickTack, 1.5f,true);
		}

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectTime);

        Singleton<UiManager>.Instance.screenGame.AddTimeUi(value, transform);
    }

    public void SuspendBomb(float value)
    {
        BombManager bombManager = Singleton<BombManager>.Instance;
        foreach (BaseBomb bomb in bombManager.bombList)
        {
           bomb.Suspend(value);
        }

        Singleton<BombManager>.Instance.CheckTimerAlert();

        Singleton<GameMaster>.Instance.SuspendGateTimer(value);
    }

    protected override void Update()
    {
        base.Update();
		
		if (hiding) {
			meshTransform.localScale = Vector3.Lerp(meshTransform.localScale, Vector3.zero, Time.deltaTime * 3);
			// Scale falls by deltaTime * 3 of the rest each frame; under 0.05 on x the mesh object
			// is switched off.
			if (meshTransform.localScale.x < 0.05f) {
				hiding = false;
				meshTransform.gameObject.SetActive(false);
			}
		}
    }

    public override void Activate()
    {
		meshTransform.gameObject.SetActive(true);
		meshTransform.localScale = Vector3.one;
		hiding = false;
        limboTime = 3f;
        isActive = true;
        isCollected = false;

		tweenPlayer.ResetToStartAllGroups();
		tweenPlayer.Play(0, true);
        animation.Rewind();
        animation.Play();
        animation.Sample();
        animation.Stop();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        Singleton<ObjectPoolManager>.Instance.timePool.Release(gameObject);
    }

	[ContextMenu("Hide")]
	public void Hide() {
		hiding = true;
		// Clears isActive but not isCollected, so the base limbo countdown does not start from
		// hiding.
		isActive = false;
		tweenPlayer.StopAllGroups();
	}
}

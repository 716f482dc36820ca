/*
 * A pooled pickup that adds one to the saved EMP count when collected, refreshes the consumables
 * display and plays a sound. Activate resets its state and visuals for reuse, and Deactivate
 * returns it to the EMP pool.
 */
using UnityEngine;

public class CollectableEMP : Collectable
{
	public TweenPlayer tweenPlayer;
	public Transform meshTransform;

    public new Animation animation;

    protected override void OnCollect()
    {

		tweenPlayer.StopAllGroups();
        animation.Play();

        // inc number of EMPs by 1
        SaveData saveData = Singleton<GameSettings>.Instance.data;
        saveData.empCount = saveData.empCount + 1;

        Singleton<UiManager>.Instance.screenGame.UpdateConsumablesUI();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectLetter);
    }

    public override void Activate()
    {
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
        // The base call runs first, so the object leaves its line's list before the pool takes it
        // back.
        Singleton<ObjectPoolManager>.Instance.empPool.Release(gameObject);
    }
}

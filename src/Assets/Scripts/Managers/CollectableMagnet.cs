/*
 * A pooled magnet pickup that extends the player's magnet time and starts the player's magnet
 * particles when collected, then returns to the magnet pool on Deactivate.
 */
using UnityEngine;

public class CollectableMagnet : Collectable
{
	public TweenPlayer tweenPlayer;
	public Transform meshTransform;

    public new Animation animation;

    protected override void OnCollect()
    {
        // Adds rather than sets, so pickups stack: 7 times the Magnet power-up value, e.g. a value
        // of 1.5 adds 10.5.
        Bounce.instance.player.magnetTime += 7f * Singleton<PowerUpManager>.Instance.GetPowerUpValue(PowerUp.Magnet);
        Bounce.instance.player.magnetParticle.Play();

        tweenPlayer.StopAllGroups();
        animation.Play();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectMagnet);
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
        Singleton<ObjectPoolManager>.Instance.magnetPool.Release(gameObject);
		
    }
}

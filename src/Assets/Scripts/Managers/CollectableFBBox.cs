/*
 * A pooled box pickup worth a fixed 40 coins. Collecting it adds the coins, plays both tween
 * players and two particle systems, shows the coin UI and hides the friend arrow. Update stops the
 * particles one second later, while the base Update counts down limbo time, which ends in
 * Deactivate returning it to the box pool.
 */
using UnityEngine;

public class CollectableFBBox : Collectable
{
	public TweenPlayer tweenPlayer;
	public TweenPlayer tweenPlayerCoin;

    public ParticleSystem particleStars;

    public ParticleSystem particleSpikes;

    private float particleTime;

    protected override void OnCollect()
    {
		value = 40;
		Singleton<GameMaster>.Instance.AddCoin(value);
		
		tweenPlayer.StopAllGroups();
		tweenPlayer.Play();
		
		tweenPlayerCoin.StopAllGroups();
		tweenPlayerCoin.Play();
		
        particleStars.Play();
        particleSpikes.Play();
        // One second of particles, counted down in Update.
        particleTime = 1f;
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectCoin);
        // Display achievement on screen
        Singleton<UiManager>.Instance.screenGame.AddCoinUi(value, transform.position);

        Singleton<UiManager>.Instance.screenGame.DeactivateFriendArrow();
    }

    protected override void Update()
    {
        base.Update();

        if (isCollected && particleTime > 0.0f)
        {
            particleTime -= Time.deltaTime;
            
            if (particleTime <= 0.0f)
            {
                particleStars.Stop();
                particleSpikes.Stop();
            }
        }
    }

    public override void Activate()
    {
        limboTime = 3f;
        isActive = true;
        isCollected = false;

		tweenPlayer.ResetToStartAllGroups();
		tweenPlayerCoin.ResetToStartAllGroups();
		// Only the main tween plays on activation; the coin tween waits at its start until
		// collection.
		tweenPlayer.Play(0, true);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        Singleton<ObjectPoolManager>.Instance.fbBoxPool.Release(gameObject);
    }
}

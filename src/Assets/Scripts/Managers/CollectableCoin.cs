/*
 * A pooled coin pickup. Activate rewinds its tweens and shows the first animation frame so a
 * reused object looks fresh. OnCollect adds a random coin amount through GameMaster and plays
 * effects. Deactivate unregisters it from its line and returns it to the coin pool.
 */
using UnityEngine;

public class CollectableCoin : Collectable
{
	public TweenPlayer tweenPlayer;
	public Transform meshTransform;

    public new Animation animation;

    protected override void OnCollect()
    {
        value = Singleton<CollectablePreferences>.Instance.GetCoinsRandom();

        // Add this value to the bank
        Singleton<GameMaster>.Instance.AddCoin(value);

		tweenPlayer.StopAllGroups();
        animation.Play();
		
		// The upper bound of 10 is excluded, so i is 0–9: each voice line has a 1 in 10 chance.
		int i = Random.Range(0, 10);
		
		if (i == 0)
		{
			Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.GoodTeam, 0.5f, true);
		} else if (i == 1)
		{
			Singleton<AudioManager>.Instance.PlayCharacterSound(AudioManager.CharacterSoundType.Iloveit, 0.5f, true);
		}

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectCoin);

        // Display achievement on screen
        Singleton<UiManager>.Instance.screenGame.AddCoinUi(value, transform.position);
    }

    public override void Activate()
    {
        limboTime = 3f;
        isActive = true;
        isCollected = false;

		tweenPlayer.ResetToStartAllGroups();
		tweenPlayer.Play(0, true);

        // Rewind, Play, Sample and Stop pose the first frame without running the animation until
        // collection.
        animation.Rewind();
        animation.Play();
        animation.Sample();
        animation.Stop();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        Singleton<ObjectPoolManager>.Instance.coinPool.Release(gameObject);
    }
}

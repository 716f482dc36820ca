/*
 * A pooled letter pickup. Activate writes the letter field into both text meshes and resets the
 * visuals, OnCollect notifies ThemeLetters and plays the letter sound, and Deactivate returns it
 * to the letter pool.
 */
using UnityEngine;

public class CollectableLetter : Collectable
{
	public TweenPlayer tweenPlayer;
	public Transform meshTransform;
	public TextMesh textmesh1, textmesh2;

    public new Animation animation;

    protected override void OnCollect()
    {
		tweenPlayer.StopAllGroups();
        animation.Play();

		Singleton<ThemeLetters>.Instance.Collect();

        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CollectLetter);
    }

    public override void Activate()
    {
        limboTime = 3f;
        isActive = true;
        isCollected = false;

        // The letter is copied only here, so it must be set before Activate.
        textmesh1.text = letter;
		textmesh2.text = letter;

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
        Singleton<ObjectPoolManager>.Instance.letterPool.Release(gameObject);
    }
}

using System;
using UnityEngine;

public class TweenPlayer : MonoBehaviour
{
	public int group;

	void Each(int group, Action<Tween> action)
	{
		foreach (Tween tween in gameObject.GetComponentsInChildren<Tween>(true))
		{
			if (group < 0 || tween.group == group)
			{
				action(tween);
			}
		}
	}

	public void Play(bool forward = true)
	{
		Play(group, forward);
	}

	public void Play(int group, bool forward)
	{
		Each(group, tween =>
		{
			if (forward)
			{
				tween.PlayForward();
			}
			else
			{
				tween.PlayReverse();
			}
		});
	}

	public void Stop(int group)
	{
		Each(group, tween => tween.Stop());
	}

	public void StopAllGroups()
	{
		Stop(-1);
	}

	public void ResetToStart()
	{
		Each(group, tween => tween.ResetToStart());
	}

	public void ResetToEnd()
	{
		Each(group, tween => tween.ResetToEnd());
	}

	public void ResetToStartAllGroups()
	{
		Each(-1, tween => tween.ResetToStart());
	}
}

using UnityEngine;

public abstract class Tween : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style;
	public float duration = 1f;
	public float delay;
	public bool ignoreTimeScale = true;
	public int group;

	public bool isRunning { get; private set; }

	float factor;
	float delayLeft;
	bool forward = true;

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void Play()
	{
		Play(forward);
	}

	void Play(bool forward)
	{
		this.forward = forward;
		if (style == Style.Once && factor == (forward ? 1f : 0f))
		{
			Sample(1f - factor);
		}
		delayLeft = delay;
		isRunning = true;
	}

	public void Stop()
	{
		isRunning = false;
	}

	public void ResetToStart()
	{
		forward = true;
		isRunning = false;
		Sample(0f);
	}

	public void ResetToEnd()
	{
		isRunning = false;
		Sample(1f);
	}

	void Sample(float f)
	{
		factor = f;
		Apply(f);
	}

	void Update()
	{
		if (!isRunning)
		{
			return;
		}
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (delayLeft > 0f)
		{
			delayLeft -= dt;
			if (delayLeft > 0f)
			{
				return;
			}
			dt = -delayLeft;
		}
		float f = factor + (duration > 0f ? dt / duration : 1f) * (forward ? 1f : -1f);
		if (f >= 1f || f <= 0f)
		{
			if (style == Style.Once)
			{
				f = Mathf.Clamp01(f);
				isRunning = false;
			}
			else if (style == Style.Loop)
			{
				f = Mathf.Repeat(f, 1f);
			}
			else
			{
				f = f >= 1f ? 2f - f : -f;
				forward = !forward;
			}
		}
		Sample(f);
	}

	protected abstract void Apply(float factor);
}

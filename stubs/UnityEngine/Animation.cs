// Stand-in for Unity's legacy UnityEngine.Animation: plays named clips for their lengths on simulated time (AddClip(name, length, loop) is a host member).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour
	{
		Dictionary<string, (float length, bool loop)> clips = new Dictionary<string, (float, bool)>();
		string defaultClip;
		[NonSerialized] string playing;
		[NonSerialized] float time;

		public bool isPlaying => playing != null;
		public bool IsPlaying(string name) => playing == name;

		public void AddClip(string name, float length, bool loop = false)
		{
			clips[name] = (length, loop);
			defaultClip ??= name;
		}

		public bool Play() => Play(defaultClip);

		public bool Play(string animation)
		{
			if (animation == null || !clips.ContainsKey(animation)) return false;
			playing = animation;
			time = 0;
			return true;
		}

		public void Stop()
		{
			playing = null;
			time = 0;
		}

		public void Rewind() { time = 0; }

		public void Sample() { }

		internal void Tick()
		{
			if (playing == null) return;
			time += Time.deltaTime;
			(float length, bool loop) = clips[playing];
			if (time < length) return;
			if (loop) time %= length;
			else Stop();
		}
	}
}

// Stand-in for Unity's UnityEngine.AudioSource: plain, no sound device; a clip or one-shot plays until its length has passed in simulated unscaled time.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float volume = 1;
		bool m_Playing;
		float m_Start;
		float m_OneShotsEnd;

		static float now { get { return Time.realtimeSinceStartup; } }

		bool clipPlaying { get { return m_Playing && (loop || now - m_Start < clip.length); } }

		public bool isPlaying { get { return clipPlaying || now < m_OneShotsEnd; } }

		public float time
		{
			get { return clipPlaying ? (now - m_Start) % clip.length : 0; }
			set { m_Start = now - value; }
		}

		void OnEnable()
		{
			if (playOnAwake) Play();
		}

		void OnDisable() { Stop(); }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) return;
			m_Playing = true;
			m_Start = now;
		}

		public void Stop()
		{
			m_Playing = false;
			m_OneShotsEnd = 0;
		}

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && isActiveAndEnabled) m_OneShotsEnd = System.Math.Max(m_OneShotsEnd, now + clip.length);
		}
	}
}

// Stand-in for Unity's UnityEngine.Audio.AudioMixer: plain, it keeps the exposed parameters' values; no sound device.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			m_Values[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
	}
}

// Stand-in for Unity's UnityEngine.Animator: keeps parameters and runs the host's AnimatorController data (states, transitions, events) on simulated time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public class Animator : Behaviour
	{
		public AnimatorController runtimeAnimatorController;
		public AnimatorUpdateMode updateMode;
		public float speed = 1;
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] string state;
		[NonSerialized] float time;

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name ?? "") h = h * 31 + c;
			return h;
		}

		T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) => Get<bool>(name);
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) => Get<int>(name);
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) => Get<float>(name);
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }

		public void Play(string stateName, int layer = -1, float normalizedTime = 0)
		{
			Enter(stateName);
			time = normalizedTime * (Current()?.length ?? 0);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = 0)
		{
			AnimatorController.State s = runtimeAnimatorController?.states.Find(x => StringToHash(x.name) == stateNameHash);
			if (s != null) Play(s.name, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorController.State s = Current();
			return new AnimatorStateInfo { name = s?.name ?? "", length = s?.length ?? 0, normalizedTime = s != null && s.length > 0 ? time / s.length : 0 };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { name = "" };

		AnimatorController.State Current()
		{
			if (runtimeAnimatorController == null) return null;
			if (state == null) Enter(runtimeAnimatorController.entry);
			return runtimeAnimatorController.Find(state);
		}

		void Enter(string name)
		{
			state = name;
			time = 0;
		}

		internal void Tick()
		{
			if (runtimeAnimatorController == null) return;
			Current();
			foreach (AnimatorController.Transition t in runtimeAnimatorController.transitions)
			{
				if (t.from != null && t.from != state) continue;
				parameters.TryGetValue(t.parameter, out object v);
				if (t.value == null)
				{
					if (!(v is true)) continue;
					parameters[t.parameter] = false;
				}
				else if (!Equals(v ?? (t.value is bool ? (object)false : 0), t.value) || t.to == state) continue;
				Enter(t.to);
				break;
			}
			AnimatorController.State s = Current();
			if (s == null) return;
			float before = time;
			time += (updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * speed;
			foreach ((float at, string method) in s.events.ToArray())
				if (at <= time + 1e-4f && (at > before + 1e-4f || before == 0 && at <= 1e-4f)) gameObject.SendMessage(method);
			if (s.next != null && time + 1e-4f >= s.length && state == s.name) Enter(s.next);
		}
	}
}

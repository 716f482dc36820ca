// Stand-in for an animator controller asset (host data, not Unity API): states with lengths, follow-on states and events, and parameter/trigger transitions.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimatorController : Object
	{
		public class State
		{
			public string name, next;
			public float length;
			public List<(float time, string method)> events = new List<(float, string)>();
		}

		public class Transition
		{
			public string from, parameter, to;
			public object value;
		}

		public string entry;
		public readonly List<State> states = new List<State>();
		public readonly List<Transition> transitions = new List<Transition>();

		public AnimatorController(string entry = "") { this.entry = entry; }

		public AnimatorController AddState(string name, float length = 0, string next = null, params (float time, string method)[] events)
		{
			states.Add(new State { name = name, length = length, next = next, events = new List<(float, string)>(events) });
			return this;
		}

		public AnimatorController AddTransition(string parameter, object value, string to, string from = null)
		{
			transitions.Add(new Transition { parameter = parameter, value = value, to = to, from = from });
			return this;
		}

		public AnimatorController AddTrigger(string trigger, string to, string from = null) => AddTransition(trigger, null, to, from);

		internal State Find(string name) => states.Find(s => s.name == name);
	}
}

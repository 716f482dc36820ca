// Stand-in for Firebase's Firebase.Analytics: each event with its parameters is recorded in a list and logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Firebase.Analytics
{
	public class Parameter
	{
		public readonly string name;
		public readonly object value;

		public Parameter(string name, object value)
		{
			this.name = name;
			this.value = value;
		}
	}

	public static class FirebaseAnalytics
	{
		public static readonly List<KeyValuePair<string, Parameter[]>> events = new List<KeyValuePair<string, Parameter[]>>();

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			events.Add(new KeyValuePair<string, Parameter[]>(name, parameters));
			Debug.Log("Analytics: " + name + " " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value)));
		}
	}
}

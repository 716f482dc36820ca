// Stand-in for Unity's UnityEngine.AndroidJavaObject: a phone (a TV when the host sets television) with no Java behind it, enough for the game's scripts to run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public static bool television;
		static readonly Dictionary<string, object> values = new Dictionary<string, object> { { "UI_MODE_TYPE_TELEVISION", 4 } };

		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) => Value<T>(methodName);

		protected static T Value<T>(string name)
		{
			if (name == "getCurrentModeType") return (T)(object)(television ? 4 : 1);
			if (values.TryGetValue(name, out object v)) return (T)v;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		}
	}
}

// Stand-in for Unity's UnityEngine.AndroidJavaObject: a phone (not a TV) with no Java behind it, enough for the game's scripts to run.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object> { { "getCurrentModeType", 1 }, { "UI_MODE_TYPE_TELEVISION", 4 } };

		public readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T Call<T>(string methodName, params object[] args) => Value<T>(methodName);

		protected static T Value<T>(string name)
		{
			if (values.TryGetValue(name, out object v)) return (T)v;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name) : default(T);
		}
	}
}

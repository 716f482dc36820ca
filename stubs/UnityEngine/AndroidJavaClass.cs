// Stand-in for Unity's UnityEngine.AndroidJavaClass: a phone (a TV when the host sets AndroidJavaObject.television) with no Java behind it, enough for the game's scripts to run.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName) => Value<T>(fieldName);
	}
}

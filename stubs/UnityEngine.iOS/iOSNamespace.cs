// Stand-in for Unity's UnityEngine.iOS namespace: the scripts import it and use nothing from it.
namespace UnityEngine.iOS
{
	internal static class iOSNamespace { }
}

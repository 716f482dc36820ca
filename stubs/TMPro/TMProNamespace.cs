// Stand-in for TextMesh Pro's TMPro namespace: the scripts import it and use nothing from it.
namespace TMPro
{
	internal static class TMProNamespace { }
}

// Stand-in for the TouchControlsKit plugin's namespace: the scripts import it and use nothing from it.
namespace TouchControlsKit
{
	internal static class TouchControlsKitNamespace { }
}

// Stand-in for the GarageKit plugin's namespace: the scripts import it and use nothing from it.
namespace GarageKit
{
	internal static class GarageKitNamespace { }
}

// Stand-in for Unity Standard Assets' ColorCorrectionCurves image effect: plain, a behaviour that can be enabled; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
	public class ColorCorrectionCurves : UnityEngine.MonoBehaviour
	{
	}
}

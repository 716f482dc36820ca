/*
 * Holds on/off flags for three post-processing effects. Each toggle flips its flag and calls
 * Refresh.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;


public class PostProcessManager : MonoBehaviour {


    bool enabledDepthOfField;
    bool enabledAntialiasing = true;
    bool enabledColorGrading = true;
	
    public enum Type
    {
        Green,Desert,Wood,Meadow
    }

	public void SetProfile(Type type)
    {

    }

    public void ToggleAntialiasing()
    {
        enabledAntialiasing = !enabledAntialiasing;
        Refresh();
    }

    public void ToggleColorGrading()
    {
        enabledColorGrading = !enabledColorGrading;
        Refresh();
    }

    public void ToggleDepthOfField()
    {
        enabledDepthOfField = !enabledDepthOfField;
        Refresh();
    }

    /// <summary>
    /// Applies only the color-grading flag, to the ColorCorrectionCurves component on this
    /// GameObject.
    /// </summary>
    void Refresh()
    {
        GetComponent<ColorCorrectionCurves>().enabled = enabledColorGrading;
    }
}

using System.Collections.Generic;

public class OverscanManager : Singleton<OverscanManager>
{
	private float percentWidth = 1;
	private float percentHeight = 1;
	private List<OverscanCamera> cameras = new List<OverscanCamera>();
	private List<OverscanCanvas> canvases = new List<OverscanCanvas>();

	public bool isEnabled
	{
		get { return Singleton<BuildPreferences>.Instance.overScan; }
	}

	public void Load()
	{
		if (isEnabled)
		{
			percentWidth = Singleton<GameSettings>.Instance.data.overscanPercentWidth;
			percentHeight = Singleton<GameSettings>.Instance.data.overscanPercentHeight;
		}
	}

	public void RegisterOverscanCamera(OverscanCamera overscanCamera)
	{
		cameras.Add(overscanCamera);
	}

	public void RegisterOverscanCanvas(OverscanCanvas overscanCanvas)
	{
		canvases.Add(overscanCanvas);
	}

	public void RefreshRegisteredObjects()
	{
		UnityEngine.Debug.Log("Overscan: " + percentWidth + " x " + percentHeight + " on " + cameras.Count + " cameras and " + canvases.Count + " canvases");
		foreach (OverscanCamera overscanCamera in cameras)
		{
			overscanCamera.Refresh(percentWidth, percentHeight);
		}
		foreach (OverscanCanvas overscanCanvas in canvases)
		{
			overscanCanvas.Refresh(percentWidth, percentHeight);
		}
	}

	public void Calibrate(float percentWidth, float percentHeight)
	{
		SaveData data = Singleton<GameSettings>.Instance.data;
		data.overscanPercentWidth = percentWidth;
		data.overscanPercentHeight = percentHeight;
		Load();
		RefreshRegisteredObjects();
	}

	public void FinishCalibration()
	{
		Singleton<GameSettings>.Instance.data.overscanShowed = true;
		Singleton<GameSettings>.Instance.SaveAll();
		Singleton<GameSettings>.Instance.LoadNextScene();
	}
}

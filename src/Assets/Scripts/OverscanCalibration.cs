using UnityEngine;
using UnityEngine.UI;

public class OverscanCalibration : MonoBehaviour
{
	public float step = 0.01f;
	public float minPercent = 0.8f;
	public Text valueText;
	public GameObject firstFocused;

	private float percentWidth;
	private float percentHeight;

	void Start()
	{
		percentWidth = Singleton<GameSettings>.Instance.data.overscanPercentWidth;
		percentHeight = Singleton<GameSettings>.Instance.data.overscanPercentHeight;
		ShowValue();
		Controller.SelectedGameObject = firstFocused;
	}

	public void ExecuteButtonWider()
	{
		Change(step, 0);
	}

	public void ExecuteButtonNarrower()
	{
		Change(-step, 0);
	}

	public void ExecuteButtonTaller()
	{
		Change(0, step);
	}

	public void ExecuteButtonShorter()
	{
		Change(0, -step);
	}

	public void ExecuteButtonDone()
	{
		Singleton<OverscanManager>.Instance.FinishCalibration();
	}

	private void Change(float width, float height)
	{
		percentWidth = Mathf.Clamp(percentWidth + width, minPercent, 1);
		percentHeight = Mathf.Clamp(percentHeight + height, minPercent, 1);
		Singleton<OverscanManager>.Instance.Calibrate(percentWidth, percentHeight);
		ShowValue();
	}

	private void ShowValue()
	{
		valueText.text = Mathf.RoundToInt(percentWidth * 100) + "% x " + Mathf.RoundToInt(percentHeight * 100) + "%";
	}
}

using UnityEngine;

public class OverscanCamera : MonoBehaviour
{
	public void Refresh(float percentWidth, float percentHeight)
	{
		GetComponent<Camera>().rect = new Rect((1 - percentWidth) / 2, (1 - percentHeight) / 2, percentWidth, percentHeight);
	}
}

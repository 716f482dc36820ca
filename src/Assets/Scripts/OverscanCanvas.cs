using UnityEngine;

public class OverscanCanvas : MonoBehaviour
{
	public void Refresh(float percentWidth, float percentHeight)
	{
		transform.localScale = new Vector3(percentWidth, percentHeight, 1);
	}
}

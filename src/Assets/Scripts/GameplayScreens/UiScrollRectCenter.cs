using System.Collections.Generic;
using UnityEngine;

public class UiScrollRectCenter : MonoBehaviour
{
	public RectTransform content;
	public List<GameObject> items = new List<GameObject>();
	public GameObject distanceObject1;
	public GameObject distanceObject2;
	public float speed = 10;

	private float distance;
	private bool isActive;

	public void Clear()
	{
		items.Clear();
		isActive = false;
	}

	public void Activate()
	{
		distance = Mathf.Abs(distanceObject2.transform.localPosition.x - distanceObject1.transform.localPosition.x);
		isActive = true;
	}

	void Update()
	{
		if (isActive && items.Count > 0 && Input.touchCount == 0)
		{
			int nearest = Mathf.Clamp(Mathf.RoundToInt(-content.anchoredPosition.x / distance), 0, items.Count - 1);
			float x = Mathf.Lerp(content.anchoredPosition.x, -nearest * distance, Time.unscaledDeltaTime * speed);
			content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
		}
	}
}

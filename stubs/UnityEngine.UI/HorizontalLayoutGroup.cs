// Stand-in for Unity's UnityEngine.UI.HorizontalLayoutGroup: lays its active children out in a centred row each frame.
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : MonoBehaviour
	{
		public float spacing;

		void LateUpdate()
		{
			List<RectTransform> row = new List<RectTransform>();
			for (int i = 0; i < transform.childCount; i++)
				if (transform.GetChild(i) is RectTransform rt && rt.gameObject.activeSelf && rt) row.Add(rt);
			float x = 0;
			foreach (RectTransform rt in row) x -= (rt.sizeDelta.x + spacing) / 2f;
			foreach (RectTransform rt in row)
			{
				rt.localPosition = new Vector3(x + (rt.sizeDelta.x + spacing) / 2f, 0, rt.localPosition.z);
				x += rt.sizeDelta.x + spacing;
			}
		}
	}
}

/*
 * Keeps rect's size equal to mirroredRect's sizeDelta plus fixed width and height offsets; for
 * example, a mirrored size of (200, 50) with offsets 20 and -10 gives (220, 40). Update compares
 * the mirrored size with the one cached at the last Resize and resizes only when it has changed.
 * Resize can also be run from the component's context menu.
 */
using UnityEngine;

public class UiRectSizeChanger : MonoBehaviour
{
    public RectTransform                rect;

    public RectTransform                mirroredRect;

    public float                        relativeWidth;

    public float                        relativeHeight;

    private Vector2                     lastSize;

	// Use this for initialization
	void Start()
    {
        Resize();
    }
	
	// Update is called once per frame
	void Update()
    {
	    if(lastSize != mirroredRect.sizeDelta)
        {
            Resize();
        }
	}

    [ContextMenu("Resize")]
    public void Resize()
    {
        rect.sizeDelta = new Vector2(mirroredRect.sizeDelta.x + relativeWidth, mirroredRect.sizeDelta.y + relativeHeight);
        lastSize = mirroredRect.sizeDelta;
        Debug.Log("UiRectSizeChanger - Resize");
    }
}

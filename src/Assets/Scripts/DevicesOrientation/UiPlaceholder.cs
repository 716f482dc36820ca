/*
 * Moves a RectTransform to a placeholder chosen by orientation and can also match its size and
 * scale. The orientation overrides apply the landscape or portrait scale first. RepositionAll then
 * copies from placeholderInWidth when isLandscape is true, or from placeholderInHeight otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPlaceholder : DeviceOrientation
{
    /// <summary>
    /// When true, RepositionAll also copies the placeholder's sizeDelta, so the object takes its
    /// width and height too.
    /// </summary>
    public bool                  changeRectSize;

    public RectTransform         currentObject;

    public RectTransform         placeholderInWidth;

    public RectTransform         placeholderInHeight;

    public bool                  changeScale = true;

    public Vector2               portraitScale = Vector2.one;

    public Vector2               landscapeScale = Vector2.one;

    public bool                  localPosition = true;

    public void RepositionAll()
    {
        RectTransform pl = null;

        if(isLandscape)
        {
            pl = placeholderInWidth;
        }
        else
        {
            pl = placeholderInHeight;
        }

        if(pl != null 
            && currentObject != null)
        {
            if(localPosition)
            {
                // anchoredPosition is measured from each rect's own anchors, so the two line up
                // only when their anchors and parents match.
                currentObject.anchoredPosition = pl.anchoredPosition;
            }
            else
            {
                currentObject.transform.position = pl.transform.position;
            }

            if(changeRectSize)
            {
                currentObject.sizeDelta = pl.sizeDelta;
            }
        }
    }

    protected override void OnLandscape()
    {
        SetTransformsScale(landscapeScale);
        RepositionAll();
    }

    protected override void OnPortrait()
    {
        SetTransformsScale(portraitScale);
        RepositionAll();
    }

    void SetTransformsScale(Vector2 scale)
    {
        if(changeScale && currentObject != null)
        {
            // The Vector2 converts implicitly to a Vector3 with a z of 0.
            currentObject.transform.localScale = scale;
        }
    }
}

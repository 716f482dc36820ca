/*
 * Moves one Transform to a placeholder chosen by screen orientation and sets its scale. The
 * landscape and portrait overrides of the DeviceOrientation hooks first apply the matching scale.
 * RepositionAll then copies the position of placeholderInWidth when isLandscape is true, or of
 * placeholderInHeight otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiObjectPlaceholder : DeviceOrientation
{

    public Transform             currentObject;

    public Transform             placeholderInWidth;

    public Transform             placeholderInHeight;

    public bool                  changeScale  = true;

    public Vector3               portraitScale = Vector3.one;

    public Vector3               landscapeScale = Vector3.one;

    /// <summary>
    /// When true, localPosition values are copied as raw numbers, so they match on screen only if
    /// both objects share a parent space; when false, world positions are copied.
    /// </summary>
    public bool                  localPosition = true;

    public void RepositionAll()
    {
        Transform pl = null;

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
                currentObject.localPosition = pl.localPosition;
            }
            else
            {
                currentObject.position = pl.position;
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

    void SetTransformsScale(Vector3 scale)
    {
        if(changeScale && currentObject != null)
        {
            currentObject.localScale = scale;
        }
    }
}

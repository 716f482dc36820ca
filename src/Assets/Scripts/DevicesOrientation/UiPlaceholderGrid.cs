/*
 * Lays out up to eight UI items on placeholder slots chosen by item count and orientation. Add,
 * Remove and Clear keep two parallel lists in step. The RepositionAll overloads and
 * RepositionObjectInList copy the anchors and anchored position of slot i to item i. The offset
 * stored by RepositionAll(Vector2) is reused when the orientation overrides rescale and lay out
 * the items again, while RepositionAll() resets it to zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class UiPlaceholderGrid : DeviceOrientation
{
    #region Public Attributes
    /// <summary>
    /// Landscape slot sets, one array per item count from 1 to 8. Each array needs at least as many
    /// entries as the items laid out with it.
    /// </summary>
    public RectTransform[]         placeholdersInWidth1p;
    public RectTransform[]         placeholdersInWidth2p;
    public RectTransform[]         placeholdersInWidth3p;
    public RectTransform[]         placeholdersInWidth4p;
    public RectTransform[]         placeholdersInWidth5p;
    public RectTransform[]         placeholdersInWidth6p;
    public RectTransform[]         placeholdersInWidth7p;
    public RectTransform[]         placeholdersInWidth8p;

    /// <summary>
    /// Portrait slot sets, chosen the same way as the landscape arrays.
    /// </summary>
    public RectTransform[]         placeholdersInHeight1p;
    public RectTransform[]         placeholdersInHeight2p;
    public RectTransform[]         placeholdersInHeight3p;
    public RectTransform[]         placeholdersInHeight4p;
    public RectTransform[]         placeholdersInHeight5p;
    public RectTransform[]         placeholdersInHeight6p;
    public RectTransform[]         placeholdersInHeight7p;
    public RectTransform[]         placeholdersInHeight8p;

    public Vector3                 portraitScale = Vector3.one;

    public Vector3                 landscapeScale = Vector3.one;
    #endregion

    /// <summary>
    /// GameObjects of the items, kept index-aligned with itemsRT so Remove can drop both entries at
    /// the same index.
    /// </summary>
    private List<GameObject>       items = new List<GameObject>();

    private List<RectTransform>    itemsRT = new List<RectTransform>();

    /// <summary>
    /// Shift added to every slot position. It is kept between calls so orientation changes and
    /// single-item repositioning reuse it.
    /// </summary>
    private Vector2                offset = Vector2.zero;

    public int count
    {
        get
        {
            return items.Count;
        }
    }

    public void Add(RectTransform objectRT)
    {
        items.Add(objectRT.gameObject);
        itemsRT.Add(objectRT);
    }

    /// <summary>
    /// Removes only the first matching entry; a rect that is not in the list leaves both lists
    /// unchanged.
    /// </summary>
    public void Remove(RectTransform objectRT)
    {
        for(int i = 0; i < items.Count; i++)
        {
            if(itemsRT[i] == objectRT)
            {
                items.RemoveAt(i);
                itemsRT.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by the caller alter this grid's contents.
    /// </summary>
    public List<RectTransform> GetRTItems()
    {
        return itemsRT;
    }

    /// <summary>
    /// With hide true, every tracked item is deactivated before the lists are emptied. With hide
    /// false, the objects keep their state and are only dropped from the lists.
    /// </summary>
    public void Clear(bool hide = true)
    {
        if(hide)
        {
            for(int i = 0; i < items.Count; i++)
            {
                items[i].SetActive(false);
            }
        }
        
        items.Clear();
        itemsRT.Clear();
    }

    /// <summary>
    /// Places one item at the slot matching its index, using the slot set for the current item
    /// count and the stored offset; a rect that is not in the list is left alone.
    /// </summary>
    public void RepositionObjectInList(RectTransform rt)
    {
        RectTransform[] placeholder = GetPlaceholders(itemsRT.Count);

        if(placeholder !=  null
            && placeholder.Length > 0)
        {            
            for(int i = 0; i < itemsRT.Count; i++)
            {
                if(rt == itemsRT[i])
                {
                    itemsRT[i].anchorMax                = placeholder[i].anchorMax;
                    itemsRT[i].anchorMin                = placeholder[i].anchorMin;
                    itemsRT[i].anchoredPosition         = placeholder[i].anchoredPosition + offset;
                }
            }
        }
    }

    /// <summary>
    /// Example: with three items in portrait, placeholdersInHeight3p is used, and item 1 on a slot
    /// at (100, 50) with an offset of (0, -20) ends at (100, 30).
    /// </summary>
    public void RepositionAll(Vector2 offset)
    {
        this.offset = offset;
        RectTransform[] placeholder = GetPlaceholders(itemsRT.Count);

        if(placeholder !=  null
            && placeholder.Length > 0)
        {
            for(int i = 0; i < itemsRT.Count; i++)
            {
                itemsRT[i].anchorMax                = placeholder[i].anchorMax;
                itemsRT[i].anchorMin                = placeholder[i].anchorMin;
                itemsRT[i].anchoredPosition         = placeholder[i].anchoredPosition + offset;
            }
        }
    }

    /// <summary>
    /// Also clears the stored offset, so later orientation changes lay out items without a shift.
    /// </summary>
    public void RepositionAll()
    {
        offset = Vector2.zero;
        RectTransform[] placeholder = GetPlaceholders(itemsRT.Count);

        if(placeholder !=  null
            && placeholder.Length > 0)
        {
            for(int i = 0; i < itemsRT.Count; i++)
            {
                itemsRT[i].anchorMax                = placeholder[i].anchorMax;
                itemsRT[i].anchorMin                = placeholder[i].anchorMin;
                itemsRT[i].anchoredPosition         = placeholder[i].anchoredPosition;
            }
        }
    }

    /// <summary>
    /// Returns null for counts outside 1 to 8, including 0, and callers then move nothing.
    /// Orientation comes from isLandscape of the base class.
    /// </summary>
    public RectTransform[] GetPlaceholders(int objectsCount)
    {
        RectTransform[] pl = null;

        if(isLandscape)
        {
            switch(objectsCount)
            {
                case 1:
                    pl = placeholdersInWidth1p;
                    break;

                case 2:
                    pl = placeholdersInWidth2p;
                    break;

                case 3:
                    pl = placeholdersInWidth3p;
                    break;

                case 4:
                    pl = placeholdersInWidth4p;
                    break;

                case 5:
                    pl = placeholdersInWidth5p;
                    break;

                case 6:
                    pl = placeholdersInWidth6p;
                    break;

                case 7:
                    pl = placeholdersInWidth7p;
                    break;
                
                case 8:
                    pl = placeholdersInWidth8p;
                    break;
            }
        }
        else
        {
            switch(objectsCount)
            {
                case 1:
                    pl = placeholdersInHeight1p;
                    break;

                case 2:
                    pl = placeholdersInHeight2p;
                    break;

                case 3:
                    pl = placeholdersInHeight3p;
                    break;

                case 4:
                    pl = placeholdersInHeight4p;
                    break;

                case 5:
                    pl = placeholdersInHeight5p;
                    break;

                case 6:
                    pl = placeholdersInHeight6p;
                    break;

                case 7:
                    pl = placeholdersInHeight7p;
                    break;
                
                case 8:
                    pl = placeholdersInHeight8p;
                    break;
            }
        }

        return pl;
    }

    /// <summary>
    /// Lays out a caller's list instead of the tracked items; the offset applies to this call only
    /// and is not stored.
    /// </summary>
    public void Reposition(List<RectTransform> objects, Vector2 offset)
    {
        RectTransform[] placeholder = GetPlaceholders(objects.Count);

        if(placeholder !=  null 
            && placeholder.Length  > 0)
        {
            for(int i = 0; i < objects.Count; i++)
            {
                objects[i].anchorMax = placeholder[i].anchorMax;
                objects[i].anchorMin = placeholder[i].anchorMin;
                objects[i].anchoredPosition = placeholder[i].anchoredPosition + offset;
            }
        }
    }

    /// <summary>
    /// Scale is set first, then the items are laid out again with the last stored offset.
    /// </summary>
    protected override void OnLandscape()
    {
        SetTransformsScale(landscapeScale);

        RepositionAll(offset);
    }

    protected override void OnPortrait()
    {
        SetTransformsScale(portraitScale);

        RepositionAll(offset);
    }

    void SetTransformsScale(Vector3 scale)
    {
        for(int i = 0; i < itemsRT.Count; i++)
        {
            itemsRT[i].transform.localScale = scale;
        }
    }
}

/*
 * Rebuilds a centered scroll list on each orientation change: landscape adds every item, portrait
 * only the first half, then both point the scroll's two distance objects at the first two items
 * and activate it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollCharactersManager : DeviceOrientation
{
    public UiScrollRectCenter scroll;
    public List<GameObject> items = new List<GameObject>();
    protected override void OnLandscape()
    {
        scroll.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            scroll.items.Add(items[i]);
        }

        scroll.distanceObject1 = items[0];
        scroll.distanceObject2 = items[1];
        scroll.Activate();
    }

    protected override void OnPortrait()
    {
        scroll.Clear();
        for (int i = 0; i < items.Count; i++)
        {
            // Integer division: with 5 items only items 0 and 1 are added in portrait.
            if (i < items.Count / 2)
                scroll.items.Add(items[i]);
        }

        scroll.distanceObject1 = items[0];
        scroll.distanceObject2 = items[1];
        scroll.Activate();
    }
}

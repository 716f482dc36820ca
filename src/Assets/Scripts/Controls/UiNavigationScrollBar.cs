/*
 * Lets a move leave a scroll bar only when the bar is at a set value. On each move event, every
 * entry whose direction matches the move and whose scrollLimitValue equals the scrollbar's current
 * value selects its selectObject. When selectObject can't take focus, the first usable entry of
 * failedSelectOnObject is selected instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiNavigationScrollBar : MonoBehaviour, IMoveHandler
{
    [System.Serializable]
    public class SelectObjectOnDirection
    {
        public MoveDirection                    moveDirection;
        public float                            scrollLimitValue;
        public Selectable                       selectObject;
        public Selectable[]                     failedSelectOnObject;
    }

    public Scrollbar                            scrollbar;

    [Space()]
    public SelectObjectOnDirection[]            selectObjectOnDirection;

    public void OnMove(AxisEventData data)
    {
        if(selectObjectOnDirection != null)
        {
            for(int i = 0; i < selectObjectOnDirection.Length; i++)
            {
                // Floats are compared exactly, so scrollLimitValue must hold the very value the
                // scrollbar reports, such as 0 or 1 at its ends. The loop does not stop on a
                // match, so a later matching entry overrides an earlier selection.
                if(data.moveDir == selectObjectOnDirection[i].moveDirection 
                    && scrollbar.value == selectObjectOnDirection[i].scrollLimitValue)
                {
                    if(isSelectable(selectObjectOnDirection[i].selectObject))
                    {
                        Controller.SelectedGameObject = selectObjectOnDirection[i].selectObject.gameObject;
                    }
                    else
                    {
                        if(selectObjectOnDirection[i].failedSelectOnObject != null)
                        {
                            for(int a = 0; a < selectObjectOnDirection[i].failedSelectOnObject.Length; a++)
                            {
                                if(isSelectable(selectObjectOnDirection[i].failedSelectOnObject[a]))
                                {
                                    Controller.SelectedGameObject = selectObjectOnDirection[i].failedSelectOnObject[a].gameObject;
                                    // Stops at the first usable fallback, so list order sets
                                    // priority.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// A Selectable counts only if it exists, is active in the hierarchy, has its component enabled
    /// and is interactable.
    /// </summary>
    private bool isSelectable(Selectable selectable)
    {
        if(selectable != null
                    && selectable.gameObject.activeInHierarchy == true
                    && selectable.enabled == true
                    && selectable.interactable == true)
        {
            return true;
        }
        
        return false;
    }

}

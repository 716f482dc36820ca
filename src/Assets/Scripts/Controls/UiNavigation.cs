/*
 * Picks the next UI element for directional moves, using targets set by hand. For a Selectable
 * that is not in Explicit mode, the automaticSelectOn targets are tried, unless the linked
 * UiNavigation already found a target on this move. In Explicit mode the move follows the
 * Selectable's explicit neighbour and falls back to the failedSelectOn targets when that neighbour
 * can't be selected. foundLastSelectable is the state shared between linked instances, so the
 * linked instance must handle a move before this one for its flag to describe that same move.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiNavigation : MonoBehaviour, IMoveHandler
{

    /// <summary>
    /// Its navigation mode decides which branch OnMove takes. Start fills it from the same
    /// GameObject if it is left empty, and OnMove reads it without a null check.
    /// </summary>
    public Selectable                    mainSelectable;
    /// <summary>
    /// Another UiNavigation read during OnMove: its foundLastSelectable flag in the non-Explicit
    /// branch and its failedSelectOn targets in the Explicit branch.
    /// </summary>
    public UiNavigation                  navigation;

    [Space()]
    [Header("Try Select Before Automatic")]
    public Selectable                    automaticSelectOnUp;
    public Selectable                    automaticSelectOnDown;
    public Selectable                    automaticSelectOnLeft;
    public Selectable                    automaticSelectOnRight;
                                         
    [Space()]                            
    [Header("On Explicit Select Failed")]
    public Selectable                    failedSelectOnUp;
    public Selectable                    failedSelectOnDown;
    public Selectable                    failedSelectOnLeft;
    public Selectable                    failedSelectOnRight;


    /// <summary>
    /// True when this instance's last OnMove selected an automatic target or saw the linked flag
    /// set; it is cleared at the start of every OnMove.
    /// </summary>
    public bool foundLastSelectable { get; private set; }

	// Use this for initialization
	void Start() 
    {
        if(mainSelectable == null)
        {
            mainSelectable = this.GetComponent<Selectable>();
        }
    }

    public virtual void OnMove(AxisEventData eventData)
    {
        foundLastSelectable = false;
        // Any mode other than Explicit (None, Horizontal, Vertical or Automatic) takes this
        // branch.
        if(mainSelectable.navigation.mode != Navigation.Mode.Explicit)
        {
            Selectable select = null;

            // If the linked instance already chose a target on this move, this one marks itself as
            // done and selects nothing, so a chain of instances hands the result along.
            if(navigation != null && navigation.foundLastSelectable == true)
            {
                foundLastSelectable = true;
            }

            if(foundLastSelectable == false)
            {
                switch(eventData.moveDir)
                {
                    case MoveDirection.Down:
                        select = automaticSelectOnDown;
                        break;

                    case MoveDirection.Up:
                        select = automaticSelectOnUp;
                        break;

                    case MoveDirection.Left:
                        select = automaticSelectOnLeft;
                        break;

                    case MoveDirection.Right:
                        select = automaticSelectOnRight;
                        break;
                }

                // The target is selected only if Controller.IsSelectable accepts it, and the flag
                // records that success for any instance linked to this one.
                if(Controller.IsSelectable(select))
                {
                    foundLastSelectable = true;
                    Controller.SelectedGameObject = select.gameObject;
                }
            }
        }
        else
        {
            GameObject select = null;
            // The base from which the explicit neighbour is read. It starts as mainSelectable and
            // may be replaced by a neighbour of the linked instance's fallback target.
            Selectable selected = mainSelectable;

            // Example for Down: if navigation.failedSelectOnDown is A, A's explicit selectOnDown
            // is B, and both pass Controller.IsSelectable, then B becomes the base, and the next
            // step reads B's own selectOnDown.
            if(navigation != null)
            {
                switch(eventData.moveDir)
                {
                    case MoveDirection.Down:
                        if(Controller.IsSelectable(navigation.failedSelectOnDown))
                        {
                            if(Controller.IsSelectable(navigation.failedSelectOnDown.navigation.selectOnDown))
                            {
                                selected = navigation.failedSelectOnDown.navigation.selectOnDown;
                            }
                        }
                        break;

                    case MoveDirection.Up:
                        if(Controller.IsSelectable(navigation.failedSelectOnUp))
                        {
                            if(Controller.IsSelectable(navigation.failedSelectOnUp.navigation.selectOnUp))
                            {
                                selected = navigation.failedSelectOnUp.navigation.selectOnUp;
                            }
                        }
                        break;

                    case MoveDirection.Left:
                        if(Controller.IsSelectable(navigation.failedSelectOnLeft))
                        {
                            if(Controller.IsSelectable(navigation.failedSelectOnLeft.navigation.selectOnLeft))
                            {
                                selected = navigation.failedSelectOnLeft.navigation.selectOnLeft;
                            }
                        }
                        break;

                    case MoveDirection.Right:
                        if(Controller.IsSelectable(navigation.failedSelectOnRight))
                        {
                            if(Controller.IsSelectable(navigation.failedSelectOnRight.navigation.selectOnRight))
                            {
                                selected = navigation.failedSelectOnRight.navigation.selectOnRight;
                            }
                        }
                        break;

                }
            }


            // Reads the base's explicit neighbour in the move direction; select stays null when
            // Controller.IsSelectable rejects it.
            switch(eventData.moveDir)
            {
                case MoveDirection.Down:
                    if(Controller.IsSelectable(selected.navigation.selectOnDown))
                    {
                        select = selected.navigation.selectOnDown.gameObject;
                    }
                    break;

                case MoveDirection.Up:
                    if(Controller.IsSelectable(selected.navigation.selectOnUp))
                    {
                        select = selected.navigation.selectOnUp.gameObject;
                    }
                    break;

                case MoveDirection.Left:
                    if(Controller.IsSelectable(selected.navigation.selectOnLeft))
                    {
                        select = selected.navigation.selectOnLeft.gameObject;
                    }
                    break;

                case MoveDirection.Right:
                    if(Controller.IsSelectable(selected.navigation.selectOnRight))
                    {
                        select = selected.navigation.selectOnRight.gameObject;
                    }
                    break;
            }

            // When the neighbour is usable, this method selects nothing itself; only the fallback
            // below assigns Controller.SelectedGameObject.
            Selectable selectable = null;

            if(select != null)
            {
                selectable = select.GetComponent<Selectable>();
            }

            // The neighbour can't be used, so this instance's own failedSelectOn target for the
            // direction is selected instead, if Controller.IsSelectable accepts it.
            if(Controller.IsSelectable(selectable) == false)
            {
                switch(eventData.moveDir)
                {
                    case MoveDirection.Down:
                        if(Controller.IsSelectable(failedSelectOnDown))
                        {
                            Controller.SelectedGameObject = failedSelectOnDown.gameObject;
                        }
                        break;

                    case MoveDirection.Up:
                        if(Controller.IsSelectable(failedSelectOnUp))
                        {
                            Controller.SelectedGameObject = failedSelectOnUp.gameObject;
                        }
                        break;

                    case MoveDirection.Left:
                        if(Controller.IsSelectable(failedSelectOnLeft))
                        {
                            Controller.SelectedGameObject = failedSelectOnLeft.gameObject;
                        }
                        break;

                    case MoveDirection.Right:
                        if(Controller.IsSelectable(failedSelectOnRight))
                        {
                            Controller.SelectedGameObject = failedSelectOnRight.gameObject;
                        }
                        break;
                }
            }
        }
    }
}

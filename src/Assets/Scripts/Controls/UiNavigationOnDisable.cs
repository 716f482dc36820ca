/*
 * Moves focus away from a button as soon as it stops being interactable while it holds the
 * selection. Update compares button.interactable with the value cached in mInteractable each
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiNavigationOnDisable : MonoBehaviour
{
    public Button           button;
    public Selectable       selectObjectOnDisable;
    bool                    mInteractable = true;

	// Use this for initialization
	void Start()
    {
        if(button == null)
        {
            button = GetComponent<Button>();
        }

        mInteractable = button.interactable;
    }

    void Update()
    {
        if(selectObjectOnDisable != null
            && button != null)
        {
            // This fires only on the frame the state turns false, and only when this GameObject is
            // selected. The cache is updated after this check so the change is caught.
            if(button.interactable == false
                && button.interactable != mInteractable
                && Controller.SelectedGameObject == this.gameObject)
            {
                Controller.SelectedGameObject = selectObjectOnDisable.gameObject;
            }

            if(mInteractable != button.interactable)
            {
                mInteractable = button.interactable;
                Debug.Log("UiNavigationOnDisable");
            }
        }
    }
}

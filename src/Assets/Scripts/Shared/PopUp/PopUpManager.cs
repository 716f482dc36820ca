/*
 * Queues popup requests and shows them one at a time over a shared background. ShowRateUs,
 * ShowNotification and ShowICloud only append a type to popUpList. Update waits for the slot to be
 * empty, fades in the background if it is hidden, instantiates the first queued prefab as a child
 * and calls its Init. ClosePopUp animates the popup out, logs a decline event for RateUs or
 * Notification, sets UiManager.allowInputs false and starts IE_ClosePopUp. That coroutine destroys
 * the popup after 0.7 seconds and restores input and focus, and only then can Update show the next
 * queued popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PopUpManager : Singleton<PopUpManager>
{
    public enum Type { RateUs, Notification, iCloud, None }


    public GameObject background;
    public GameObject prefabRateUs;
    public GameObject prefabNotification;
    public GameObject prefabICloud;


    private GameObject currentPopUp;
    /// <summary>
    /// First-in, first-out queue of requested popups. Entries leave it only when Update
    /// instantiates them, so repeated requests each show in turn.
    /// </summary>
    private List<Type> popUpList;
    /// <summary>
    /// Type of the popup on screen, which ClosePopUp uses to pick the analytics event. It is None
    /// between popups.
    /// </summary>
    private Type popupState;


    private void Start()
    {
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0F, 0F, -400F);
        background.gameObject.SetActive(false);

        popUpList = new List<Type>();
        popupState = Type.None;
    }

    private void ShowBackground()
    {
        background.gameObject.SetActive(true);
        background.GetComponent<TweenAlpha>().PlayForward();
    }

    public void GoBack()
    {
        if (currentPopUp != null)
        {
            currentPopUp.GetComponent<UiPopUp>().GoBack();
        }
    }

    public void ClosePopUp()
    {
        Controller.ClearFocus();

        if (currentPopUp != null)
        {
            currentPopUp.GetComponent<UiPopUp>().Close();
        }

        if (popupState.Equals(Type.Notification))
        {
            Analytics.Instance.logPopupEvent("Notification-No");
        }
        else if (popupState.Equals(Type.RateUs))
        {
            Analytics.Instance.logPopupEvent("RateUs-No");
        }
        else if (popupState.Equals(Type.iCloud))
        {
        }
        popupState = Type.None;

        Singleton<UiManager>.Instance.allowInputs = false;

        StartCoroutine(IE_ClosePopUp());
    }

    private IEnumerator IE_ClosePopUp()
    {
        // This is decided before the wait. The background fades out only when nothing else is
        // queued; otherwise it stays up for the popup that Update shows next.
        bool fade = popUpList.Count == 0;
        if (fade)
        {
            background.GetComponent<TweenAlpha>().PlayReverse();
        }
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.7F));

        if (fade)
        {
            background.gameObject.SetActive(false);
        }
        currentPopUp.gameObject.SetActive(false);
        Destroy(currentPopUp);

        // Clearing the reference lets Update show the next queued popup and makes
        // isAnyPopUpVisible return false.
        currentPopUp = null;


        Singleton<UiManager>.Instance.allowInputs = true;
       
        Singleton<Controller>.Instance.SelectFocusOnScreen();

        
    }

    private GameObject InstantiatePopUp(Type type)
    {
        GameObject popUp = null;

        // Only the three Show methods fill the queue, so type is always RateUs, Notification or
        // iCloud here.
        switch (type)
        {
            case Type.RateUs:
                popUp = prefabRateUs;
                break;
            case Type.Notification:
                popUp = prefabNotification;
                break;
            case Type.iCloud:
                popUp = prefabICloud;
                break;
        }

        popupState = type;
        GameObject ob = Instantiate<GameObject>(popUp, this.transform);
        ob.transform.localScale = Vector3.one;
        ob.transform.localPosition = Vector3.zero;
        return ob;
    }

    public void ShowRateUs()
    {
        popUpList.Add(Type.RateUs);
    }

    public void ShowNotification()
    {
        popUpList.Add(Type.Notification);
    }
    public void ShowICloud()
    {
        popUpList.Add(Type.iCloud);
    }

    void Update()
    {
        // Pressing H, keypad 1 or keypad 2 queues an iCloud, Notification or RateUs popup.
        if (Input.GetKeyDown(KeyCode.H))
        {
            ShowICloud();
        }

        if (Input.GetKeyDown(KeyCode.Keypad1))
        {
            ShowNotification();
        }

        if (Input.GetKeyDown(KeyCode.Keypad2))
        {
            ShowRateUs();
        }

        // This shows at most one popup per frame and only while none is shown. currentPopUp stays
        // set through the close animation, so the next popup starts only after IE_ClosePopUp
        // finishes.
        if (currentPopUp == null && popUpList.Count > 0)
        {
            if (!background.activeSelf)
            {
                ShowBackground();
            }
            currentPopUp = InstantiatePopUp(popUpList[0]);
            UiPopUp uiPopUp = currentPopUp.GetComponent<UiPopUp>();
            uiPopUp.Init();

            popUpList.RemoveAt(0);
        }
    }

    public bool isAnyPopUpVisible
    {
        get
        {
            return currentPopUp != null;
        }
    }

    /// <summary>
    /// Only valid while a popup is shown, so check isAnyPopUpVisible first.
    /// </summary>
    public void SelectFocusOnPopup()
    {
        currentPopUp.GetComponent<UiPopUp>().SelectFocusOnPopup();
    }
}

/*
 * Shows the power-ups that PowerUpManager reports as existing on a three-page carousel, paged by
 * arrow buttons, horizontal swipes or controller moves off a page edge. ScreenActivation builds
 * the slot objects once, fills them in descending data index order, and calls SetPage(0, true).
 * SetPage keeps only the current page's slots in the grid, offsets the other groups by 1500 per
 * page, and slides the tween between page positions. page and lastPage are shared between SetPage
 * and the arrow handlers, so each slide starts where the previous one ended.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class UiScreenPowerUps : UiScreen
{
    public bool isLoaded { get; private set; }
    /// <summary>
    /// Set true on activation and at each touch start; cleared once a held touch drifts more than
    /// 20 units sideways, so a swipe is not also reported as a button press.
    /// </summary>
    public bool isButtonInteractable { get; private set; }

    public UiPlaceholderGrid grid;
    public TweenPosition tween;
    public GameObject arrowRight;
    public GameObject arrowLeft;
    public GameObject prefab;
    public Transform container;

    /// <summary>
    /// Parallel lists: powerUpsRT[i] is the RectTransform of powerUps[i]. Slots 0-3, 4-7 and 8
    /// onward form pages 0, 1 and 2.
    /// </summary>
    private List<UiSubPowerUp> powerUps;
    private List<RectTransform> powerUpsRT;

    private Vector3 lastCursorPosition;
    private bool isTouchPressed;

    private bool isCoinsPage;
    /// <summary>
    /// Page shown before the current SetPage call; page 1 uses it to pick where its slide starts.
    /// </summary>
    private int lastPage;
    private int page;

    private GameObject lastFocus;

    protected override void ScreenActivation()
    {
        lastPage = 0;
        page = 0;

        // Slot objects are created only on the first activation and reused afterwards, one for
        // each type 0-10 for which IsPowerUpExist(type, 0) is true at that time.
        if(powerUps == null)
        {
            powerUps = new List<UiSubPowerUp>();
            powerUpsRT = new List<RectTransform>();

            for(int i = 0; i < 11; i++)
            {
                print(Singleton<PowerUpManager>.Instance.IsPowerUpExist((PowerUp)i, 0) + " " + (PowerUp)i);
                if(Singleton<PowerUpManager>.Instance.IsPowerUpExist((PowerUp)i, 0))
                {
                    GameObject gameObject = Instantiate(prefab, container);
                    gameObject.transform.localScale = Vector3.one;
                    gameObject.transform.localPosition = Vector3.one;

                    powerUps.Add(gameObject.GetComponent<UiSubPowerUp>());
                    powerUpsRT.Add(gameObject.GetComponent<RectTransform>());
                    // Each slot reports controller moves back to OnMoveFocusEvent, which can turn
                    // a move past the page edge into a page change.
                    powerUps[powerUps.Count - 1].onMoveFocusEvent = OnMoveFocusEvent;
                }
            }
        }
        //Sort power-ups based on index
        List<int> activePowerUpsIndex = new List<int>();
        for(int i = 0; i < 11; i++)
        {
            if(Singleton<PowerUpManager>.Instance.IsPowerUpExist((PowerUp)i, 0))
            {
                activePowerUpsIndex.Add(i);
            }
        }

        var PowerUpIndexArray = activePowerUpsIndex.ToArray();
        Array.Sort(PowerUpIndexArray, (a, b) =>
        {
            var aData = Singleton<PowerUpManager>.Instance.GetPowerUpData((PowerUp)a);
            var bData = Singleton<PowerUpManager>.Instance.GetPowerUpData((PowerUp)b);
            return aData.index.CompareTo(bData.index);
        });

        //debug
        for(int i = 0; i < PowerUpIndexArray.Length; i++)
        {
            print("powerup:" + (PowerUp)PowerUpIndexArray[i] + " level:" + Singleton<PowerUpManager>.Instance.GetPowerUpData((PowerUp)PowerUpIndexArray[i]).index);
        }

        int currentPowerUp = 0;
        // The comparator above sorts ascending by data index, and this loop walks the result
        // backwards, so slot 0 receives the highest data index. With data indices 1, 2 and 3, slot
        // 0 gets the type with 3 and slot 2 the type with 1. The last argument is the last valid
        // index of that type's list, e.g. 4 for a five-entry list.
        for (int i = PowerUpIndexArray.Length - 1; i >= 0; i--)
        {
            powerUps[currentPowerUp].InitPowerUp((PowerUp)PowerUpIndexArray[i], Singleton<PowerUpManager>.Instance.GetPowerUpData((PowerUp)PowerUpIndexArray[i]).index, Singleton<PowerUpManager>.Instance.GetList((PowerUp)PowerUpIndexArray[i]).Count - 1);
            powerUps[currentPowerUp].SetRewardVisible();
            currentPowerUp++;
        }

        tween.ResetToStart();

        //Page 1
        for(int i = 0; i < 4; i++)
        {
            grid.Add(powerUps[i].GetComponent<RectTransform>());
            powerUps[i].gameObject.SetActive(true);
        }

        // Opens on page 0 with no animation or slide sound; SetPage clears the grid first, so it
        // decides the final grid contents.
        SetPage(0, true);
        isButtonInteractable = true;
    }

    protected override void ScreenDeactivation()
    {
        grid.Clear(false);
    }

    void Update()
    {
        // Swipe paging runs only while the controller is disabled, and reads only the first touch.
        if(!Singleton<Controller>.Instance.IsEnabled)
        {
            if(Input.touchCount > 0)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouchPressed = true;
                    lastCursorPosition = Input.GetTouch(0).position;
                    isButtonInteractable = true;
                }
            }

            if(Input.touchCount > 0 && isTouchPressed)
            {
                // The difference is start x minus current x; beyond 20 units either way the touch
                // stops counting as a button press.
                if(lastCursorPosition.x - Input.GetTouch(0).position.x < -20 || lastCursorPosition.x - Input.GetTouch(0).position.x > 20)
                {
                    isButtonInteractable = false;
                }
            }

            if(Input.touchCount > 0 && isTouchPressed)
            {
                if(Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isTouchPressed = false;
                    // A finger moving right by more than 100 units goes back a page: start 300,
                    // end 450 gives -150. Moving left by more than 100 goes forward; a move of 20
                    // to 100 units disables buttons but keeps the page.
                    if(lastCursorPosition.x - Input.GetTouch(0).position.x < -100)
                    {
                        ExecuteButtonArrowLeft();
                    }
                    else if(lastCursorPosition.x - Input.GetTouch(0).position.x > 100)
                    {
                       ExecuteButtonArrowRight();
                    }
                }
            }
        }
    }

    public override void DebugOnInputKeySpace()
    {
    }

    IEnumerator IE_SelectFocusOnScreen(float delay)
    {
        yield return new WaitForSeconds(delay);
        SelectFocusOnScreen();
    }
    /// <summary>
    /// Waits the given seconds of scaled game time, then runs the focus selection below.
    /// </summary>
    public void SelectFocusOnScreen(float delay)
    {
        StartCoroutine(IE_SelectFocusOnScreen(delay));
    }

    /// <summary>
    /// First restores lastFocus if it is still one of the slot buttons and is interactable.
    /// Otherwise focuses the first interactable slot button in slot order and stores the
    /// controller's previous selection as lastFocus. If no slot button is interactable, focus is
    /// left unchanged.
    /// </summary>
    public override void SelectFocusOnScreen()
    {
        bool setFocus = false;
        for(int i = 0; i < powerUps.Count; i++)
        {
            if(powerUps[i].button != null)
            {
                if(lastFocus == powerUps[i].button.gameObject)
                {
                    if(powerUps[i].button.interactable)
                    {
                        setFocus = true;
                        Controller.SelectedGameObject = lastFocus;
                        break;
                    }
                }
            }
        }

        if(!setFocus)
        {
            for(int i = 0; i < powerUps.Count; i++) 
            {
                if(powerUps[i].button != null)
                {
                    if(powerUps[i].button.interactable)
                    {
                        lastFocus = Controller.LastSelectedGameObject;
                        Controller.SelectedGameObject = powerUps[i].button.gameObject;
                        break;
                    }
                }
            }
        }
    }

    public void ClearFocus()
    {
        // Saves the current selection before clearing, so a later SelectFocusOnScreen can restore
        // it.
        lastFocus = Controller.LastSelectedGameObject;
        Controller.ClearFocus();
    }

    private void OnMoveFocusEvent(UnityEngine.EventSystems.AxisEventData data, GameObject fromObject)
    {
        // Index of the slot that sent the move; stays 0 if fromObject is not a slot.
        int i = 0;
        for(int j = 0; j < powerUps.Count; j++) 
        {
            if(powerUps[j].gameObject == fromObject)
            {
                i = j;
                break;
            }    
        }

        switch(Functions.GetScreenOrientation())
        {
            // Landscape treats 3 and 7 as the right edges of pages 0 and 1, and 4 and 8 as the
            // left edges of pages 1 and 2, so moving past them changes page.
            case Functions.ScreenOrientationType.Landscape:
            if(data.moveDir == UnityEngine.EventSystems.MoveDirection.Right)
            {
                if(i == 3 || i ==  7)
                {
                    ExecuteButtonArrowRight();
                }
            }
            else if(data.moveDir == UnityEngine.EventSystems.MoveDirection.Left)
            {
                if(i == 4 || i ==  8)
                {
                    ExecuteButtonArrowLeft();
                }    
            }
            break;

            // Portrait uses slots 1, 3, 5 and 7 as right edges and 4, 6 and 8 as left edges; any
            // other orientation throws.
            case Functions.ScreenOrientationType.Portrait:
            if(data.moveDir == UnityEngine.EventSystems.MoveDirection.Right)
            {
                if(i == 1 || i == 3 || i ==  5 || i == 7)
                {
                    ExecuteButtonArrowRight();
                }
            }
            else if(data.moveDir == UnityEngine.EventSystems.MoveDirection.Left)
            {
                if(i == 4 || i == 6 || i ==  8)
                {
                    ExecuteButtonArrowLeft();
                }        
            }
            break;

            default:
            throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// The grid holds only the requested page's slots, placed at that page's x offset of 0, 1500 or
    /// 3000, while the other groups go through grid.Reposition at their own offsets. The tween then
    /// ends at the negative of that offset, so page 1 ends at -1500 and brings slots 4-7 to where
    /// slots 0-3 sit on page 0.
    /// </summary>
    private void SetPage(int page, bool instant)
    {
        this.page = page;

        grid.Clear(false);
        if(page == 0)
        {
            List<RectTransform> others = new List<RectTransform>();
            List<RectTransform> middle = new List<RectTransform>();

            grid.Add(powerUpsRT[0]);
            grid.Add(powerUpsRT[1]);
            grid.Add(powerUpsRT[2]);
            grid.Add(powerUpsRT[3]);

            grid.RepositionAll();

            others.Add(powerUpsRT[4]);
            others.Add(powerUpsRT[5]);
            others.Add(powerUpsRT[6]);
            others.Add(powerUpsRT[7]);

            grid.Reposition(others, new Vector2(1500, 0));

            middle.Add(powerUpsRT[8]);
            // Slot 8 is read unconditionally; slots 9 and up are added only when they exist.
            if(powerUpsRT.Count >= 10)
            {
                middle.Add(powerUpsRT[9]);
            }
            if(powerUpsRT.Count >= 11)
            {
                middle.Add(powerUpsRT[10]);
            }
            if(powerUpsRT.Count >= 12)
            {
                middle.Add(powerUpsRT[11]);
            }

            grid.Reposition(middle, new Vector2(3000, 0));

            // Page 0 is reached by the arrows only from page 1, so the slide starts at page 1's
            // position.
            tween.from = new Vector3(-1500, 0, 0);
            tween.to = new Vector3(0, 0, 0);

            arrowRight.SetActive(true);
            arrowLeft.SetActive(false);
        }
        else if(page == 1)
        {
            List<RectTransform> others = new List<RectTransform>();
            List<RectTransform> middle = new List<RectTransform>();

            others.Add(powerUpsRT[0]);
            others.Add(powerUpsRT[1]);
            others.Add(powerUpsRT[2]);
            others.Add(powerUpsRT[3]);

            grid.Reposition(others, new Vector2(0, 0));

            grid.Add(powerUpsRT[4]);
            grid.Add(powerUpsRT[5]);
            grid.Add(powerUpsRT[6]);
            grid.Add(powerUpsRT[7]);

            grid.RepositionAll(new Vector2(1500, 0));

            middle.Add(powerUpsRT[8]);
            if(powerUpsRT.Count >= 10)
            {
                middle.Add(powerUpsRT[9]);
            }
            if(powerUpsRT.Count >= 11)
            {
                middle.Add(powerUpsRT[10]);
            }
            if(powerUpsRT.Count >= 12)
            {
                middle.Add(powerUpsRT[11]);
            }

            grid.Reposition(middle, new Vector2(3000, 0));

            // Starts the slide from the page being left: 0 when coming from page 0, -3000 from
            // page 2. With lastPage 1 the previous from value is kept.
            if(lastPage == 0)
            {
                tween.from = new Vector3(0, 0, 0);
            }
            else if(lastPage == 2)
            {
                tween.from = new Vector3(-3000, 0, 0);
            }

            tween.to = new Vector3(-1500, 0, 0);

            arrowRight.SetActive(true);
            arrowLeft.SetActive(true);
        }
        else if(page == 2)
        {
            List<RectTransform> others = new List<RectTransform>();
            List<RectTransform> middle = new List<RectTransform>();

            others.Add(powerUpsRT[0]);
            others.Add(powerUpsRT[1]);
            others.Add(powerUpsRT[2]);
            others.Add(powerUpsRT[3]);

            grid.Reposition(others, new Vector2(0, 0));

            middle.Add(powerUpsRT[4]);
            middle.Add(powerUpsRT[5]);
            middle.Add(powerUpsRT[6]);
            middle.Add(powerUpsRT[7]);

            grid.Reposition(middle, new Vector2(1500, 0));

            grid.Add(powerUpsRT[8]);
            if(powerUpsRT.Count >= 10)
            {
                grid.Add(powerUpsRT[9]);
            }
            if(powerUpsRT.Count >= 11)
            {
                grid.Add(powerUpsRT[10]);
            }
            if(powerUpsRT.Count >= 12)
            {
                grid.Add(powerUpsRT[11]);
            }

            grid.RepositionAll(new Vector2(3000, 0));

            // Page 2 is reachable only from page 1, so its slide starts at -1500.
            tween.from = new Vector3(-1500, 0, 0);
            tween.to = new Vector3(-3000, 0, 0);

            arrowRight.SetActive(false);
            arrowLeft.SetActive(true);
        }

        // Instant jumps straight to the target; otherwise the slide animates and plays its own
        // sound.
        if(instant)
        {
            tween.ResetToEnd();
        }
        else
        {
            tween.PlayForward();
            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);
        }

        lastPage = page;
    }

    public void ExecuteButtonArrowRight()
    {
        // Clamps to pages 0-2. The click plays even when no page change happens, and a change also
        // plays the slide sound from SetPage.
        if(page + 1 < 3)
        {
            page++;
            SetPage(page, false);
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonArrowLeft()
    {
        if(page - 1 >= 0)
        {
            page--;
            SetPage(page, false);
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonHome()
    {
        // Both the home button and GoBack lead to the Storage screen.
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Storage);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public override void GoBack()
    {
        ExecuteButtonHome();
    }
}

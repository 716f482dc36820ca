/*
 * Runs the character selection screen. On activation it creates ten character cards and one skin
 * card under a shared container, the first time only. It then orders them into the cards list,
 * places them on three pages of up to four, and shows them with a staggered delay. SetPage puts
 * the current page's cards into the grid, moves the other rows 1500 units apart to the left or
 * right, and slides the content in with the tween. Pages change from the arrow buttons, from touch
 * swipes read in Update, and from focus moves off a page edge. ScreenDeactivation empties the
 * cards list, so every activation rebuilds its order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiScreenCharacters : UiScreen 
{
    /// <summary>
    /// SetPage shows this arrow only on pages 0 and 1.
    /// </summary>
    public GameObject arrowRight = null;
    public GameObject arrowLeft = null;
    public Sprite[] characterSprites = null;

    /// <summary>
    /// Parent of every instantiated character card and of the skin card.
    /// </summary>
    public Transform container = null;
    /// <summary>
    /// Holds the cards of the page on screen; SetPage clears and refills it each time.
    /// </summary>
    public UiPlaceholderGrid grid = null;
    public GameObject characterPrefab = null;
    public GameObject skinPrefab = null;
    /// <summary>
    /// Slides the page content in from ±1500 to 0 when the page changes.
    /// </summary>
    public TweenPosition tween = null;

    /// <summary>
    /// The ten character cards, created on the first activation and reused afterwards.
    /// </summary>
    private List<RectTransform> charactersRT = null;
    /// <summary>
    /// Display order of all cards: the ten characters with the skin card inserted among them. It is
    /// emptied on deactivation and rebuilt on activation.
    /// </summary>
    private List<RectTransform> cards = null;
    private RectTransform skinRT = null;
    /// <summary>
    /// Set true when a touch begins and false once that touch drifts more than 20 pixels sideways,
    /// so a swipe can be told apart from a tap.
    /// </summary>
    public bool isButtonInteractable { get; private set; }
    private int page;
    private int lastPage;

    /// <summary>
    /// Seconds of show delay per card index, so card 5 starts showing after 0.5 seconds.
    /// </summary>
    private const float shDelay = 0.1f;

    //swipe
    private Vector3 lastCursorPosition;
    private bool isTouchPressed;
   
    //PUBLIC
    public List<RectTransform> characterList
    {
        get { return charactersRT; }
    }
	/// <summary>
	/// Resets to page 0 here so that SetPage's slide direction and offsets start from a known
	/// lastPage.
	/// </summary>
	protected override void ScreenActivation() 
    {
        page = 0;
        lastPage = 0;
        if (charactersRT == null)
        {
            charactersRT = new List<RectTransform>();
            for (int i = 0; i < 10; i++)
            {
                GameObject character = Instantiate(characterPrefab, container);
                character.transform.localScale = Vector3.one;
                character.transform.localPosition = Vector3.one;
                charactersRT.Add(character.GetComponent<RectTransform>());
            }
        }
        if (cards == null)
        {
            cards = new List<RectTransform>();
        }
        if (skinRT == null)
        {
            GameObject skin = Instantiate(skinPrefab, container);
            skin.transform.localScale = Vector3.one;
            skin.transform.localPosition = Vector3.one;
            skinRT = skin.GetComponent<RectTransform>();
            // The skin card shares the focus-move handler, so moving focus off it can also turn
            // the page.
            skinRT.transform.FindChild("Button").GetComponent<UiMoveHandler>().onMoveGameObjectEvent = OnMoveFocusHandler;
            skinRT.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() =>
            {
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Skins, 0.3f);
                Singleton<AudioManager>.Instance.PlayUiClick();
            });
        }

        // The first loop puts the equipped skin's render into Card1. The second loop fills the
        // next slots, up to Card3, with bought skins that are not equipped. If no skin is
        // equipped, bought skins start at Card1.
        skinRT.GetComponent<UiCard>().BaseInit();
        int iCounter = 1;
        for(int i = 0; i< Singleton<GameSettings>.Instance.data.skins.Count; i++)
        {
            if(Singleton<GameSettings>.Instance.data.skins[i].isEquipped == GameSettings.SkinStatus.Equipped)
            {
                skinRT.transform.FindChild("Button/Card" + iCounter + "/Render").GetComponent<Image>().sprite = Singleton<SkinPreferences>.Instance.GetSettings(Singleton<GameSettings>.Instance.data.skins[i].type).render;
                iCounter++;
                break;
            }
        }
        for(int i = 0; i< Singleton<GameSettings>.Instance.data.skins.Count; i++)
        {
            if(Singleton<GameSettings>.Instance.data.skins[i].isBought == GameSettings.SkinStatus.Bought && Singleton<GameSettings>.Instance.data.skins[i].isEquipped != GameSettings.SkinStatus.Equipped)
            {
                if(iCounter <= 3)
                {
                    skinRT.transform.FindChild("Button/Card" + iCounter + "/Render").GetComponent<Image>().sprite = Singleton<SkinPreferences>.Instance.GetSettings(Singleton<GameSettings>.Instance.data.skins[i].type).render;
                    iCounter++;
                }                
            }
        }

        // True when the previous character is bought. The skin card goes right after the first
        // unbought character that follows a bought one. For states Bought, Bought, not bought, the
        // order is c0, c1, c2, skin, c3 and so on.
        bool overNextCard = false;
        for (int i = 0; i < charactersRT.Count; i++ )
        {
            charactersRT[i].GetComponent<UiCharacterItem>().Activate(i);
            cards.Add(charactersRT[i]);

            if(charactersRT[i].GetComponent<UiCharacterItem>().State != CharacterPreferences.StateType.Bought && overNextCard && !cards.Contains(skinRT))
            {
                cards.Add(skinRT);
            }
            if(charactersRT[i].GetComponent<UiCharacterItem>().State == CharacterPreferences.StateType.Bought)
            {
                overNextCard = true;
            }
            else
            {
                overNextCard = false;
            }

            charactersRT[i].GetComponent<UiCharacterItem>().onMoveFocusEvent = OnMoveFocusHandler;
        }
        // If no character matched that pattern, the skin card goes last, so cards always holds
        // eleven entries.
        if (!cards.Contains(skinRT))
        {
            cards.Add(skinRT);
        }

        // Picks the page from the equipped character's number: 0 to 3 gives page 0, 4 to 7 gives
        // page 1, and anything higher gives page 2.
        if (Singleton<GameSettings>.Instance.data.characterEquipped <= 3)
        {
            SetPage(0, true);
        }
        else if (Singleton<GameSettings>.Instance.data.characterEquipped >= 4 && Singleton<GameSettings>.Instance.data.characterEquipped <= 7)
        {
            SetPage(1, true);
        }
        else
        {
            SetPage(2, true);
        }

        // Each card starts showing i × 0.1 seconds after activation, giving a left-to-right
        // cascade across all pages.
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i].GetComponent<UiCard>() != null)
            {
                cards[i].gameObject.SetActive(true);
                cards[i].GetComponent<UiCard>().Show(i * shDelay, true);
            }
        }

        isTouchPressed = false;
        // Entering the screen during either of these tutorial steps moves the tutorial to the buy
        // step.
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.SwitchToCharacters || Singleton<TutorialManager>.Instance.state == TutorialManager.State.BuyCharacter)
        {
            Singleton<TutorialManager>.Instance.Activate(TutorialManager.State.BuyCharacter);
        }
        isButtonInteractable = true;
    }

    protected override void ScreenDeactivation() 
    {
        cards.Clear();
    }

    // Update is called once per frame
    void Update() 
    {
        // Swipes are ignored during the buy tutorial step and while the Controller is enabled.
        // Only the first touch is read.
        if (Singleton<TutorialManager>.Instance.state != TutorialManager.State.BuyCharacter && !Singleton<Controller>.Instance.IsEnabled)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouchPressed = true;
                    lastCursorPosition = Input.GetTouch(0).position;
                    isButtonInteractable = true;
                }
            }

            if (Input.touchCount > 0 && isTouchPressed)
            {
                if ((lastCursorPosition.x - Input.GetTouch(0).position.x) < -20 || (lastCursorPosition.x - Input.GetTouch(0).position.x) > 20)
                {
                    isButtonInteractable = false;
                }
            }

            if (Input.touchCount > 0 && isTouchPressed)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isTouchPressed = false;
                    // The delta is start minus end, so a finger moving right by more than 100
                    // pixels goes to the previous page. For example, a swipe from x 500 to x 650
                    // gives -150, which calls the left arrow.
                    if ((lastCursorPosition.x - Input.GetTouch(0).position.x) < -100)
                    {
                        ExecuteButtonArrowLeft();
                    }
                    else if ((lastCursorPosition.x - Input.GetTouch(0).position.x) > 100)
                    {
                        ExecuteButtonArrowRight();
                    }
                }
            }
        }
    }
    public override void SelectFocusOnScreen()
    {
        // During the buy tutorial, focus is forced onto the second character's main button with
        // its navigation switched off.
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.BuyCharacter)
        {           
            Controller.ChangeNavigationMode(charactersRT[1].GetComponent<UiCharacterItem>().mainButton, Navigation.Mode.None);
            Controller.SelectedGameObject = charactersRT[1].GetComponent<UiCharacterItem>().mainButton.gameObject;
            Controller.ReSelectGameObject(1f);
        }
        else
        {
            base.SelectFocusOnScreen();
        }
    }
    protected override void InternetConnectionChanged() 
    {
        Debug.Log("InternetConnectionChanged:"+isInternet);
    }

    /// <summary>
    /// Cards with index from 4·page to 4·page+3 go into the grid. The rest are grouped into rows of
    /// four, or fewer at the end of the list, and moved to x = ±1500 per page of distance. Rows
    /// before the current page go left and rows after it go right.
    /// </summary>
    private void SetPage(int page, bool instant)
    {
        this.page = page;
        grid.Clear(false);
        List<RectTransform> row = new List<RectTransform>();

        int pageCount = 0;
        int offset = 0;
        int currentPage = 0;
        // Starts at 3 when page 2 is involved and counts down, so earlier rows land further left.
        // For page 2, cards 0–3 go to -3000 and cards 4–7 to -1500. For page 1 from page 0, offset
        // counts up and cards 0–3 go to -1500.
        if (lastPage == 2 || page == 2)
        {
            offset = 3;
        }
        for (int i = 0; i < cards.Count; i++)
        {
            if (i < 4 * (page + 1) && i >= 4 * page)
            {
                grid.Add(cards[i]);
                if (grid.GetRTItems().Count == 4 || cards.Count - 1 == i)
                {
                    grid.RepositionAll();
                    pageCount++;
                }
            }
            else
            {
                row.Add(cards[i]);
                if (row.Count == 4 || cards.Count - 1 == i)
                {
                    if (pageCount < page)
                    {
                        if (lastPage == 2 || page == 2)
                        {
                            offset--;
                        }
                        else
                        {
                            offset++;
                        }
                        grid.Reposition(row, new Vector2(-1500 * offset, 0));
                    }
                    else
                    {
                        // Rows after the current page are numbered from 1. On page 0, cards 4–7 go
                        // to 1500 and cards 8–10 to 3000.
                        currentPage++;
                        grid.Reposition(row, new Vector2(1500 * currentPage, 0));
                    }
                    row.Clear();
                    pageCount++;
                }
            }
        }

        // lastPage still holds the previous page here, so going back makes the content enter from
        // the left and going forward from the right.
        if (lastPage > page)
        {
            tween.from = new Vector3(-1500, 0, 0);
        }
        else
        {
            tween.from = new Vector3(1500, 0, 0);
        }
        tween.to = new Vector3(0, 0, 0);

        if (page == 0)
        {
            arrowRight.SetActive(true);
            arrowLeft.SetActive(false);
        }
        else if (page == 1)
        {
            arrowRight.SetActive(true);
            arrowLeft.SetActive(true);
        }
        else
        {
            arrowRight.SetActive(false);
            arrowLeft.SetActive(true);
        }

        // Instant placement jumps the tween to its end with no slide sound. This is used on
        // activation.
        if (instant)
        {
            tween.ResetToEnd();
        }
        else
        {
            tween.ResetToStart();
            tween.PlayForward();
            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);
        }

        // Recorded last so the next call can compare old and new pages.
        lastPage = page;
    }
   
    public void SetVisualAll()
    {
        for (int i = 0; i < charactersRT.Count; i++)
        {
            charactersRT[i].GetComponent<UiCharacterItem>().SetVisual();
        }
    }

    //BUTTONS
    public void ExecuteButtonHome()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// The page limit of 3 matches eleven cards at four per page. The click sound plays even when
    /// no page change happens.
    /// </summary>
    public void ExecuteButtonArrowRight()
    {
        if (page + 1 < 3)
        {
            page++;
            SetPage(page, false);
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public void ExecuteButtonArrowLeft()
    {
        if (page - 1 >= 0)
        {
            page--;
            SetPage(page, false);
        }
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }
    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonHome();
    }
    /// <summary>
    /// Going back is blocked until the tutorial is done.
    /// </summary>
    public override void GoBack()
    {
        if (Singleton<TutorialManager>.Instance.state == TutorialManager.State.Done)
        {
            ExecuteButtonHome();
        }
    }
    /// <summary>
    /// Finds the index of the card that had focus; if none matches, the index stays 0.
    /// </summary>
    void OnMoveFocusHandler(AxisEventData data, GameObject go)
    {
        int i = 0;
        for (int j = 0; j < cards.Count; j++)
        {
            if (cards[j].gameObject == go)
            {
                i = j;
            }
        }

        switch (Functions.GetScreenOrientation())
        {
            case Functions.ScreenOrientationType.Landscape:
                // In landscape, four cards sit in a row. Moving right from the last slot of page 0
                // or 1 (index 3 or 7) turns forward, and moving left from the first slot of page 1
                // or 2 (index 4 or 8) turns back.
                if (data.moveDir == MoveDirection.Right)
                {
                    if (i == 3 || i == 7)
                    {
                        ExecuteButtonArrowRight();
                    }
                }
                else if (data.moveDir == MoveDirection.Left)
                {
                    if (i == 4 || i == 8)
                    {
                        ExecuteButtonArrowLeft();
                    }
                }
                break;
            case Functions.ScreenOrientationType.Portrait:
                if (data.moveDir == MoveDirection.Right)
                {
                    // In C#, (0 - 1) % 2 is -1, so right moves turn the page from odd indexes
                    // only. Left moves turn it from even indexes, and at page 0 that only plays
                    // the click.
                    if ((i - 1)  % 2 == 0)
                    {
                        ExecuteButtonArrowRight();
                    }
                }
                else if (data.moveDir == MoveDirection.Left)
                {
                    if (i % 2 == 0)
                    {
                        ExecuteButtonArrowLeft();
                    }
                }
                break;
        }
    }
}

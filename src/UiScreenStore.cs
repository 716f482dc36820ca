/*
 * Runs a store screen whose cards are split into four tabs (coins, money, gear, skin) arranged as
 * a looping carousel. Activation starts IE_InitStore, which instantiates one card per matching
 * Purchaser entry into per-tab lists, lays out the opening tab with StartReposition, then polls
 * until Purchaser is initialized and fills in prices through LoadInAppSettings. Arrow buttons,
 * swipes, tab toggles and controller moves off an edge card all end in ExecuteButtonRight,
 * ExecuteButtonLeft or SwitchScreen, which load the target tab into the grid, park the other tabs
 * at fixed x offsets, play the slide tween and refocus a card. Every write to currentScreen also
 * updates the move disablers, and skin changes reported by Purchaser re-initialize or remove
 * skin-tab cards. Deactivation destroys all cards, drops event subscriptions and stops both
 * coroutines by name.
 */
using System.Collections;
using System.Collections.Generic;
using CompleteProject;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Gets its activation, deactivation, connection-change and back handling from UiScreen; the
/// overrides below are the entry points that base class calls.
/// </summary>
public class UiScreenStore : UiScreen
{
    /// <summary>
    /// Tabs in the order a right step visits them: coins, money, gear, skin, then back to coins.
    /// The skin tab is the one driven by toggleSpecial.
    /// </summary>
    public enum ScreenType
    {
        coins,
        money,
        gear,
        skin,
    }

    /// <summary>
    /// Holds only the cards of the tab being laid out; each transition clears it and adds the
    /// target tab's cards, while the other tabs are moved with Reposition without being added.
    /// </summary>
    public UiPlaceholderGrid grid;
    /// <summary>
    /// Instantiated as a Restore card on the skin tab, and only for iOS and tvOS builds.
    /// </summary>
    public GameObject restorePrefab;

    /// <summary>
    /// Parent of every instantiated card; the cards of all four tabs sit under it at the same time,
    /// separated only by their x offsets.
    /// </summary>
    public Transform cardContainer;
    /// <summary>
    /// Slide played on each tab change: right steps and SwitchScreen reset it to start and play
    /// forward, left steps reset it to end and play in reverse.
    /// </summary>
    public TweenPosition tween;

    public GameObject arrowRight;
    public GameObject arrowLeft;
    /// <summary>
    /// Only one of buttonHome and buttonBack is active, chosen in ScreenActivation from the screen
    /// shown before the store.
    /// </summary>
    public GameObject buttonHome;
    public GameObject buttonBack;

    /// <summary>
    /// Set on every tab change so the toggles match the shown tab; toggleSpecial stands for the
    /// skin tab.
    /// </summary>
    public Toggle toggleCoins;
    public Toggle toggleMoney;
    public Toggle toggleGear;
    public Toggle toggleSpecial;

    /// <summary>
    /// Cards of each tab in creation order; recreated on every activation and destroyed on
    /// deactivation. skinRT holds up to three cards: Skin, SkinFull and, on iOS or tvOS, Restore.
    /// </summary>
    List<RectTransform> coinsRT;
    List<RectTransform> moneyRT;
    List<RectTransform> gearRT;
    List<RectTransform> skinRT;

    /// <summary>
    /// Tab the store opens on; read while the cards are built, to decide which tab's cards play
    /// their show animation, and by StartReposition for the first layout.
    /// </summary>
    public ScreenType shouldSwitchToScreen { get; set; }
    ScreenType mCurrentScreen;
    /// <summary>
    /// Every transition assigns through this property, which also runs OnSwitchScreen so the move
    /// disablers follow the shown tab; writing mCurrentScreen directly would skip that step.
    /// </summary>
    ScreenType currentScreen
    {
        get { return mCurrentScreen; }
        set
        {
            mCurrentScreen = value;
            OnSwitchScreen(value);
        }
    }
    /// <summary>
    /// Touch position stored at TouchPhase.Began; later positions of the same touch are compared
    /// with its x to detect drags and swipes.
    /// </summary>
    Vector3 lastCursorPosition;
    bool isTouchPressed;

    /// <summary>
    /// Set once prices have been loaded after Purchaser reports it is initialized.
    /// </summary>
    public bool isLoaded { get; private set; }
    /// <summary>
    /// Cleared while a touch drifts more than 20 pixels sideways and set again on the next touch or
    /// activation; exposed for other code to read.
    /// </summary>
    public bool isButtonInteractable { get; private set; }
    /// <summary>
    /// Guards Refresh so prices are never written before the card lists are filled.
    /// </summary>
    bool isCardsInstantiated;

    /// <summary>
    /// Clears state left by an earlier visit, then starts the build. Unity runs a coroutine up to
    /// its first yield inside StartCoroutine, so when the lines after it run the cards already
    /// exist, the opening tab is laid out and currentScreen is set.
    /// </summary>
    protected override void ScreenActivation()
    {
        // Stays false until IE_InitStore has built every card, so a connection change during the
        // build does not reach the price code.
        isCardsInstantiated = false;
        coinsRT = new List<RectTransform>();
        moneyRT = new List<RectTransform>();
        gearRT = new List<RectTransform>();
        skinRT = new List<RectTransform>();

        grid.Clear(false);

        arrowLeft.SetActive(true);
        arrowRight.SetActive(true);

        isLoaded = false;
        // Started by name so ScreenDeactivation can stop it with StopCoroutine(string), which only
        // stops coroutines started through the string overload.
        StartCoroutine("IE_InitStore");

        // Coming from the main menu shows the home button; from any other screen the back button
        // is shown, which returns to that screen.
        if (UiManager.Instance.previousScreen == UiManager.Screens.MainMenu)
        {
            buttonHome.SetActive(true);
            buttonBack.SetActive(false);
        }
        else
        {
            buttonHome.SetActive(false);
            buttonBack.SetActive(true);
        }

        isButtonInteractable = true;

        // Plain assignment rather than += keeps repeated activations from stacking handlers; left
        // and right moves off these buttons change tabs.
        buttonHome.GetComponent<UiMoveHandler>().onMoveEvent = OnMoveFocusEvent;
        buttonBack.GetComponent<UiMoveHandler>().onMoveEvent = OnMoveFocusEvent;
    }

    /// <summary>
    /// Undoes ScreenActivation and IE_InitStore: unsubscribes events, clears the grid and destroys
    /// every card of all four tabs. Removing a delegate that was never added has no effect, so the
    /// first line also works when deactivation comes before the build finished. The lists
    /// themselves are left as they are and replaced in the next ScreenActivation.
    /// </summary>
    protected override void ScreenDeactivation()
    {
        Purchaser.Instance.onChangeSkinsEvent -= OnChangeSkinsEvent;
        grid.Clear(false);
        for (int i = 0; i < coinsRT.Count; i++)
            Destroy(coinsRT[i].gameObject);

        for (int i = 0; i < moneyRT.Count; i++)
            Destroy(moneyRT[i].gameObject);

        for (int i = 0; i < gearRT.Count; i++)
            Destroy(gearRT[i].gameObject);

        for (int i = 0; i < skinRT.Count; i++)
        {
            // Only Skin and SkinFull cards were subscribed to onChangeCountdownEvent in
            // IE_InitStore, so only they are unsubscribed before destruction; the Restore card is
            // simply destroyed.
            if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Skin || skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull)
                Purchaser.Instance.onChangeCountdownEvent -= skinRT[i].GetComponent<UiStoreCard>().OnChangeCountdownEvent;

            Destroy(skinRT[i].gameObject);
        }

        // Stops the build and any price polling still waiting on Purchaser, so neither runs on
        // against destroyed cards.
        StopCoroutine("IE_InitStore");
        StopCoroutine("IE_RefreshInAppPrice");
    }

    /// <summary>
    /// Swipe handling, active only while Controller.Instance.IsEnabled is false. Only the first
    /// touch is read, and only its horizontal movement counts.
    /// </summary>
    void Update()
    {
        if (!Controller.Instance.IsEnabled)
        {
            if (Input.touchCount > 0)
            {
                // A new touch stores its start position and re-enables buttons for this gesture.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    isTouchPressed = true;

                    lastCursorPosition = Input.GetTouch(0).position;
                    isButtonInteractable = true;
                }
            }

            if (Input.touchCount > 0 && isTouchPressed)
            {
                // Sideways drift beyond 20 pixels marks the gesture as a drag; for example start x
                // 300 and current x 325 give -25, which sets isButtonInteractable to false.
                if (lastCursorPosition.x - Input.GetTouch(0).position.x < -20 ||
                    lastCursorPosition.x - Input.GetTouch(0).position.x > 20)
                    isButtonInteractable = false;
            }

            if (Input.touchCount > 0 && isTouchPressed)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    isTouchPressed = false;

                    // Release decides the swipe with a 100 pixel threshold on start minus end:
                    // start 400, end 550 gives -150, a finger moving right, which steps left;
                    // start 400, end 250 gives 150, which steps right. Movement within 100 pixels
                    // changes no tab.
                    if (lastCursorPosition.x - Input.GetTouch(0).position.x < -100)
                        ExecuteButtonLeft();
                    else if(lastCursorPosition.x - Input.GetTouch(0).position.x > 100)
                        ExecuteButtonRight();
                }
            }
        }
    }

    /// <summary>
    /// Re-reads prices when connectivity changes, through the guard in Refresh.
    /// </summary>
    protected override void InternetConnectionChanged()
    {
        Refresh();
    }

    /// <summary>
    /// Lays out the opening tab without animation: the tween is reset to start, the chosen tab's
    /// cards are added to the grid at offset zero, and the other three lists are parked at x 1500,
    /// 3000 and 4500. For gear that gives gear at 0, skin at 1500, coins at 3000 and money at 4500.
    /// The grid is expected to be empty already, as ScreenActivation leaves it.
    /// </summary>
    void StartReposition()
    {
        switch (shouldSwitchToScreen)
        {
            case ScreenType.coins:
                tween.ResetToStart();

                for (int i = 0; i < coinsRT.Count; i++)
                {
                    grid.Add(coinsRT[i]);
                }
                grid.RepositionAll();

                grid.Reposition(moneyRT, new Vector2(1500, 0));
                grid.Reposition(gearRT, new Vector2(3000, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                // Syncs the tab toggle with the opening tab.
                toggleCoins.isOn = true;
                break;
            case ScreenType.money:
                tween.ResetToStart();

                for (int i = 0; i < moneyRT.Count; i++)
                {
                    grid.Add(moneyRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(coinsRT, new Vector2(1500, 0));
                grid.Reposition(gearRT, new Vector2(3000, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                toggleMoney.isOn = true;
                break;
            case ScreenType.gear:
                tween.ResetToStart();

                for (int i = 0; i < gearRT.Count; i++)
                {
                    grid.Add(gearRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(skinRT, new Vector2(1500, 0));
                grid.Reposition(coinsRT, new Vector2(3000, 0));
                grid.Reposition(moneyRT, new Vector2(4500, 0));

                toggleGear.isOn = true;
                break;
            case ScreenType.skin:
                tween.ResetToStart();

                for (int i = 0; i < skinRT.Count; i++)
                {
                    grid.Add(skinRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(coinsRT, new Vector2(1500, 0));
                grid.Reposition(moneyRT, new Vector2(3000, 0));
                grid.Reposition(gearRT, new Vector2(4500, 0));

                toggleSpecial.isOn = true;
                break;
        }

        // Goes through the setter even when the value is unchanged, so the move disablers are
        // applied for the opening tab on every activation.
        currentScreen = shouldSwitchToScreen;
    }

    /// <summary>
    /// Also reachable from the component's context menu in the editor. Prices are only rewritten
    /// once IE_InitStore has built the cards, because LoadInAppSettings indexes straight into the
    /// card lists.
    /// </summary>
    [ContextMenu("Refresh")]
    public void Refresh()
    {
        if(isCardsInstantiated)
            LoadInAppSettings();
    }

    public override void DebugOnInputKeySpace()
    {
    }

    /// <summary>
    /// Fallback focus target: the back button when it is shown, otherwise home; used whenever no
    /// card can take focus.
    /// </summary>
    public override void SelectFocusOnScreen()
    {
        if (buttonBack.activeSelf)
        {
            Controller.SelectedGameObject = buttonBack.gameObject;
        }
        else if (buttonHome.activeSelf)
        {
            Controller.SelectedGameObject = buttonHome.gameObject;
        }
    }

    /// <summary>
    /// Focuses the first or last card of a tab: rightCard true picks the rightmost card, false
    /// picks index 0. ExecuteButtonLeft passes true, the other callers pass false.
    /// </summary>
    public void SelectFocusOnScreen(ScreenType screen, bool rightCard)
    {
        List<RectTransform> cards = null;

        switch (screen)
        {
            case ScreenType.coins:
                cards = coinsRT;
                break;
            case ScreenType.money:
                cards = moneyRT;
                break;
            case ScreenType.gear:
                cards = gearRT;
                break;
            case ScreenType.skin:
                cards = skinRT;
                break;
        }

        // The skin tab holds between zero and three cards, so its last index comes from the count:
        // three cards give index 2, two give index 1, one gives index 0 either way, and an empty
        // tab falls back to the home or back button.
        if (screen == ScreenType.skin)
        {
            if (cards.Count == 3)
            {
                if (rightCard)
                {
                    Controller.SelectedGameObject = cards[2].GetComponent<UiStoreCard>().button.gameObject;
                }
                else
                {
                    Controller.SelectedGameObject = cards[0].GetComponent<UiStoreCard>().button.gameObject;
                }
            }
            else if (cards.Count == 2)
            {
                if (rightCard)
                {
                    Controller.SelectedGameObject = cards[1].GetComponent<UiStoreCard>().button.gameObject;
                }
                else
                {
                    Controller.SelectedGameObject = cards[0].GetComponent<UiStoreCard>().button.gameObject;
                }
            }
            else if (cards.Count > 0)
            {
                Controller.SelectedGameObject = cards[0].GetComponent<UiStoreCard>().button.gameObject;
            }
            else if (cards.Count == 0)
            {
                SelectFocusOnScreen();
            }
        }
        else
        {
            // Other tabs are treated as four cards wide, taking index 3 as the rightmost card;
            // this needs at least four cards in the list.
            if (rightCard)
            {
                Controller.SelectedGameObject = cards[3].GetComponent<UiStoreCard>().button.gameObject;
            }
            else
            {
                Controller.SelectedGameObject = cards[0].GetComponent<UiStoreCard>().button.gameObject;
            }
        }

        // If Controller.IsSelectable rejects the chosen button, focus moves to the back or home
        // button instead.
        if (!Controller.IsSelectable(Controller.SelectedGameObject.GetComponent<Selectable>()))
            SelectFocusOnScreen();
    }

    /// <summary>
    /// Jumps straight to the tab opposite the current one (coins and gear, money and skin), two
    /// steps away in the carousel. The target is laid out at x 1500, the current tab stays at 0 and
    /// the other two are parked at 3000 and 4500, then the tween plays forward as in a right step.
    /// Returns false for every other pair so the toggle handlers can fall back to a single step;
    /// the grid clear at the top runs in every case.
    /// </summary>
    public bool SwitchScreen(ScreenType toScreen)
    {
        grid.Clear(false);

        bool isSwitched = false;

        switch (currentScreen)
        {
            case ScreenType.coins:
                switch (toScreen)
                {
                    case ScreenType.gear:
                        for (int i = 0; i < gearRT.Count; i++)
                        {
                            grid.Add(gearRT[i]);
                        }
                        grid.RepositionAll(new Vector2(1500, 0));

                        grid.Reposition(coinsRT, new Vector2(0, 0));
                        grid.Reposition(moneyRT, new Vector2(3000, 0));
                        grid.Reposition(skinRT, new Vector2(4500, 0));

                        tween.ResetToStart();
                        tween.PlayForward();

                        currentScreen = ScreenType.gear;

                        toggleGear.isOn = true;

                        isSwitched = true;
                        break;
                }
                break;
            case ScreenType.money:
                switch (toScreen)
                {
                    case ScreenType.skin:
                        for (int i = 0; i < skinRT.Count; i++)
                        {
                            grid.Add(skinRT[i]);
                        }
                        grid.RepositionAll(new Vector2(1500, 0));

                        grid.Reposition(moneyRT, new Vector2(0, 0));
                        grid.Reposition(coinsRT, new Vector2(3000, 0));
                        grid.Reposition(gearRT, new Vector2(4500, 0));

                        tween.ResetToStart();
                        tween.PlayForward();

                        currentScreen = ScreenType.skin;

                        toggleSpecial.isOn = true;

                        isSwitched = true;
                        break;
                }
                break;
            case ScreenType.gear:
                switch (toScreen)
                {
                    case ScreenType.coins:
                        for (int i = 0; i < coinsRT.Count; i++)
                        {
                            grid.Add(coinsRT[i]);
                        }
                        grid.RepositionAll(new Vector2(1500, 0));

                        grid.Reposition(gearRT, new Vector2(0, 0));
                        grid.Reposition(moneyRT, new Vector2(3000, 0));
                        grid.Reposition(skinRT, new Vector2(4500, 0));

                        tween.ResetToStart();
                        tween.PlayForward();

                        currentScreen = ScreenType.coins;

                        toggleCoins.isOn = true;

                        isSwitched = true;
                        break;
                }
                break;
            case ScreenType.skin:
                switch (toScreen)
                {
                    case ScreenType.money:
                        for (int i = 0; i < moneyRT.Count; i++)
                        {
                            grid.Add(moneyRT[i]);
                        }
                        grid.RepositionAll(new Vector2(1500, 0));

                        grid.Reposition(skinRT, new Vector2(0, 0));
                        grid.Reposition(coinsRT, new Vector2(3000, 0));
                        grid.Reposition(gearRT, new Vector2(4500, 0));

                        tween.ResetToStart();
                        tween.PlayForward();

                        currentScreen = ScreenType.money;

                        toggleMoney.isOn = true;

                        isSwitched = true;
                        break;
                }
                break;
        }

        // Sound and focus follow only a real transition; focus lands on the first card of the new
        // tab.
        if (isSwitched)
        {
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);
            SelectFocusOnScreen(currentScreen, false);
        }

        return isSwitched;
    }

    /// <summary>
    /// Steps one tab right in the order coins, money, gear, skin, coins. In each case the target is
    /// added to the grid and laid out at x 1500, the tab being left is placed at 0 and the other
    /// two at 3000 and 4500, then the tween is reset to its start and played forward.
    /// </summary>
    public void ExecuteButtonRight()
    {
        switch (currentScreen)
        {
            // Example from coins: money goes to 1500, coins stay at 0, gear moves to 3000 and skin
            // to 4500, and focus moves to the first money card.
            case ScreenType.coins:
                grid.Clear(false);
                for (int i = 0; i < moneyRT.Count; i++)
                {
                    grid.Add(moneyRT[i]);
                }
                grid.RepositionAll(new Vector2(1500, 0));

                grid.Reposition(coinsRT, new Vector2(0, 0));
                grid.Reposition(gearRT, new Vector2(3000, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                tween.ResetToStart();
                tween.PlayForward();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                // Set after the layout and before the focus call, so SelectFocusOnScreen and the
                // move disablers see the new tab.
                currentScreen = ScreenType.money;

                toggleMoney.isOn = true;

                SelectFocusOnScreen(currentScreen, false);
                break;
            case ScreenType.money:
                grid.Clear(false);
                for (int i = 0; i < gearRT.Count; i++)
                {
                    grid.Add(gearRT[i]);
                }
                grid.RepositionAll(new Vector2(1500, 0));

                grid.Reposition(moneyRT, new Vector2(0, 0));
                grid.Reposition(coinsRT, new Vector2(3000, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                tween.ResetToStart();
                tween.PlayForward();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.gear;

                toggleGear.isOn = true;

                SelectFocusOnScreen(currentScreen, false);
                break;
            case ScreenType.gear:
                grid.Clear(false);
                for (int i = 0; i < skinRT.Count; i++)
                {
                    grid.Add(skinRT[i]);
                }
                grid.RepositionAll(new Vector2(1500, 0));

                grid.Reposition(gearRT, new Vector2(0, 0));
                grid.Reposition(moneyRT, new Vector2(3000, 0));
                grid.Reposition(coinsRT, new Vector2(4500, 0));

                tween.ResetToStart();
                tween.PlayForward();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.skin;

                toggleSpecial.isOn = true;

                SelectFocusOnScreen(currentScreen, false);
                break;
            case ScreenType.skin:
                grid.Clear(false);
                for (int i = 0; i < coinsRT.Count; i++)
                {
                    grid.Add(coinsRT[i]);
                }
                grid.RepositionAll(new Vector2(1500, 0));

                grid.Reposition(skinRT, new Vector2(0, 0));
                grid.Reposition(moneyRT, new Vector2(3000, 0));
                grid.Reposition(gearRT, new Vector2(4500, 0));

                tween.ResetToStart();
                tween.PlayForward();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.coins;

                toggleCoins.isOn = true;

                SelectFocusOnScreen(currentScreen, false);
                break;
        }

        print("Right");
    }

    /// <summary>
    /// Steps one tab left in the order coins, skin, gear, money, coins, mirroring
    /// ExecuteButtonRight: the target is laid out at 0, the tab being left at 1500 and the others
    /// at 3000 and 4500, and the tween starts at its end and plays in reverse. Focus goes to the
    /// rightmost card of the new tab.
    /// </summary>
    public void ExecuteButtonLeft()
    {
        switch (currentScreen)
        {
            // Example from gear: money at 0, gear at 1500, coins at 3000 and skin at 4500.
            case ScreenType.gear:
                grid.Clear(false);
                for (int i = 0; i < moneyRT.Count; i++)
                {
                    grid.Add(moneyRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(coinsRT, new Vector2(3000, 0));
                grid.Reposition(gearRT, new Vector2(1500, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                tween.ResetToEnd();
                tween.PlayReverse();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.money;

                toggleMoney.isOn = true;

                SelectFocusOnScreen(currentScreen, true);
                break;
            case ScreenType.coins:
                grid.Clear(false);
                for (int i = 0; i < skinRT.Count; i++)
                {
                    grid.Add(skinRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(moneyRT, new Vector2(3000, 0));
                grid.Reposition(coinsRT, new Vector2(1500, 0));
                grid.Reposition(gearRT, new Vector2(4500, 0));

                tween.ResetToEnd();
                tween.PlayReverse();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.skin;

                toggleSpecial.isOn = true;

                SelectFocusOnScreen(currentScreen, true);
                break;
            case ScreenType.money:
                grid.Clear(false);
                for (int i = 0; i < coinsRT.Count; i++)
                {
                    grid.Add(coinsRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(gearRT, new Vector2(3000, 0));
                grid.Reposition(moneyRT, new Vector2(1500, 0));
                grid.Reposition(skinRT, new Vector2(4500, 0));

                tween.ResetToEnd();
                tween.PlayReverse();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.coins;

                toggleCoins.isOn = true;

                SelectFocusOnScreen(currentScreen, true);
                break;
            case ScreenType.skin:
                grid.Clear(false);
                for (int i = 0; i < gearRT.Count; i++)
                {
                    grid.Add(gearRT[i]);
                }
                grid.RepositionAll(new Vector2(0, 0));

                grid.Reposition(moneyRT, new Vector2(3000, 0));
                grid.Reposition(skinRT, new Vector2(1500, 0));
                grid.Reposition(coinsRT, new Vector2(4500, 0));

                tween.ResetToEnd();
                tween.PlayReverse();

                AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Slide);

                currentScreen = ScreenType.gear;

                toggleGear.isOn = true;

                SelectFocusOnScreen(currentScreen, true);
                break;
        }

        print("Left");
    }

    /// <summary>
    /// Toggle handlers first try SwitchScreen, which only covers the opposite tab; when it
    /// declines, the target is next to the current tab or is the current tab, and a single step is
    /// taken. For coins, from money one step left, from skin one step right, and from gear
    /// SwitchScreen handles it.
    /// </summary>
    public void ExecuteToggleCoins()
    {
        if (!SwitchScreen(ScreenType.coins))
        {
            switch (currentScreen)
            {
                case ScreenType.gear:
                    ExecuteButtonRight();
                    break;
                case ScreenType.money:
                    ExecuteButtonLeft();
                    break;
                case ScreenType.skin:
                    ExecuteButtonRight();
                    break;
            }
        }
    }

    /// <summary>
    /// Same scheme for money: from gear one step left, from coins one step right, and from skin
    /// SwitchScreen handles it directly.
    /// </summary>
    public void ExecuteToggleMoney()
    {
        if (!SwitchScreen(ScreenType.money))
        {
            switch (currentScreen)
            {
                case ScreenType.gear:
                    ExecuteButtonLeft();
                    break;
                case ScreenType.coins:
                    ExecuteButtonRight();
                    break;
                case ScreenType.skin:
                    ExecuteButtonRight();
                    break;
            }
        }
    }

    /// <summary>
    /// Same scheme for gear: from money one step right, from skin one step left, and from coins
    /// SwitchScreen handles it directly.
    /// </summary>
    public void ExecuteToggleGear()
    {
        if (!SwitchScreen(ScreenType.gear))
        {
            switch (currentScreen)
            {
                case ScreenType.money:
                    ExecuteButtonRight();
                    break;
                case ScreenType.coins:
                    ExecuteButtonLeft();
                    break;
                case ScreenType.skin:
                    ExecuteButtonLeft();
                    break;
            }
        }
    }

    /// <summary>
    /// Same scheme for the skin tab: from gear one step right, from coins one step left, and from
    /// money SwitchScreen handles it directly.
    /// </summary>
    public void ExecuteToggleSpecial()
    {
        if (!SwitchScreen(ScreenType.skin))
        {
            switch (currentScreen)
            {
                case ScreenType.money:
                    ExecuteButtonRight();
                    break;
                case ScreenType.coins:
                    ExecuteButtonLeft();
                    break;
                case ScreenType.gear:
                    ExecuteButtonRight();
                    break;
            }
        }
    }

    /// <summary>
    /// Returns to the main menu with a click sound; this button is shown only when the store was
    /// opened from there.
    /// </summary>
    public void ExecuteButtonHome()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Screens.MainMenu);
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Returns to whichever screen UiManager recorded before the store; GoBack routes here as well.
    /// </summary>
    public void ExecuteButtonBack()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Instance.previousScreen);
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Builds every card from Purchaser's lists, lays out the opening tab, then polls every 0.2
    /// seconds until Purchaser is initialized and loads prices. Everything before the first yield
    /// runs inside the StartCoroutine call itself.
    /// </summary>
    IEnumerator IE_InitStore()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);

        var purchaser = Purchaser.Instance;

        // Coins cards are created in cardNumber order 0 to 3, with one pass over iapList per
        // number. The lookup coinsRT[i] takes the i-th added card as the one for cardNumber i,
        // which holds when every number below i matched exactly once.
        for (int i = 0; i < 4; i++)
        {
            for (var j = 0; j < purchaser.iapList.Count; j++)
            {
                if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.Coins && purchaser.iapList[j].visualSettings.cardNumber == i)
                {
                    // Each card is parented to cardContainer and reset to unit scale and the local
                    // origin; its final position comes later from the grid.
                    var card = Instantiate(purchaser.iapList[j].visualSettings.uiPrefab, cardContainer);
                    card.transform.localScale = Vector3.one;
                    card.transform.localPosition = Vector3.zero;
                    coinsRT.Add(card.GetComponent<RectTransform>());

                    coinsRT[i].GetComponent<UiStoreCard>().Init();
                    coinsRT[i].GetComponent<UiStoreCard>().InitCoins(purchaser.iapList[j].key, purchaser.iapList[j].visualSettings, purchaser.iapList[j].rewardCoins);
                    // Only the opening tab's cards run BaseInit and Show now, staggered by 0.1
                    // seconds per card number, so card 3 shows after 0.3 seconds.
                    if (shouldSwitchToScreen == ScreenType.coins)
                    {
                        coinsRT[i].GetComponent<UiStoreCard>().BaseInit();
                        coinsRT[i].GetComponent<UiStoreCard>().Show(i * 0.1f);
                    }
                    // Card-level moves go to the two-argument OnMoveFocusEvent, which changes tab
                    // only at the edge of the row.
                    coinsRT[i].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
                }
            }
        }

        // Money cards follow the same scheme and the same index rule as coins.
        for (int i = 0; i < 4; i++)
        {
            for (var j = 0; j < purchaser.iapList.Count; j++)
            {
                if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.Money && purchaser.iapList[j].visualSettings.cardNumber == i)
                {
                    var card = Instantiate(purchaser.iapList[j].visualSettings.uiPrefab, cardContainer);
                    card.transform.localScale = Vector3.one;
                    card.transform.localPosition = Vector3.zero;
                    moneyRT.Add(card.GetComponent<RectTransform>());

                    moneyRT[i].GetComponent<UiStoreCard>().Init();
                    moneyRT[i].GetComponent<UiStoreCard>().InitMoney(purchaser.iapList[j].key, purchaser.iapList[j].visualSettings, purchaser.iapList[j].rewardMoney);
                    if (shouldSwitchToScreen == ScreenType.money)
                    {
                        moneyRT[i].GetComponent<UiStoreCard>().BaseInit();
                        moneyRT[i].GetComponent<UiStoreCard>().Show(i * 0.1f);
                    }
                    moneyRT[i].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
                }
            }
        }

        // The gear tab combines two sources: ConvertGear consumables for card numbers 0 and 1
        // first, then InAppGear purchases for 0 and 1, so gearRT ends in that order. Here each new
        // card is read from the end of the list, so gaps in card numbers do not shift indices.
        for (int i = 0; i < 2; i++)
        {
            for (var j = 0; j < purchaser.consumablesList.Count; j++)
            {
                if (purchaser.consumablesList[j].visualSettings.type == Purchaser.Type.ConvertGear && purchaser.consumablesList[j].visualSettings.cardNumber == i)
                {
                    var card = Instantiate(purchaser.consumablesList[j].visualSettings.uiPrefab, cardContainer);
                    card.transform.localScale = Vector3.one;
                    card.transform.localPosition = Vector3.zero;
                    gearRT.Add(card.GetComponent<RectTransform>());

                    var instIndex = gearRT.Count - 1;
                    var uiStoreCard = gearRT[instIndex].GetComponent<UiStoreCard>();
                    uiStoreCard.Init();
                    // Convert cards get their money price from the consumable entry now;
                    // LoadInAppSettings later prices only the InAppGear cards.
                    uiStoreCard.InitConvertGear(purchaser.consumablesList[j].key, purchaser.consumablesList[j].visualSettings, purchaser.consumablesList[j].priceMoney, purchaser.consumablesList[j].flash, purchaser.consumablesList[j].emp);
                    if (shouldSwitchToScreen == ScreenType.gear)
                    {
                        gearRT[instIndex].GetComponent<UiStoreCard>().BaseInit();
                        gearRT[instIndex].GetComponent<UiStoreCard>().Show(i * 0.1f);
                    }
                    uiStoreCard.onMoveFocusEvent = OnMoveFocusEvent;
                }
            }
        }

        for (int i = 0; i < 2; i++)
        {
            for (var j = 0; j < purchaser.iapList.Count; j++)
            {
                if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.InAppGear && purchaser.iapList[j].visualSettings.cardNumber == i)
                {
                    var card = Instantiate(purchaser.iapList[j].visualSettings.uiPrefab, cardContainer);
                    card.transform.localScale = Vector3.one;
                    card.transform.localPosition = Vector3.zero;
                    gearRT.Add(card.GetComponent<RectTransform>());

                    var instIndex = gearRT.Count - 1;
                    gearRT[instIndex].GetComponent<UiStoreCard>().Init();
                    gearRT[instIndex].GetComponent<UiStoreCard>().InitInAppGear(purchaser.iapList[j].key, purchaser.iapList[j].visualSettings, purchaser.iapList[j].rewardFlash, purchaser.iapList[j].rewardEMP);
                    // The delay restarts at 0 for the in-app pair, so card 0 of each source shows
                    // at the same moment.
                    if (shouldSwitchToScreen == ScreenType.gear)
                    {
                        gearRT[instIndex].GetComponent<UiStoreCard>().BaseInit();
                        gearRT[instIndex].GetComponent<UiStoreCard>().Show(i * 0.1f);
                    }
                    gearRT[instIndex].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
                }
            }
        }

        // The Skin card exists only for the entry whose key equals GetSkinKey and is read as
        // skinRT[0], the first card of the skin tab. It subscribes to countdown changes, which is
        // undone on deactivation or when the skin is removed.
        for (int i = 0; i < purchaser.iapList.Count; i++)
        {
            if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinKey())
            {
                var card = Instantiate(purchaser.iapList[i].visualSettings.uiPrefab, cardContainer);
                card.transform.localScale = Vector3.one;
                card.transform.localPosition = Vector3.zero;
                skinRT.Add(card.GetComponent<RectTransform>());

                skinRT[0].GetComponent<UiStoreCard>().Init();
                skinRT[0].GetComponent<UiStoreCard>().InitSkin(purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].skinType);
                if (shouldSwitchToScreen == ScreenType.skin)
                {
                    skinRT[0].GetComponent<UiStoreCard>().BaseInit();
                    // Shown without delay as the first skin card; the SkinFull card follows at 0.1
                    // seconds.
                    skinRT[0].GetComponent<UiStoreCard>().Show(0);
                }
                skinRT[0].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
                purchaser.onChangeCountdownEvent += skinRT[0].GetComponent<UiStoreCard>().OnChangeCountdownEvent;
            }
        }

        // The SkinFull card is matched by GetSkinFullKey and read from the end of the list, so its
        // index is right whether or not a Skin card came first.
        for (int i = 0; i < purchaser.iapList.Count; i++)
        {
            if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinFullKey())
            {
                var card = Instantiate(purchaser.iapList[i].visualSettings.uiPrefab, cardContainer);
                card.transform.localScale = Vector3.one;
                card.transform.localPosition = Vector3.zero;
                skinRT.Add(card.GetComponent<RectTransform>());
                var instIndex = skinRT.Count - 1;

                skinRT[instIndex].GetComponent<UiStoreCard>().Init();
                skinRT[instIndex].GetComponent<UiStoreCard>().InitSkinFull(purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].rewardFlash, purchaser.iapList[i].rewardEMP, purchaser.iapList[i].rewardCoins, purchaser.iapList[i].rewardMoney, purchaser.iapList[i].skinType);
                if (shouldSwitchToScreen == ScreenType.skin)
                {
                    skinRT[instIndex].GetComponent<UiStoreCard>().BaseInit();
                    skinRT[instIndex].GetComponent<UiStoreCard>().Show(0.1f);
                }
                skinRT[instIndex].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
                purchaser.onChangeCountdownEvent += skinRT[instIndex].GetComponent<UiStoreCard>().OnChangeCountdownEvent;
            }
        }

        // On iOS and tvOS a Restore card is appended to the skin tab. Unlike the others it always
        // runs BaseInit and Show, delayed by its index times 0.1: after Skin and SkinFull it is
        // index 2, so 0.2 seconds.
        if (BuildPreferences.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.IOS ||
            BuildPreferences.Instance.platformSettingsType == BuildPreferences.PlatformSettingsType.tvOS)
        {
            var card = Instantiate(restorePrefab, cardContainer);
            card.transform.localScale = Vector3.one;
            card.transform.localPosition = Vector3.zero;
            skinRT.Add(card.GetComponent<RectTransform>());

            skinRT[skinRT.Count - 1].GetComponent<UiStoreCard>().Init();
            skinRT[skinRT.Count - 1].GetComponent<UiStoreCard>().InitRestorePurchases();
            skinRT[skinRT.Count - 1].GetComponent<UiStoreCard>().BaseInit();
            skinRT[skinRT.Count - 1].GetComponent<UiStoreCard>().Show((skinRT.Count - 1) * 0.1f);
            skinRT[skinRT.Count - 1].GetComponent<UiStoreCard>().onMoveFocusEvent = OnMoveFocusEvent;
        }

        // From here on Refresh may load prices, and skin changes from Purchaser are handled.
        isCardsInstantiated = true;

        Purchaser.Instance.onChangeSkinsEvent += OnChangeSkinsEvent;

        // Runs before any price is known, so the opening tab appears at once.
        StartReposition();

        // Checks every 0.2 seconds and writes a debug line each time; the loop ends only when
        // Purchaser is initialized or ScreenDeactivation stops the coroutine.
        while (true)
        {
            Debug.Log("purchaser.IsInitialized: " + purchaser.IsInitialized());
            if (purchaser.IsInitialized())
            {
                LoadInAppSettings();

                isLoaded = true;
                yield break;
            }

            yield return wait;
        }
    }

    /// <summary>
    /// Copies prices from Purchaser's iapList onto the cards, using the same matching rules the
    /// cards were built with, and does nothing until Purchaser is initialized. The card lists must
    /// already be filled, which Refresh checks with its flag.
    /// </summary>
    void LoadInAppSettings()
    {
        var purchaser = Purchaser.Instance;

        if (purchaser.IsInitialized())
        {
            // Coins and money prices go to the card whose list index equals the entry's
            // cardNumber, relying on the build order.
            for (int i = 0; i < 4; i++)
            {
                for (var j = 0; j < purchaser.iapList.Count; j++)
                {
                    if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.Coins && purchaser.iapList[j].visualSettings.cardNumber == i)
                    {
                        coinsRT[i].GetComponent<UiStoreCard>().SetPrice(purchaser.iapList[j].price);
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                for (var j = 0; j < purchaser.iapList.Count; j++)
                {
                    if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.Money && purchaser.iapList[j].visualSettings.cardNumber == i)
                    {
                        moneyRT[i].GetComponent<UiStoreCard>().SetPrice(purchaser.iapList[j].price);
                    }
                }
            }

            // Walks the first four gear cards and prices only InAppGear ones, matching by the
            // card's own cardNumber; ConvertGear cards keep the money price set at build time.
            // Four gear cards are expected here: two convert and two in-app.
            for (int i = 0; i < 4; i++)
            {
                var uiStoreCard = gearRT[i].GetComponent<UiStoreCard>();
                for (var j = 0; j < purchaser.iapList.Count; j++)
                {
                    if (purchaser.iapList[j].visualSettings.type == Purchaser.Type.InAppGear && uiStoreCard.type == Purchaser.Type.InAppGear)
                    {
                        if (purchaser.iapList[j].visualSettings.cardNumber == uiStoreCard.cardNumber)
                        {
                            uiStoreCard.SetPrice(purchaser.iapList[j].price);
                        }
                    }
                }
            }

            // The Skin price goes to skinRT[0], as in the build; SkinFull is looked up by type
            // with Find, so its position does not matter.
            for (int i = 0; i < purchaser.iapList.Count; i++)
            {
                if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinKey())
                {
                    skinRT[0].GetComponent<UiStoreCard>().SetPrice(purchaser.iapList[i].price);
                }
            }

            for (int i = 0; i < purchaser.iapList.Count; i++)
            {
                if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinFullKey())
                {
                    skinRT.Find(rt => rt.GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull).GetComponent<UiStoreCard>().SetPrice(purchaser.iapList[i].price);
                }
            }
        }
    }

    /// <summary>
    /// Same polling as the end of IE_InitStore, started after skin cards change so re-initialized
    /// cards get their prices again; it is started and stopped by name.
    /// </summary>
    public IEnumerator IE_RefreshInAppPrice()
    {
        WaitForSeconds wait = new WaitForSeconds(0.2f);

        while (true)
        {
            if (Purchaser.Instance.IsInitialized())
            {
                LoadInAppSettings();

                isLoaded = true;
                yield break;
            }

            yield return wait;
        }
    }

    /// <summary>
    /// Back navigation from the base screen behaves like the back button.
    /// </summary>
    public override void GoBack()
    {
        ExecuteButtonBack();
    }

    /// <summary>
    /// Handler for the home and back buttons: a left or right move off them steps the carousel,
    /// while up and down do nothing here.
    /// </summary>
    void OnMoveFocusEvent(AxisEventData data)
    {
        if (data.moveDir == MoveDirection.Right)
        {
            ExecuteButtonRight();
        }
        else if (data.moveDir == MoveDirection.Left)
        {
            ExecuteButtonLeft();
        }
    }

    /// <summary>
    /// Handler for store cards. A null card behaves like the buttons. Otherwise the card's list is
    /// found from its type and the card's index within it, and a horizontal move changes tab only
    /// from certain indices, which depend on screen orientation and card count.
    /// </summary>
    void OnMoveFocusEvent(AxisEventData data, UiStoreCard card)
    {
        if (card == null)
        {
            if (data.moveDir == MoveDirection.Right)
            {
                ExecuteButtonRight();
            }
            else if (data.moveDir == MoveDirection.Left)
            {
                ExecuteButtonLeft();
            }
        }
        else
        {
            List<RectTransform> cards = null;

            // The gear tab holds both gear types and the skin tab holds Skin, SkinFull and
            // Restore, so every type maps to one list; a type not listed leaves cards null and the
            // move is ignored.
            switch (card.type)
            {
                case Purchaser.Type.Coins:
                    cards = coinsRT;
                    break;
                case Purchaser.Type.Money:
                    cards = moneyRT;
                    break;
                case Purchaser.Type.ConvertGear:
                case Purchaser.Type.InAppGear:
                    cards = gearRT;
                    break;
                case Purchaser.Type.SkinFull:
                case Purchaser.Type.Skin:
                case Purchaser.Type.Restore:
                    cards = skinRT;
                    break;
            }

            if (cards != null)
            {
                // Stays 0 when the card is not found in the list, so it then counts as the
                // leftmost card.
                int num = 0;
                for (int i = 0; i < cards.Count; i++)
                {
                    if (cards[i].GetComponent<UiCard>() == card)
                    {
                        num = i;

                        break;
                    }
                }

                switch (Functions.GetScreenOrientation())
                {
                    // Landscape: right changes tab only from the last card (index 2 of 3, 1 of 2,
                    // 0 of 1, or 3 for any other count), and left only from index 0.
                    case Functions.ScreenOrientationType.Landscape:
                        if (data.moveDir == MoveDirection.Right)
                        {
                            if (cards.Count == 3)
                            {
                                if (num == 2)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                            else if (cards.Count == 2)
                            {
                                if (num == 1)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                            else if (cards.Count == 1)
                            {
                                if (num == 0)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                            else
                            {
                                if (num == 3)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                        }
                        else if (data.moveDir == MoveDirection.Left)
                        {
                            if (cards.Count == 1)
                            {
                                if (num == 0)
                                {
                                    ExecuteButtonLeft();
                                }
                            }
                            else
                            {
                                if (num == 0)
                                {
                                    ExecuteButtonLeft();
                                }
                            }
                        }
                        break;
                    // Portrait: right changes tab from index 1 or 3 (1 or 2 with three cards, 0
                    // with one), and left from index 0 or 2. With four coins cards, moving right
                    // from card 1 steps to money, while moving right from card 0 does not change
                    // tab.
                    case Functions.ScreenOrientationType.Portrait:
                        if (data.moveDir == MoveDirection.Right)
                        {
                            if (cards.Count == 3)
                            {
                                if (num == 1 || num == 2)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                            else if (cards.Count == 1)
                            {
                                if (num == 0)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                            else
                            {
                                if (num == 1 || num == 3)
                                {
                                    ExecuteButtonRight();
                                }
                            }
                        }
                        else if (data.moveDir == MoveDirection.Left)
                        {
                            if (num == 0 || num == 2)
                            {
                                ExecuteButtonLeft();
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reacts to Purchaser's skin change event, subscribed once the cards exist. For Skin and then
    /// SkinFull, an empty key removes that card, dropping its countdown subscription and taking it
    /// out of the grid when the skin tab is shown; otherwise the existing card of that type is
    /// re-initialized from the matching entry. No card is created here, so a card removed earlier
    /// stays gone. Afterwards move disablers, focus and prices are brought up to date.
    /// </summary>
    public void OnChangeSkinsEvent()
    {
        Purchaser purchaser = Purchaser.Instance;

        // Removes only the first Skin card found; the break right after RemoveAt ends the loop so
        // it does not go on over the shifted indices.
        if (purchaser.GetSkinKey() == string.Empty)
        {
            for (int i = 0; i < skinRT.Count; i++)
            {
                if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Skin)
                {
                    Purchaser.Instance.onChangeCountdownEvent -= skinRT[i].GetComponent<UiStoreCard>().OnChangeCountdownEvent;

                    if (currentScreen == ScreenType.skin)
                    {
                        grid.Remove(skinRT[i]);
                        grid.RepositionAll();
                    }

                    Destroy(skinRT[i].gameObject);
                    skinRT.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < purchaser.iapList.Count; i++)
            {
                if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinKey())
                {
                    for (int j = 0; j < skinRT.Count; j++)
                    {
                        if (skinRT[j].GetComponent<UiStoreCard>().type == Purchaser.Type.Skin)
                        {
                            skinRT[j].GetComponent<UiStoreCard>().Init();
                            skinRT[j].GetComponent<UiStoreCard>().InitSkin(purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].skinType);
                            // Show runs only while the skin tab is visible, delayed by the card's
                            // index times 0.1.
                            if (currentScreen == ScreenType.skin)
                            {
                                skinRT[j].GetComponent<UiStoreCard>().BaseInit();
                                skinRT[j].GetComponent<UiStoreCard>().Show(j * 0.1f);
                            }
                        }
                    }
                }
            }
        }

        if (purchaser.GetSkinFullKey() == string.Empty)
        {
            for (int i = 0; i < skinRT.Count; i++)
            {
                if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull)
                {
                    Purchaser.Instance.onChangeCountdownEvent -= skinRT[i].GetComponent<UiStoreCard>().OnChangeCountdownEvent;


                    if (currentScreen == ScreenType.skin)
                    {
                        grid.Remove(skinRT[i]);
                        grid.RepositionAll();
                    }

                    Destroy(skinRT[i].gameObject);
                    skinRT.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < purchaser.iapList.Count; i++)
            {
                if (purchaser.iapList[i].rewardSkin && purchaser.iapList[i].key == purchaser.GetSkinFullKey())
                {
                    for (int j = 0; j < skinRT.Count; j++)
                    {
                        if (skinRT[j].GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull)
                        {
                            skinRT[j].GetComponent<UiStoreCard>().Init();
                            skinRT[j].GetComponent<UiStoreCard>().InitSkinFull(purchaser.iapList[i].key, purchaser.iapList[i].visualSettings, purchaser.iapList[i].rewardFlash, purchaser.iapList[i].rewardEMP, purchaser.iapList[i].rewardCoins, purchaser.iapList[i].rewardMoney, purchaser.iapList[i].skinType);
                            if (currentScreen == ScreenType.skin)
                            {
                                skinRT[j].GetComponent<UiStoreCard>().BaseInit();
                                skinRT[j].GetComponent<UiStoreCard>().Show(j * 0.1f);
                            }
                        }
                    }
                }
            }
        }

        // The skin tab's card count may have changed, and that count decides which move disablers
        // apply.
        SetNavigationMoveDisablers(currentScreen);

        // Focus returns to the first card of the current tab, or to home or back if the skin tab
        // is now empty.
        SelectFocusOnScreen(currentScreen, false);

        // Fetches prices again for the re-initialized cards, waiting for Purchaser if needed.
        StartCoroutine("IE_RefreshInAppPrice");
    }

    /// <summary>
    /// Runs from the currentScreen setter on every assignment.
    /// </summary>
    void OnSwitchScreen(ScreenType type)
    {
        SetNavigationMoveDisablers(type);
    }

    /// <summary>
    /// Sets which UiMoveDisabler components are enabled for the shown tab. Off the skin tab, those
    /// on home and back are disabled, and so are those on skin-tab cards when the tab holds only
    /// the Restore card or two cards (on their Skin or SkinFull buttons). On the skin tab the same
    /// components are enabled: home and back when the tab is empty, the Restore button when it is
    /// the only card, the Skin and SkinFull buttons when there are two. With three skin cards none
    /// of the card disablers changes.
    /// </summary>
    void SetNavigationMoveDisablers(ScreenType type)
    {
        switch (type)
        {
            case ScreenType.coins:
            case ScreenType.money:
            case ScreenType.gear:
                buttonBack.GetComponent<UiMoveDisabler>().enabled = false;
                buttonHome.GetComponent<UiMoveDisabler>().enabled = false;
                if (skinRT.Count == 1)
                {
                    for (int i = 0; i < skinRT.Count; i++)
                    {
                        if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Restore)
                        {
                            skinRT[i].GetComponent<UiStoreCard>().button.GetComponent<UiMoveDisabler>().enabled = false;
                            break;
                        }
                    }
                }
                if (skinRT.Count == 2)
                {
                    for (int i = 0; i < skinRT.Count; i++)
                    {
                        if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Skin || skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull)
                        {
                            skinRT[i].GetComponent<UiStoreCard>().button.GetComponent<UiMoveDisabler>().enabled = false;
                        }
                    }
                }
                break;
            case ScreenType.skin:
                if (skinRT.Count == 0)
                {
                    buttonBack.GetComponent<UiMoveDisabler>().enabled = true;
                    buttonHome.GetComponent<UiMoveDisabler>().enabled = true;
                }
                if (skinRT.Count == 1)
                {
                    for (int i = 0; i < skinRT.Count; i++)
                    {
                        if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Restore)
                        {
                            skinRT[i].GetComponent<UiStoreCard>().button.GetComponent<UiMoveDisabler>().enabled = true;
                            break;
                        }
                    }
                }
                if (skinRT.Count == 2)
                {
                    for (int i = 0; i < skinRT.Count; i++)
                    {
                        if (skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.Skin || skinRT[i].GetComponent<UiStoreCard>().type == Purchaser.Type.SkinFull)
                        {
                            skinRT[i].GetComponent<UiStoreCard>().button.GetComponent<UiMoveDisabler>().enabled = true;
                        }
                    }
                }
                break;
            default:
                // Any value outside the four tabs throws.
                throw new System.ArgumentOutOfRangeException();
        }
    }
}

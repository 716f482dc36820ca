/*
 * Shows the quest flow: the active quest on a pair of quest cards, a countdown target when the
 * next quest is still locked, or only the progress card when no quest is left. A stack of
 * decorative cards shows how many of five quests are unlocked. ScreenActivation builds this state,
 * and NextCard claims or skips the active quest, animates the cards and loads the next quest.
 * Update watches waitingForQuest and reloads the screen once its unlock time passes. cardCount,
 * the number of hidden decorative cards, is set on activation and raised by IE_SkipCard after each
 * card animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class UiScreenQuests : UiScreen
{
    public Text questCountText;
    public UiPlaceholderGrid grid;

    public UiQuestCard[] questCards;
    public Transform[] cards;
    private float[] cardAngles;
    private Color[] cardColors;

    public UiCard uiProgressCard;
    public UiCard uiQuestCards;
    public UiQuestRewardCard uiQuestRewardCard;

    #region PROPERTIES

    /// <summary>
    /// Number of decorative cards hidden from the front of cards; each card with an index below it
    /// is inactive.
    /// </summary>
    int cardCount;
    /// <summary>
    /// Locked quest whose unlock time Update polls; null when no countdown is running.
    /// </summary>
    Quest waitingForQuest;

    #endregion

    /// <summary>
    /// rotation.z is the z component of the rotation quaternion, not an angle in degrees.
    /// </summary>
    void Awake()
    {
        cardAngles = new float[cards.Length];
        cardColors = new Color[cards.Length];
        for (int i = 0; i < cards.Length; i++)
        {
            cardAngles[i] = cards[i].rotation.z;
            cardColors[i] = cards[i].GetComponent<Image>().color;
        }

        cardCount = 0;
    }

    #region METHODS

    protected override void ScreenActivation()
    {
        questCards[0].gameObject.SetActive(true);
        questCards[1].gameObject.SetActive(true);
        questCards[0].EnableButton();

        uiProgressCard.BaseInit();
        uiQuestCards.BaseInit();
        uiProgressCard.Show(0.1f, true);
        uiQuestCards.Show(0.0f, true);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<TweenPlayer>().ResetToStart();
        }

        questCards[0].GetComponent<TweenPlayer>().ResetToStart();
        questCards[1].GetComponent<TweenPlayer>().ResetToStart();

        List<Quest> quests = QuestManager.Instance.GetAllQuests();
        // Unlocked quest count, clamped to 0..5 to match the five-slot title and the switch below.
        int groupCount = Mathf.Clamp(QuestManager.Instance.GetCountUnlockedQuest(), 0, 5);

        bool isSetQuestId0 = true;
        waitingForQuest = null;
        // The first active quest fills the reward card and questCards[1], and the button of
        // questCards[0] is disabled.
        for (int i = 0; i < quests.Count; ++i)
        {
            if (quests[i].IsActive == true)
            {
                Quest quest = quests[i];
                uiQuestRewardCard.Init(quest);
                questCards[1].Init(quest);

                if (quest.IsCompleted == false)
                    questCards[1].EnableButton();

                questCards[0].DisableButton();

                isSetQuestId0 = false;
                break;
            }
        }

        // No active quest: the first quest not yet unlocked becomes waitingForQuest for Update to
        // watch.
        if(isSetQuestId0 == true)
        {
            for(int i = 0; i < quests.Count; ++i)
            {
                if (quests[i].IsUnlocked == false)
                {
                    Quest quest = quests[i];
                    uiQuestRewardCard.Init(quest);
                    questCards[1].Init(quest);
                    
                    if (quest.IsCompleted == false)
                        questCards[1].EnableButton();

                    questCards[0].DisableButton();

                    waitingForQuest = quest;
                    break;
                }
            }

            // No quest left at all: only the progress card remains, tweened from its current spot
            // to the single-item placeholder, and the reward card is cleared.
            if(waitingForQuest == null)
            {
                grid.Clear(false);
                grid.Add(uiProgressCard.GetComponent<RectTransform>());
                TweenPosition position = uiProgressCard.GetComponent<TweenPosition>();
                position.from = uiProgressCard.transform.localPosition;
                position.to = grid.placeholdersInHeight1p[0].anchoredPosition;
                position.PlayForward();

                cardCount = 3;

                uiQuestRewardCard.Init(null);
            }
            else
            {
                grid.Clear(true);
                grid.Add(uiProgressCard.GetComponent<RectTransform>());
                grid.RepositionAll();
            }
        }
        else
        {
            grid.Clear(true);
            grid.Add(uiQuestCards.GetComponent<RectTransform>());
            grid.Add(uiProgressCard.GetComponent<RectTransform>());
            grid.RepositionAll();
        }
       
        // cardCount = 5 - groupCount; e.g. 3 unlocked quests hide 2 decorative cards. With 1, the
        // top quest card is also hidden, and with 0 both are. Because groupCount is clamped to
        // 0..5, this always replaces the value set above.
        switch (groupCount)
        {
            case 5:
                cardCount = 0;
                break;

            case 4:
                cardCount = 1;
                break;

            case 3:
                cardCount = 2;
                break;

            case 2:
                cardCount = 3;
                break;

            case 1:
                cardCount = 4;
                questCards[0].gameObject.SetActive(false);
                break;

            case 0:
                questCards[0].gameObject.SetActive(false);
                questCards[1].gameObject.SetActive(false);
                cardCount = 5;
                break;
        }

        // Cards with an index below cardCount are hidden and the rest shown; cardCount 0 shows
        // them all. E.g. cardCount 2 hides cards[0] and cards[1].
        for (int i = 0; i < cards.Length; i++)
        {
            if (cardCount - 1 < 0)
                cards[i].gameObject.SetActive(true);
            else if (cardCount - 1 >= i)
                cards[i].gameObject.SetActive(false);
            else
                cards[i].gameObject.SetActive(true);
        }

        // The title shows the unlocked quests out of a fixed 5, formatted from a localized string.
        questCountText.text = string.Format(I2.Loc.ScriptLocalization.Get("SCREEN_TIT_QUESTS_VAR"), groupCount, 5);
    }

    protected override void ScreenDeactivation()
    {
        grid.Clear(false);
    }

    void Update()
    {
        if(waitingForQuest != null)
        {
            // Unlock time is a Unix timestamp. Once it is past, the field is cleared before
            // switching, so the switch is requested only once, and the Quests screen is entered
            // again to rebuild itself.
            if((Functions.FromUnixTime(waitingForQuest.unlockTime) - DateTime.UtcNow).TotalSeconds < 0.0)
            {
                waitingForQuest = null;
                UiManager.Instance.SwitchToScreen(UiManager.Screens.Quests, 0.3f);
            }
        }
    }

    protected override void InternetConnectionChanged()
    {
        Debug.Log("InternetConnectionChanged:" + isInternet);
    }

    public override void DebugOnInputKeySpace()
    {
    }

    /// <summary>
    /// Executed when click button continue.
    /// </summary>
    public void ExecuteButtonContinue()
    {
        UiManager.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    /// <summary>
    /// Plays the card tweens one second after NextCard, then raises cardCount so the next call
    /// hides one more decorative card.
    /// </summary>
    IEnumerator IE_SkipCard()
    {
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<TweenPlayer>().Play();
        }

        questCards[0].GetComponent<TweenPlayer>().Play();

        cardCount++;
    }

    /// <summary>
    /// questCards[1] takes the active quest before Claim or SkipQuest runs, so it shows the quest
    /// being resolved while its tween plays. questCards[0] is then loaded with the next active
    /// quest.
    /// </summary>
    public void NextCard(bool skip)
    {
        int groupCount = Mathf.Clamp(QuestManager.Instance.GetCountUnlockedQuest(), 0, 5);

        questCards[0].GetComponent<TweenPlayer>().ResetToStart();
        questCards[1].gameObject.SetActive(true);

        // Hides the first cardCount decorative cards and stops at once when cardCount is 0.
        for (int i = 0; i < cards.Length; i++)
        {
            if (cardCount - 1 < 0)
                break;
            else if (cardCount - 1 >= i)
                cards[i].gameObject.SetActive(false);
        }

        questCards[1].DisableButton();
        questCards[1].GetComponent<TweenPlayer>().Play();

        for (int i = 0; i < cards.Length; i++)
        {
            cards[i].GetComponent<TweenPlayer>().ResetToStart();
        }

        List<Quest> quests = QuestManager.Instance.GetAllQuests();
        for (int i = 0; i < quests.Count; ++i)
        {
            if(quests[i].IsActive == true)
            {
                Quest quest = quests[i];
                uiQuestRewardCard.Init(quest);
                questCards[1].Init(quest);
                break;
            }
        }

        if(skip)
        {
            QuestManager.Instance.SkipQuest();
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
        }
        else
        { 
            QuestManager.Instance.Claim();
            AudioManager.Instance.PlayOneShotSound(AudioManager.SoundType.Claim);
            UiManager.Instance.menuBar.UpdateCoins(true, true);
            UiManager.Instance.menuBar.UpdateMoney(true, true);
            UiManager.Instance.menuBar.UpdateRank();
    }

        // Recounted after the claim or skip, since these calls go through QuestManager, which
        // supplies this count.
        groupCount = Mathf.Clamp(QuestManager.Instance.GetCountUnlockedQuest(), 0, 5);

        if (groupCount == 0)
        {
            questCards[0].gameObject.SetActive(false);
        }

        quests = QuestManager.Instance.GetAllQuests();

        bool isSetQuestId0 = true;
        for (int i = 0; i < quests.Count; ++i)
        {
            if (quests[i].IsActive == true)
            {
                Quest quest = quests[i];
                uiQuestRewardCard.Init(quest);
                questCards[0].Init(quest);
                questCards[0].EnableButton();
                isSetQuestId0 = false;
                break;
            }
        }

        // No active quest left: the first locked quest is awaited, or, if none exists, the
        // progress card moves to the single placeholder and the first three decorative cards are
        // hidden.
        if(isSetQuestId0 == true)
        {
            for (int i = 0; i < quests.Count; ++i)
            {
                if (quests[i].IsUnlocked == false)
                {
                    Quest quest = quests[i];
                    uiQuestRewardCard.Init(quest);
                    waitingForQuest = quest;
                    break;
                }
            }

            if(waitingForQuest == null)
            {
                grid.Clear(false);
                grid.Add(uiProgressCard.GetComponent<RectTransform>());
                TweenPosition position = uiProgressCard.GetComponent<TweenPosition>();
                position.from = uiProgressCard.transform.localPosition;
                position.to = grid.placeholdersInHeight1p[0].anchoredPosition;
                position.PlayForward();
                cards[0].gameObject.SetActive(false);
                cards[1].gameObject.SetActive(false);
                cards[2].gameObject.SetActive(false);

                uiQuestRewardCard.Init(null);
            }
            else
            {
                grid.Clear(false);
                grid.Add(uiProgressCard.GetComponent<RectTransform>());
                TweenPosition position = uiProgressCard.GetComponent<TweenPosition>();
                position.from = uiProgressCard.transform.localPosition;
                position.to = grid.placeholdersInHeight1p[0].anchoredPosition;
                position.PlayForward();
            }
        }

        questCountText.text = string.Format(I2.Loc.ScriptLocalization.Get("SCREEN_TIT_QUESTS_VAR"), groupCount, 5);

        StartCoroutine(IE_SkipCard());
    }

    /// <summary>
    /// Back behaves like continue and returns to the main menu.
    /// </summary>
    public override void GoBack()
    {
        ExecuteButtonContinue();
    }
    #endregion
}

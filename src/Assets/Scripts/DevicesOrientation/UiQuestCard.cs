/*
 * Shows one quest with a button to skip it for a price, building on UiSub. Init fills the texts
 * and skip cost, then hides the skip controls for completed or final quests. OnBuyButtonExecution
 * reacts to the purchase result: on success it moves to the next card and refocuses, and on
 * failure it plays an error sound and points the store at a tab.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiQuestCard : UiSub
{
    public Text    questName;
    public Text    description;
    public Text    skipQuest;
    public GameObject btnBackground;

    public void Init(Quest quest, bool lastQuest = false)
    {
        this.questName.text = quest.QuestAttributes.titleLocalized;
        this.description.text = quest.QuestAttributes.descriptionLocalized;

        // Inherited fields set from the quest's skip cost. OnBuyButtonExecution reads currency to
        // choose the sound, the store tab and whether the store opens.
        this.currency = quest.QuestAttributes.skipCurrency;
        this.price = quest.QuestAttributes.skipPrice;

        Activate(0f, false);

        DisableButton();

        // The last quest gets no skip button even when it is still open.
        if(quest.IsCompleted || lastQuest)
        {
            HideAllButtons();
            this.skipQuest.enabled = false;
            btnBackground.SetActive(false);
        }
        else
        {
            this.skipQuest.enabled = true;
            btnBackground.SetActive(true);
        }

        Controller.UpdateSelectionState(this.button);
    }

    protected override void OnBuyButtonExecution(bool bought)
    {
        if(bought == true)
        {
            Analytics.Instance.logQuestEvent("SKIP_" + this.questName.text, currency, price);
            Singleton<UiManager>.Instance.screenQuests.NextCard(true);
            if (currency != Currency.video) 
            {
                Singleton<AudioManager>.Instance.PlayOneShotSound (AudioManager.SoundType.Buy, 0f, 0f);
            }
            UpdateCurrency();
            Singleton<UiManager>.Instance.screenQuests.SelectFocusOnScreen();
            Controller.UpdateSelectionState(this.button);
        }
        else
        {
            // Failed purchase: the store tab follows the currency, coins for coins and money for
            // anything else, but the store screen opens only when the currency isn't video.
            Singleton<AudioManager>.Instance.PlayOneShotSound (AudioManager.SoundType.Wrong, 0f, 0f);
            if(currency == Currency.coins)
            {
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            }
            else
            {
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;
            }
            if (currency != Currency.video) 
            {
                Singleton<UiManager>.Instance.SwitchToScreen (UiManager.Screens.Store, 0.3f);
            }
        }
    }
}

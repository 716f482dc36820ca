/*
 * Shows the quest reward card in one of three states: no quest, a running quest with its progress,
 * or a quest waiting to unlock with a countdown. Init picks the state and fills in the reward
 * values, and Update refreshes the countdown each frame for an inactive quest. ExecuteButtonClaim
 * moves the quest screen to the next card. It opens the promotion screen when RankPreferences
 * reports a higher currentRank after Check, and refocuses the quest screen otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class UiQuestRewardCard : MonoBehaviour
{
    public GameObject   contentProgress;
    public GameObject   contentNewQuestTime;
    public GameObject   contentNoQuests;

    public Text         progressText;

    public GameObject   rewardBomb;
    public GameObject   rewardCoins;
    public GameObject   rewardMoney;

    public GameObject   claimObject;
    public Button       button;
    public Text         time;

    /// <summary>
    /// The quest last passed to Init; Update reads it, and null means there is nothing to count
    /// down.
    /// </summary>
    private Quest       quest;

    public void Init(Quest quest)
    {
        this.quest = quest;

        // Exactly one of the three content panels stays active: the no-quests panel for null,
        // progress for an active quest, and the countdown for an inactive one.
        if(quest == null)
        {
            contentNoQuests.SetActive(true);
            contentProgress.SetActive(false);
            contentNewQuestTime.SetActive(false);
        }
        else
        {
            if(quest.IsActive)
            {
                contentProgress.SetActive(true);
                contentNewQuestTime.SetActive(false);
                contentNoQuests.SetActive(false);
            }
            else
            {
                contentProgress.SetActive(false);
                contentNewQuestTime.SetActive(true);
                contentNoQuests.SetActive(false);
            }
        }

        if(quest != null)
        {
            // The claim button is interactable only for a quest that is both active and completed.
            if(quest.IsActive && quest.IsCompleted)
            {
                this.button.interactable = true;
                claimObject.SetActive(true);
            }
            else
            {
                this.button.interactable = false;
                claimObject.SetActive(false);
            }

            // Each reward block shows only for a positive amount, and its value goes to a Text on
            // a child named Value, which must exist under the block.
            if(quest.QuestAttributes.rewardBombs > 0)
            {
                rewardBomb.SetActive(true);
                rewardBomb.transform.FindChild("Value").GetComponent<Text>().text = quest.QuestAttributes.rewardBombs.ToString();
            }
            else
            {
                rewardBomb.SetActive(false);
            }

            if(quest.QuestAttributes.rewardCoins > 0)
            {
                rewardCoins.SetActive(true);
                rewardCoins.transform.FindChild("Value").GetComponent<Text>().text = "+" + Functions.GetCurrencyFormat(quest.QuestAttributes.rewardCoins);
            }
            else
            {
                rewardCoins.SetActive(false);
            }

            if(quest.QuestAttributes.rewardMoney > 0)
            {
                rewardMoney.SetActive(true);
                rewardMoney.transform.FindChild("Value").GetComponent<Text>().text = "+" + Functions.GetCurrencyFormat(quest.QuestAttributes.rewardMoney);
            }
            else
            {
                rewardMoney.SetActive(false);
            }

            // Progress comes from QuestManager, not from the quest passed in, and is shown with a
            // percent sign.
            progressText.text = Singleton<QuestManager>.Instance.GetCurrentProgress() + "%";
        }
    }

    void Update()
    {
        if(this.quest != null)
        {
            if(this.quest.IsActive == false)
            {
                // unlockTime is converted with Functions.FromUnixTime and compared with the
                // current UTC time. For example, an unlock 90 seconds ahead gives a span of 1 min
                // 30 s. Once the span reaches zero the text stops updating and keeps its last
                // value.
                TimeSpan ts = Functions.FromUnixTime(this.quest.unlockTime) - DateTime.UtcNow;
                if(ts.TotalSeconds > 0.0f)
                {
                    time.text = Functions.GetTimeFormat(ts);
                }
            }
        }
    }

    public void ExecuteButtonClaim()
    {
        Singleton<UiManager>.Instance.screenQuests.NextCard(false);
        List<Quest> quests = Singleton<QuestManager>.Instance.GetAllQuests();
        // The rank is read before RankPreferences.Check runs, so comparing the two values detects
        // a rise during this claim.
        int oldRank = Singleton<RankPreferences>.Instance.currentRank;
        Singleton<RankPreferences>.Instance.Check(false);
        if(oldRank < Singleton<RankPreferences>.Instance.currentRank) 
        {
            // questScreen is set on the promotion screen before switching to it.
            Singleton<UiManager>.Instance.screenPromotion.questScreen = true;
            Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Promotion, 0.3f);
        } 
        else 
        {
            Singleton<UiManager>.Instance.screenQuests.SelectFocusOnScreen();
        }
    }
}

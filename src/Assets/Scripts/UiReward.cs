/*
 * Shows one reward entry. Init picks the icon for the reward type and writes the value, prefixed
 * with a plus sign, through Functions.GetCurrencyFormat. Time rewards get ".0" appended.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiReward : MonoBehaviour
{
    public enum RewardType { Coins, Money, Time }


    public Sprite spriteMoney;
    public Sprite spriteCoins;
    public Sprite spriteTime;

    public Image icon;
    public Text valueText;


    public void Init(RewardType type, int value)
    {
        switch (type)
        {
            case RewardType.Coins:
                icon.sprite = spriteCoins;
                break;
            case RewardType.Money:
                icon.sprite = spriteMoney;
                break;
            case RewardType.Time:
                icon.sprite = spriteTime;
                break;
        }
        if (type == RewardType.Time)
        {
            valueText.text = "+" + Functions.GetCurrencyFormat(value) + ".0";
        }
        else
        {
            valueText.text = "+" + Functions.GetCurrencyFormat(value);
        }
    }
}

/*
 * An HQ card that sells a fixed money amount for the price held in the HQPreferences
 * freeMoneySettings entry at freeMoneyIndex. Activate copies that entry's currency and price
 * before the base class builds the buy button, then shows the amount as "+N". A successful buy
 * adds the amount to saved money, feeds the SaveOrBuyMoney quest, refreshes the menu bar and moves
 * to the next entry. A failed buy points the store at the coins or money tab.
 */
using UnityEngine.UI;

public class UiFreeMoney : UiSub {

    public Text text;

    private HQPreferences hqPreferences;

    public override void Activate(float enableButtonForTime = 0, bool hide = true) {
        // Cached here and used again in OnBuyButtonExecution, so Activate has to run before a
        // purchase finishes.
        hqPreferences = Singleton<HQPreferences>.Instance;

        //Get Price
        currency = hqPreferences.freeMoneySettings[hqPreferences.freeMoneyIndex].currencySettings.currency;
        // Set before base.Activate because SetOnlineBuyButton reads currency and price to pick and
        // label the button.
        price = hqPreferences.freeMoneySettings[hqPreferences.freeMoneyIndex].currencySettings.value;

        base.Activate(enableButtonForTime, hide);
        text.text = "+" + Functions.GetNumberFormat(hqPreferences.freeMoneySettings[hqPreferences.freeMoneyIndex].amount);
    }

    protected override void OnBuyButtonExecution(bool bought) {
        if (bought) {
            SaveData temp = Singleton<GameSettings>.Instance.data;
            temp.money += hqPreferences.freeMoneySettings[hqPreferences.freeMoneyIndex].amount;
            Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.SaveOrBuyMoney, hqPreferences.freeMoneySettings[hqPreferences.freeMoneyIndex].amount);
            UpdateCurrency();
            // The index stops at the last entry, so its price repeats for every later purchase.
            if (hqPreferences.freeMoneyIndex + 1 < hqPreferences.freeMoneySettings.Count)
                hqPreferences.freeMoneyIndex++;
            screenHQ.previousUsedFreeMoney = true;

            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

            //Send Analytics
            if (!isOfflineCurrency)
                Analytics.Instance.logPurchaseEvent("hq_money", currency, price);
            else
                Analytics.Instance.logPurchaseEvent("hq_money", offlineCurrency, offlinePrice);
        }
        else {
            // Coins-priced cards open the coins tab and all other currencies the money tab, but
            // the store is only switched to when the currency is not video.
            if (currency == Currency.coins)
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            else
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

            if (currency != Currency.video)
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        }
    }
}

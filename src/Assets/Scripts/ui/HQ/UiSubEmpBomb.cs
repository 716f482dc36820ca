/*
 * An HQ card that sells one EMP for the price held in the empBombSettings entry at empIndex. A
 * successful buy adds one to the saved empCount, counts toward the BuyEMP quest and refreshes the
 * menu bar. It then moves to the next price entry, wrapping to the first after the last, and sets
 * a new random empDeathsToReset. A failed buy sends the store to the coins or money tab.
 */
using UnityEngine.UI;
using I2.Loc;

public class UiSubEmpBomb : UiSub {

    private HQPreferences hqPreferences;

    public override void Activate(float enableButtonForTime = 0, bool hide = true) {
        hqPreferences = Singleton<HQPreferences>.Instance;

        //Get Price
        currency = hqPreferences.empBombSettings[hqPreferences.empIndex].currency;
        price = hqPreferences.empBombSettings[hqPreferences.empIndex].value;

        base.Activate(enableButtonForTime, hide);
    }

    protected override void OnBuyButtonExecution(bool bought) {
        if (bought) {
            Singleton<GameSettings>.Instance.data.empCount++;
            Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.BuyEMP, 1);
            UpdateCurrency();
            // Unlike the heal, free money and double coins cards, this index wraps: with 3 entries
            // it goes 0, 1, 2, 0.
            if (hqPreferences.empIndex + 1 < hqPreferences.empBombSettings.Count)
                hqPreferences.empIndex++;
            else
                hqPreferences.empIndex = 0;

            // Integer Random.Range excludes its maximum, so the value is 3 to 7.
            Singleton<GameSettings>.Instance.data.empDeathsToReset = UnityEngine.Random.Range(3, 8);
            screenHQ.previousUsedEmpBomb = true;
            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

            //Send Analytics
            if (!isOfflineCurrency)
                Analytics.Instance.logPurchaseEvent("hq_emp", currency, price);
            else
                Analytics.Instance.logPurchaseEvent("hq_emp", offlineCurrency, offlinePrice);
        }
        else {
            // Coins-priced failures open the coins tab and others the money tab; video-priced
            // failures do not switch screens.
            if (currency == Currency.coins)
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            else
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

            if (currency != Currency.video)
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        }
    }
}

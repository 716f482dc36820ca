/*
 * An HQ card that sells one flash for the price held in the flashSettings entry at flashIndex. A
 * successful buy adds one to the saved flashCount and refreshes the menu bar. It then advances the
 * price index, wrapping to zero after the last entry, and sets a new random flashDeathsToReset. A
 * failed buy chooses the store tab by currency.
 */
using UnityEngine.UI;
using I2.Loc;

public class UiSubFlash : UiSub {

    private HQPreferences hqPreferences;

    public override void Activate(float enableButtonForTime = 0, bool hide = true) {
        hqPreferences = Singleton<HQPreferences>.Instance;

        //Get Price
        currency = hqPreferences.flashSettings[hqPreferences.flashIndex].currency;
        price = hqPreferences.flashSettings[hqPreferences.flashIndex].value;

        base.Activate(enableButtonForTime, hide);
    }

    protected override void OnBuyButtonExecution(bool bought) {
        if (bought) {
            Singleton<GameSettings>.Instance.data.flashCount++;
            UpdateCurrency();
            // Wraps like the EMP card: with 2 entries the index alternates 0, 1, 0.
            if (hqPreferences.flashIndex + 1 < hqPreferences.flashSettings.Count)
                hqPreferences.flashIndex++;
            else
                hqPreferences.flashIndex = 0;

            // Integer Random.Range excludes 8, so the reset count is 3 to 7.
            Singleton<GameSettings>.Instance.data.flashDeathsToReset = UnityEngine.Random.Range(3, 8);
            screenHQ.previousUsedFlash = true;
            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

            //Send Analytics
            if (!isOfflineCurrency)
                Analytics.Instance.logPurchaseEvent("hq_flash", currency, price);
            else
                Analytics.Instance.logPurchaseEvent("hq_flash", offlineCurrency, offlinePrice);
        }
        else {
            // Coins go to the coins tab and everything else to money; the store only opens for
            // non-video currencies.
            if (currency == Currency.coins)
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            else
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

            if (currency != Currency.video)
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        }
    }
}

/*
 * An HQ card that grants the current run's coins a second time. Its price comes from the
 * doubleCoinsSettings entry at doubleCoinsIndex, and its label shows "+" followed by GameMaster's
 * run coin count. A successful buy adds that same count to saved coins and to totalCoins,
 * refreshes the menu bar and moves the index on, stopping at the last entry. If no video is
 * available, this card falls back to 1 money instead of the base class's 100 coins.
 */
using UnityEngine.UI;

public class UiSubDoubleCoins : UiSub {

    public Text textCoins;

    private HQPreferences hqPreferences;

    public override void Activate(float enableButtonForTime = 0, bool hide = true) {
        hqPreferences = Singleton<HQPreferences>.Instance;

        //Get Price
        currency = hqPreferences.doubleCoinsSettings[hqPreferences.doubleCoinsIndex].currency;
        price = hqPreferences.doubleCoinsSettings[hqPreferences.doubleCoinsIndex].value;


        base.Activate(enableButtonForTime, hide);
        // The label shows the run's coins as the bonus; a run with 250 coins reads "+250" after
        // formatting.
        textCoins.text = "+" + Functions.GetCurrencyFormat(Singleton<GameMaster>.Instance.coins);
    }

    /// <summary>
    /// Overrides the base fallback: a video-priced card costs 1 money while no video is available.
    /// </summary>
    protected override void SetOfflinePrice() {
        if (currency == Currency.video) {
            offlineCurrency = Currency.money;
            offlinePrice = 1;
        }
    }

    protected override void OnBuyButtonExecution(bool bought) {
        if (bought) {
            SaveData temp = Singleton<GameSettings>.Instance.data;
            // Adds the run's coin count once more; with 250 run coins, both saved coins and
            // totalCoins go up by 250.
            temp.coins += Singleton<GameMaster>.Instance.coins;
            Singleton<GameMaster>.Instance.totalCoins += Singleton<GameMaster>.Instance.coins;
            UpdateCurrency();
            // The index stops at the last entry, so the last price keeps applying.
            if (hqPreferences.doubleCoinsIndex + 1 < hqPreferences.doubleCoinsSettings.Count)
                hqPreferences.doubleCoinsIndex++;
            screenHQ.previousUsedDoubleCoins = true;

            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

            //Send Analytics
            if (!isOfflineCurrency)
                Analytics.Instance.logPurchaseEvent("hq_doublecoins", currency, price);
            else
                Analytics.Instance.logPurchaseEvent("hq_doublecoins", offlineCurrency, offlinePrice);
        }
        else {
            // Same failure routing as the other cards: coins go to the coins tab and everything
            // else to money, and video never opens the store.
            if (currency == Currency.coins)
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            else
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

            if (currency != Currency.video)
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        }
    }
}

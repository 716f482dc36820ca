/*
 * An HQ card that sells a full heal, priced per point of maximum health from the healSettings
 * entry at healIndex. Its label shows current and maximum health through a localized format
 * string. A successful buy switches the label to the localized healed text, gives armor equal to
 * the maximum health and advances the index, stopping at the last entry.
 */
using UnityEngine.UI;
using I2.Loc;

public class UiSubHeal : UiSub {

    public Text text;

    private HQPreferences hqPreferences;

    public override void Activate(float enableButtonForTime = 0, bool hide = true) {
        hqPreferences = Singleton<HQPreferences>.Instance;

        //Get Price
        currency = hqPreferences.healSettings[hqPreferences.healIndex].currency;
        // The entry's value is a per-health-point price; a value of 5 with max health 20 costs
        // 100.
        price = hqPreferences.healSettings[hqPreferences.healIndex].value * Singleton<CharacterPreferences>.Instance.currentMaxHealth;

        base.Activate(enableButtonForTime, hide);
        // The localized format receives current health as {0} and max health as {1}.
        text.text = string.Format(ScriptLocalization.Get("HEAL_YOURSELF_VAR"), Singleton<GameMaster>.Instance.health, Singleton<CharacterPreferences>.Instance.currentMaxHealth);
    }

    protected override void OnBuyButtonExecution(bool bought) {
        if (bought) {
            text.text = ScriptLocalization.Get("HEALED");
            // Passes the full max health to AddArmor, whatever the current health is.
            Singleton<GameMaster>.Instance.AddArmor(Singleton<CharacterPreferences>.Instance.currentMaxHealth);
            UpdateCurrency();
            // Stops at the last entry instead of wrapping, so the final per-point price repeats.
            if (hqPreferences.healIndex + 1 < hqPreferences.healSettings.Count)
                hqPreferences.healIndex++;
            screenHQ.previousUsedHeal = true;

            Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);

            //Send Analytics
            if (!isOfflineCurrency)
                Analytics.Instance.logPurchaseEvent("hq_heal", currency, price);
            else
                Analytics.Instance.logPurchaseEvent("hq_heal", offlineCurrency, offlinePrice);
        }
        else {
            // Coins failures open the coins tab and the rest the money tab; video never opens the
            // store.
            if (currency == Currency.coins)
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.coins;
            else
                Singleton<UiManager>.Instance.screenStore.shouldSwitchToScreen = UiScreenStore.ScreenType.money;

            if (currency != Currency.video)
                Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.Store, 0.3f);
        }
    }
}

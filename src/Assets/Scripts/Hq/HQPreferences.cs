/*
 * Holds per-item currency lists edited in the Inspector, plus five index values. The emp and flash
 * indices read and write the saved data, so they persist across sessions, while the other three
 * are plain fields that live only as long as this instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class HQPreferences : Singleton<HQPreferences>
{
    public int empIndex
    {
        get
        {
            return Singleton<GameSettings>.Instance.data.empSettingsIndex;
        }
        set
        {
            Singleton<GameSettings>.Instance.data.empSettingsIndex = value;
        }
    }

    public int flashIndex
    {
        get
        {
            return Singleton<GameSettings>.Instance.data.flashSettingsIndex;
        }
        set
        {
            Singleton<GameSettings>.Instance.data.flashSettingsIndex = value;
        }
    }

    public int doubleCoinsIndex;
    public int freeMoneyIndex;
    public int healIndex;


    /// <summary>
    /// Pairs a currency with an integer value.
    /// </summary>
    [System.Serializable]
    public class CurrencySettings
    {
        public Currency currency;
        public int value;
    }

    [System.Serializable]
    public class FreeMoneySettings
    {
        public int amount;
        public CurrencySettings currencySettings;
    }

    public List<CurrencySettings> doubleCoinsSettings = new List<CurrencySettings>();
    public List<FreeMoneySettings> freeMoneySettings = new List<FreeMoneySettings>();
    public List<CurrencySettings> empBombSettings = new List<CurrencySettings>();
    public List<CurrencySettings> flashSettings = new List<CurrencySettings>();
    public List<CurrencySettings> healSettings = new List<CurrencySettings>();

    /// <summary>
    /// Resets only the three unsaved indices; empIndex and flashIndex keep their saved values.
    /// </summary>
    public void ResetSettings()
    {
        doubleCoinsIndex = 0;
        freeMoneyIndex = 0;
        healIndex = 0;
    }

}

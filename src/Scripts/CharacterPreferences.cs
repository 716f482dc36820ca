/*
 * Holds per-character settings and works out each character's shop state from the saved equipped
 * index, bought flags and player rank, with characterSettings indexed in parallel with the saved
 * characters array.
 */
using UnityEngine;
using System.Collections.Generic;


public class CharacterPreferences : Singleton<CharacterPreferences> {

    public enum StateType
    {
        UnEquipped,
        Equipped,
        Bought,
        Unlocked,
        EarlyAccess,
        NeedPrevious,
        Locked
    }

    public List<CharacterSettings> characterSettings = new List<CharacterSettings>();

    // MAXIMUM HEALTH WITH CURRENTLY EQUIPPED CHARACTER
    public int currentMaxHealth
    {
        // Reads the hearts of the character at the saved equipped index.
        get { return characterSettings[(int) Singleton<GameSettings>.Instance.data.characterEquipped].hearts; }
    }

    /// <summary>
    /// The first matching check wins. For example, with player rank 3, a character rank of 4 and
    /// the previous character bought, 3 + 1 &gt;= 4 gives Unlocked; a character rank of 5 gives
    /// EarlyAccess. Index 0, if neither equipped nor bought, is Locked because every later check
    /// needs an earlier index.
    /// </summary>
    public StateType State(int index)
    {
        if (index == (int) Singleton<GameSettings>.Instance.data.characterEquipped)  
        {
            // The equipped character reports UnEquipped while a skin is equipped.
            if (Singleton<SkinPreferences>.Instance.IsSkinEquipped()) 
            {
                return StateType.UnEquipped;
            }
            return StateType.Equipped;
        }
        if (Singleton<GameSettings>.Instance.data.characters[index].bought == 1)
        {
            return StateType.Bought;
        }
        if (Singleton<GameSettings>.Instance.data.rank + 1 >= characterSettings[index].rank && index - 1 >= 0 && Singleton<GameSettings>.Instance.data.characters[index - 1].bought == 1)
        {
            return StateType.Unlocked;
        }
        if (index - 1 >= 0 && Singleton<GameSettings>.Instance.data.characters[index - 1].bought == 1)
        {
            return StateType.EarlyAccess;
        }
        if (index - 2 >= 0 && Singleton<GameSettings>.Instance.data.characters[index - 2].bought == 1)
        {
            return StateType.NeedPrevious;
        }

        return StateType.Locked;
    }

    [System.Serializable]
    public class CurrencySettings
    {
        public Currency currency;
        public int value;
    }

    [System.Serializable]
    public class CharacterSettings
    {
        public int rank;

        public int hearts;

        public int smallSalePercent;
        public int bigSalePercent;
        public int bigSaleCheckpoint;

        public CurrencySettings price;
        public CurrencySettings earlyPrice;
    }
}

/*
 * Draws random checkpoint, coin and time-bonus amounts from a list of settings tiers, moving to
 * the next tier after a randomly drawn number of checkpoints. ResetSettings must run first, to
 * start at tier 0 and draw the first countdown. CheckpointReached counts that down and advances
 * the tier, and the Get methods read their ranges from the current tier, so settings must not be
 * empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CollectablePreferences : Singleton<CollectablePreferences> {
    /// <summary>
    /// Checkpoints left before the next tier. It is 0 until ResetSettings runs, so an earlier
    /// CheckpointReached would advance at once.
    /// </summary>
    int counter;

    public int currentSettingsIndex { get; private set; }

    [Serializable]
    public class Range
    {
        public float min;
        public float max;
    }

    [Serializable]
    public class Settings
    {
        public Range checkpoint;
        public Range coins;
        public Range timeBonus;
    }

    public List<Settings> settings = new List<Settings>();

    public void ResetSettings()
    {
        currentSettingsIndex = 0;
        counter = GetCheckpointRandom();
    }

    public void CheckpointReached()
    {
        counter--;
        if (counter <= 0)
        {
            // Stays on the last tier once it is reached, but a new countdown is still drawn.
            if (currentSettingsIndex + 1 < settings.Count)
            {
                currentSettingsIndex++;
            }
            counter = GetCheckpointRandom();
            Debug.Log("Collectable Settings set:" + currentSettingsIndex);
        }
    }

    public int GetCheckpointRandom()
    {
        // The bounds are cut to int, and max is raised by one because an int Range excludes its
        // top: min 2.0 and max 4.0 give 2, 3 or 4.
        return UnityEngine.Random.Range((int)settings[currentSettingsIndex].checkpoint.min, (int)settings[currentSettingsIndex].checkpoint.max + 1);
    }

    public int GetCoinsRandom()
    {
        int coins = UnityEngine.Random.Range((int)settings[currentSettingsIndex].coins.min, (int)settings[currentSettingsIndex].coins.max + 1);
        // Scaled by the MoreMoneyCoins power-up value and rounded: 7 coins at 1.5 gives 10.5,
        // which RoundToInt turns into 10 because halves go to the even number.
        return Mathf.RoundToInt(coins * Singleton<PowerUpManager>.Instance.GetPowerUpValue(PowerUp.MoreMoneyCoins));
    }

    public int GetTimeBonusRandom()
    {
        int bonus = UnityEngine.Random.Range((int)settings[currentSettingsIndex].timeBonus.min, (int)settings[currentSettingsIndex].timeBonus.max + 1);
        // When Controller.Count is above 0, the bonus first grows by a fifth (5 becomes 6), and
        // then the MoreTimeCoins multiplier applies.
        if(Controller.Count > 0)
        {
            bonus = Mathf.RoundToInt(bonus * 1.2f);
        }
        return Mathf.RoundToInt(bonus * Singleton<PowerUpManager>.Instance.GetPowerUpValue(PowerUp.MoreTimeCoins));
    }

    /// <summary>
    /// Can be run from the component's context menu in the Inspector; it logs one checkpoint draw
    /// for the current tier without touching the countdown.
    /// </summary>
    [ContextMenu("DebugTestRandom")]
    public void DebugTestRandom()
    {
        Debug.Log("DebugTestRandom index:"+currentSettingsIndex+" range("+settings[currentSettingsIndex].checkpoint.min + "-" + settings[currentSettingsIndex].checkpoint.max + ") result:" + UnityEngine.Random.Range((int)settings[currentSettingsIndex].checkpoint.min , (int)settings[currentSettingsIndex].checkpoint.max+1));
    }
}

/*
 * Supplies the settings for the next voltage-stabilization round. Each entry holds bar speeds, a
 * time, a reward list and an array of meter settings with bar size and pointer speeds. Tutorial
 * entries are returned first, one per call, as the saved tutorial count rises. Non-tutorial
 * entries then come from a bag drawn at random without repeats. The chosen list index is recorded
 * as the mini-game manager's current difficulty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGVoltageStabilizationPreferences : Singleton<MGVoltageStabilizationPreferences> {

    /// <summary>
    /// Per-meter tuning; a round uses as many of these as its voltageMeters array holds.
    /// </summary>
    [System.Serializable]
    public class VoltageMeterSettings
    {
        public float barSize;
        public float pointerSpeedUp;
        public float pointerSpeedDown;
    }

    [System.Serializable]
    public class Settings
    {
        public float barSpeedUp;
        public float barSpeedDown;

        public int time;

        public bool tutorial;

        public VoltageMeterSettings[] voltageMeters;
        public MiniGame.Reward[] rewards;
	}

	public List<Settings> settings = new List<Settings>();

	/// <summary>
	/// Undrawn non-tutorial indices for this cycle, refilled once empty.
	/// </summary>
	List<int> generatedSettings;

	public Settings GenerateSettings ()
	{
        // The tutorial at position k among tutorial entries is returned when k tutorials have been
        // played, and the saved count then rises by one. Example: a count of 0 returns the first
        // tutorial entry.
        int tutorialCount = 0;
        for (int i = 0; i < settings.Count; ++i)
        {
            if (settings[i].tutorial)
            {
                if (Singleton<GameSettings>.Instance.data.miniGames.tutorialPlayedVoltageStabilization == tutorialCount)
                {
                    Singleton<GameSettings>.Instance.data.miniGames.tutorialPlayedVoltageStabilization += 1;
                    Singleton<MiniGameManager>.Instance.currentDifficulty = i;
                    return settings[i];
                }
                else
                {
                    ++tutorialCount;
                }
            }
        }

        if (generatedSettings == null || (generatedSettings != null && generatedSettings.Count == 0))
        {
            generatedSettings = new List<int>();
            for (int i = 0; i < settings.Count; ++i)
            {
                if (!settings[i].tutorial)
                {
                    generatedSettings.Add(i);
                }
            }
        }

		// Needs at least one non-tutorial entry, or the empty bag makes the lookup throw.
		int randomIndex = UnityEngine.Random.Range (0, generatedSettings.Count);

		Debug.Log ("Generated minigame difficulty:" + generatedSettings [randomIndex]);
        Settings result = settings[generatedSettings[randomIndex]];
        Singleton<MiniGameManager>.Instance.currentDifficulty = generatedSettings[randomIndex];
        // Each drawn index is removed, so every non-tutorial entry appears once before the bag is
        // rebuilt.
        generatedSettings.RemoveAt (randomIndex);
        return result;
    }
}

/*
 * Provides a debug screen for changing save data directly. It adds typed amounts of coins and
 * money, resets data, adds defused bombs, steps the EMP and flash counts between 0 and 99, and
 * switches the graphics quality level. Activation prefills the inputs, rebuilds the quality
 * dropdown, and refreshes the consumable counters, which every count change refreshes again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScreenDebug : UiScreen
{
    public UIDebugValueChanger[] debugValueChanger = null;
    public InputField inputCoins = null;
    public InputField inputMoney = null;
    public Dropdown qualityDropdown = null;
    public Text empCount = null;
    public Text flashCount = null;
    public Button empButtonLeft = null;
    public Button empButtonRight = null;
    public Button flashButtonLeft = null;
    public Button flashButtonRight = null;

	protected override void ScreenActivation() 
    {
        for (int i = 0; i < debugValueChanger.Length; i++)
        {
            debugValueChanger[i].Activate();
        }
        // Both amount fields start at 1000 each time the screen opens.
        inputCoins.text = 1000+"";
        inputMoney.text = 1000+"";

        string[] qualityNames = QualitySettings.names;
        List<Dropdown.OptionData> options = new List<Dropdown.OptionData>();
        qualityDropdown.ClearOptions();

        // Options are added in QualitySettings.names order, so a dropdown index equals a quality
        // level index. That lets value be set and read as a level directly.
        for(int i = 0; i < qualityNames.Length; i++)
        {
            options.Add(new Dropdown.OptionData(qualityNames[i]));
        }
        qualityDropdown.AddOptions(options);
        qualityDropdown.value = QualitySettings.GetQualityLevel();
        SetConsumables();
    }

    protected override void ScreenDeactivation() 
    {
    }


    public void ExecuteButtonHome()
    {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public override void DebugOnInputKeySpace()
    {
        ExecuteButtonHome();
    }

    public void ExecuteButtonAddCoins()
    {
        SaveData data = Singleton<GameSettings>.Instance.data;
        // int.Parse throws a FormatException when the field does not hold an integer, and then
        // nothing is added.
        data.coins += int.Parse(inputCoins.text);
        Singleton<UiManager>.Instance.menuBar.UpdateCoins(true);
    }

    public void ExecuteButtonAddMoney()
    {
        SaveData data = Singleton<GameSettings>.Instance.data;
        data.money += int.Parse(inputMoney.text);
        // Money added here also counts toward the SaveOrBuyMoney quest by the same amount.
        Singleton<QuestManager>.Instance.IncreaseValue(Quest.Type.SaveOrBuyMoney, int.Parse(inputMoney.text));
        Singleton<UiManager>.Instance.menuBar.UpdateMoney(true);
    }

    public void ExecuteButtonResetData()
    {
        Singleton<GameSettings>.Instance.ResetData();
    }
    public override void GoBack()
    {
        ExecuteButtonHome();
    }

    public void OnQualityChanged()
    {
        // The second argument also applies the expensive changes, such as anti-aliasing, at once.
        QualitySettings.SetQualityLevel(qualityDropdown.value, true);
    }

    public void ExecuteEmp(int value)
    {
        // The count is checked before the step, so a step of one keeps it within 0 to 99.
        if ((value > 0 && Singleton<GameSettings>.Instance.data.empCount < 99) ||
            (value < 0 && Singleton<GameSettings>.Instance.data.empCount > 0))
        {
            Singleton<GameSettings>.Instance.data.empCount += value;
        }
        SetConsumables();
    }

    public void ExecuteFlash(int value)
    {
        if ((value > 0 && Singleton<GameSettings>.Instance.data.flashCount < 99) ||
            (value < 0 && Singleton<GameSettings>.Instance.data.flashCount > 0))
        {
            Singleton<GameSettings>.Instance.data.flashCount += value;
        }
        SetConsumables();
    }

    public void ExecuteAddBombs()
    {
        Singleton<GameSettings>.Instance.data.defusedBombs += 1000;
    }

    /// <summary>
    /// Shows both counts and disables the increase button at 99 and the decrease button at 0.
    /// </summary>
    void SetConsumables()
    {
        empCount.text = Singleton<GameSettings>.Instance.data.empCount + "";
        flashCount.text = Singleton<GameSettings>.Instance.data.flashCount + "";

        empButtonRight.interactable = Singleton<GameSettings>.Instance.data.empCount < 99;
        empButtonLeft.interactable = Singleton<GameSettings>.Instance.data.empCount > 0;

        flashButtonRight.interactable = Singleton<GameSettings>.Instance.data.flashCount < 99;
        flashButtonLeft.interactable = Singleton<GameSettings>.Instance.data.flashCount > 0;
    }
}

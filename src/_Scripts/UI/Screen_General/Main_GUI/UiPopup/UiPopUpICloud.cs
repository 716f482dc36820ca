/*
 * Popup for saving the game to iCloud or loading it back, switching between three containers: the
 * load/save choice, a yes/no question and a finished message. Load and Save record which question
 * is asked in state before showing it; Yes performs the transfer and shows the localized status;
 * Ok closes the popup, after a load first re-initialising quests and loot and refreshing the menu
 * bar. No returns to the main view, and controller focus follows the state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiPopUpICloud : UiPopUp
{
    public enum State
    {
        Main,
        QuestionSave,
        QuestionLoad
    }
    
    public Text date;

    public GameObject containerLoadSave;
    public GameObject containerQuestion;
    public GameObject containerTransFinished;

    public Text status;

    public Button loadButton;
    public Button saveButton;

    public Button noButton;
    public Button okButton;

    /// <summary>
    /// Stays QuestionSave or QuestionLoad through the finished view; only SetContentMain sets it
    /// back to Main.
    /// </summary>
    State state;

    public override void Init()
    {
        base.Init();

        SetContentMain();
    }

    public override void SelectFocusOnPopup()
    {
        if (!Singleton<Controller>.Instance.IsEnabled) return;

        switch (state)
        {
            case State.Main:
                Controller.SelectedGameObject = saveButton.gameObject;
                break;

            case State.QuestionSave:
            case State.QuestionLoad:
                Controller.SelectedGameObject = noButton.gameObject;
                break;
        }

        // The finished view keeps the question state, so this check overrides the state-based
        // choice and puts focus on Ok.
        if (containerTransFinished.activeInHierarchy)
        {
            Controller.SelectedGameObject = okButton.gameObject;
        }
            
    }

    void SetContentMain()
    {
        // Shown when no cloud save date exists.
        string shownDate = I2.Loc.ScriptLocalization.Get("NONE");

        if( Singleton<iCloudSave>.Instance.GetiCloudSaveDate() != null)
        {
            shownDate = Singleton<iCloudSave>.Instance.GetiCloudSaveDate();
        }

        date.text = string.Format(I2.Loc.ScriptLocalization.Get("POPUP_ICLOUD_DATE_VAR"), shownDate);
        status.gameObject.SetActive(false);
        state = State.Main;

        SetContentLoadSave();
    }

    void SetContentTransferFinished()
    {
        containerLoadSave.SetActive(false);
        containerQuestion.SetActive(false);
        containerTransFinished.SetActive(true);
        status.gameObject.SetActive(true);

        SelectFocusOnPopup();
    }

    void SetContentLoadSave()
    {
        containerLoadSave.SetActive(true);
        containerQuestion.SetActive(false);
        containerTransFinished.SetActive(false);

        // Loading is disabled while there is no cloud save date.
        if (Singleton<iCloudSave>.Instance.GetiCloudSaveDate() == null)
            loadButton.interactable = false;
        else
            loadButton.interactable = true;

        SelectFocusOnPopup();
    }

    void SetContentQuestion()
    {
        containerLoadSave.SetActive(false);
        containerQuestion.SetActive(true);
        containerTransFinished.SetActive(false);

        SelectFocusOnPopup();
    }

    /// <summary>
    /// Ok is only reached from the finished view; in Main state it throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void ExecuteButtonOk()
    {
        switch (state)
        {
            case State.QuestionSave:
                ExecuteCancelButton();
                break;

            case State.QuestionLoad:

                // to protect the items from not loaded in the almanac
                Singleton<QuestManager>.Instance.Init(true);


                Singleton<LootManager>.Instance.Start();

                // Refreshes the menu bar so it shows the loaded values.
                Singleton<UiManager>.Instance.menuBar.UpdateCoins(false);
                Singleton<UiManager>.Instance.menuBar.UpdateMoney(false);
                Singleton<UiManager>.Instance.menuBar.UpdateRank();

                ExecuteCancelButton();
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        Singleton<AudioManager>.Instance.PlayUiClick();
    }


    public void ExecuteButtonYES()
    {
        switch (state)
        {
            case State.QuestionSave:
                Singleton<iCloudSave>.Instance.SaveToCloud();
                // The date shown is the current local time rather than one read back from the
                // cloud save.
                date.text = string.Format(I2.Loc.ScriptLocalization.Get("POPUP_ICLOUD_DATE_VAR"), System.DateTime.Now);
                break;

            case State.QuestionLoad:
                Singleton<iCloudSave>.Instance.LoadFromCloud(false);
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        // The status is set right after the call returns, without checking any result.
        OnTransferFinished();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }


    public void ExecuteButtonNO()
    {
        // Resets state to Main, rereads the save date and shows the load/save view again.
        SetContentMain();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }


    public void ExecuteButtonLoad()
    {
        state = State.QuestionLoad;

        SetContentQuestion();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    public void ExecuteButtonSave()
    {
        state = State.QuestionSave;

        SetContentQuestion();

        Singleton<AudioManager>.Instance.PlayUiClick();
    }

    void OnTransferFinished()
    {
        switch (state)
        {
            case State.QuestionSave:
                status.text = I2.Loc.ScriptLocalization.Get("SAVED");
                break;

            case State.QuestionLoad:
                status.text = I2.Loc.ScriptLocalization.Get("LOADED");
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        SetContentTransferFinished();
    }

}

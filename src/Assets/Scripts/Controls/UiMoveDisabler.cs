/*
 * Temporarily blocks navigation out of a button in chosen directions. When a move event arrives in
 * a blocked direction, OnMove saves the button's navigation mode, passes Navigation.Mode.None to
 * Controller.ChangeNavigationMode and starts a short timer. Update counts that timer down and
 * passes the saved mode back when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UiMoveDisabler : MonoBehaviour, IMoveHandler
{
    public bool    DisableDirectionUp;
    public bool    DisableDirectionDown;
    public bool    DisableDirectionLeft;
    public bool    DisableDirectionRight;
    public Button  button;


    /// <summary>
    /// Seconds left before the saved mode is passed back; zero or less means no block is running.
    /// </summary>
    private float time = 0;
    private Navigation.Mode lastNavigationMode;

    void Update()
    {
        if(time > 0)
        {
            // Unscaled time keeps the countdown going while Time.timeScale is 0; a 0.1 s block at
            // 60 frames per second lasts about six frames.
            time -= Time.unscaledDeltaTime;
            if(time <= 0)
            {
                Controller.ChangeNavigationMode(button, lastNavigationMode);
            }
        }
    }

    public void OnMove(AxisEventData eventData)
    {
        if(Singleton<Controller>.Instance.IsEnabled && enabled == true)
        {
            if              (eventData.moveDir == MoveDirection.Up && DisableDirectionUp == true)
            {
                // The mode is saved only when no block is running, so a second blocked move within
                // 0.1 s does not save None as the mode to restore. Each blocked move restarts the
                // full 0.1 s.
                if(time <= 0) lastNavigationMode = button.navigation.mode;
                Controller.ChangeNavigationMode(button, Navigation.Mode.None);
                time = 0.1f;
            }
            else if         (eventData.moveDir == MoveDirection.Down && DisableDirectionDown == true)
            {
                if(time <= 0) lastNavigationMode = button.navigation.mode;
                Controller.ChangeNavigationMode(button, Navigation.Mode.None);
                time = 0.1f;
            }
            else if         (eventData.moveDir == MoveDirection.Left && DisableDirectionLeft == true)
            {
                if(time <= 0) lastNavigationMode = button.navigation.mode;
                Controller.ChangeNavigationMode(button, Navigation.Mode.None);
                time = 0.1f;
            }
            else if         (eventData.moveDir == MoveDirection.Right && DisableDirectionRight == true)
            {
                if(time <= 0) lastNavigationMode = button.navigation.mode;
                Controller.ChangeNavigationMode(button, Navigation.Mode.None);
                time = 0.1f;
            }
        }
    }

    /// <summary>
    /// Unity calls Reset in the editor when the component is added or reset, which fills button
    /// from the same GameObject.
    /// </summary>
    void Reset()
    {
        button = this.GetComponent<Button>();
    }
}

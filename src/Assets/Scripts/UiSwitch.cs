/*
 * Holds a chip's state and shows it. Active and Wrong use the on sprite, Deactivated uses the off
 * sprite, and None keeps whatever sprite is already set. The chip mini game reads size as the hit
 * width.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiSwitch : MonoBehaviour
{
    public enum State { None, Active, Deactivated, Wrong }

    public int size;
    public Image switchImage;
    public Sprite spriteOn;
    public Sprite spriteOff;

    public State state { get; set; }


    public void SetState(State state)
    {
        this.state = state;
        switch (state)
        {
            case State.Active:
                switchImage.sprite = spriteOn;
                break;
            case State.None:

                break;
            case State.Deactivated:
                switchImage.sprite = spriteOff;
                break;
            case State.Wrong:
                switchImage.sprite = spriteOn;
                break;
        }
    }
}

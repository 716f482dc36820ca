/*
 * Draws one voltage dial and forwards its button presses, with its index, to the voltage mini
 * game.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiVoltageMeter : MonoBehaviour
{
    public Transform greenBar;
    public Transform pointer;

    public Text text1;
    public Text text2;

    public int index { get; set; }


    public void Init(float sizePercent, float shiftPercent, int index)
    {
        this.index = index;
        // The dial covers 270 of 360 degrees, so a window of size s fills s times 0.75 of the
        // circle.
        greenBar.GetComponent<Image>().fillAmount = sizePercent * 0.75F;

        float from = Mathf.Abs(sizePercent * 270F - 270F);
        // to equals (1 − size) × shift × 270, which is the window's min times 270, matching the
        // angle SetPointer uses. For example, size 0.3 and shift 0.5 give 94.5 degrees, which is
        // min 0.35.
        float to = from * shiftPercent;

        greenBar.localRotation = Quaternion.Euler(0F, 0F, -to);

        if (index == 0)
        {
            text1.text = text2.text = "A";
        }
        else
        {
            text1.text = text2.text = "B";
        }
    }

    public void SetPointer(float valuePercent)
    {
        pointer.localRotation = Quaternion.Euler(0F, 0F, -270F * valuePercent);
    }

    public void OnVoltageMeterButtonUp()
    {
        Singleton<UiManager>.Instance.screenMiniGames.miniGameVoltageStabilization.OnVoltageMeterButtonUp(index);
    }

    public void OnVoltageMeterButtonDown()
    {
        Singleton<UiManager>.Instance.screenMiniGames.miniGameVoltageStabilization.OnVoltageMeterButtonDown(index);
    }
}

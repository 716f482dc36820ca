/*
 * One wire button of the cut-wire mini game. Init resets and colours it, and ExecuteButton asks
 * the game to cut it by index.
 */
using UnityEngine;
using UnityEngine.UI;


public class UiWire : MonoBehaviour
{
    public int index { get; private set; }

    private bool used;


    public void Init(int index, Color color)
    {
        used = false;

        this.index = index;
        SetColor(color);
        GetComponent<TweenAlpha>().ResetToStart();
        GetComponent<CanvasGroup>().blocksRaycasts = true;
        GetComponent<CanvasGroup>().interactable = true;
    }

    public void ExecuteButton()
    {
        print(gameObject.name);
        if (!used)
        {
            // Only a cut the game accepts marks the wire used, fades it out and stops it taking
            // clicks. After a rejected cut, the wire stays clickable.
            if (Singleton<UiManager>.Instance.screenMiniGames.miniGameCutWire.CutWire(index))
            {
                used = true;
                GetComponent<TweenAlpha>().PlayForward();

                GetComponent<CanvasGroup>().blocksRaycasts = false;
                GetComponent<CanvasGroup>().interactable = false;
            }
        }
    }

    private void SetColor(Color color)
    {
        // Only direct children whose name contains "Wire" and that carry an Image are tinted.
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.name.Contains("Wire"))
            {
                if (child.GetComponent<Image>() != null)
                {
                    child.GetComponent<Image>().color = color;
                }
            }
        }
    }
}

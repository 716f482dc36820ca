/*
 * Shows coin, money and time reward objects one after another as children of this transform,
 * creating each from its prefab on first use and reusing it afterwards. Hide stops the sequence
 * and deactivates whatever objects exist.
 */
using UnityEngine;
using System.Collections;

public class Reward3DPlayer : MonoBehaviour
{
    public GameObject coinPrefab;
    public GameObject moneyPrefab;
    public GameObject timePrefab;
    private GameObject coinGO;
    private GameObject moneyGO;
    private GameObject timeGO;

    public void Show(bool coin, bool money, bool time)
    {
        StartCoroutine(IE_Show(coin, money, time));
    }

    public void Hide()
    {
        // Stopping the coroutine first keeps a pending step from reactivating an object after it
        // has been hidden.
        StopAllCoroutines();
        if (coinGO != null)
        {
            coinGO.SetActive(false);
        }
        if (moneyGO != null)
        {
            moneyGO.SetActive(false);
        }
        if (timeGO != null)
        {
            timeGO.SetActive(false);
        }
    }

    IEnumerator IE_Show(bool coin, bool money, bool time)
    {
        bool show = false;
        // Each pass creates its object if it is missing, even when that object is not shown; only
        // shown objects are reset to the local origin and unit scale and then activated.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = null;
            switch (i)
            {
                case 0:
                    {
                        if (coinGO == null)
                        {
                            coinGO = Instantiate(coinPrefab, transform);
                        }
                        go = coinGO;
                        show = coin;

                    } break;
                case 1:
                    {
                        if (moneyGO == null)
                        {
                            moneyGO = Instantiate(moneyPrefab, transform);
                        }
                        go = moneyGO;
                        show = money;

                    } break;
                case 2:
                    {
                        if (timeGO == null)
                        {
                            timeGO = Instantiate(timePrefab, transform);
                        }
                        go = timeGO;
                        show = time;

                        
                    } break;
                default:
                    break;
            }

            if (show)
            {
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                // The 0.7 s pause follows each shown object, so showing all three ends 2.1 s after
                // the start, and a skipped object adds no wait.
                yield return new WaitForSeconds(0.7f);
            }
        }



    }
}

/*
 * Runs a timing mini game in which sdTransform sweeps along a row of chips and each touch drops it
 * onto whatever chip lies under it. Generate builds the chips and marks a random subset active,
 * and Activate starts the horizontal sweep. OnTouch stops the sweep and starts IE_Destroying,
 * which switches off an active chip under sdTransform and succeeds once none remain; otherwise it
 * resumes the sweep. OnHide destroys the chips, so the next Generate starts from an empty grid.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class UiMiniGameDestroyChip : MiniGame
{
    public Transform mainSpace;
    public GameObject switchPrefab;
    public Transform gridTransform;
    public TweenPosition sdAxisX;
    public TweenPosition sdAxisY;
    public Transform sdTransform;


    private List<UiSwitch> chips;

    /// <summary>
    /// Blocks a new strike while one is in progress. It is set again only after the vertical move
    /// reverses and the sweep restarts.
    /// </summary>
    private bool canDestroy;

    public MGDestroyChipPreferences.Settings settings { get; set; }


    public override void Activate()
    {
        base.Activate();

        sdAxisX.PlayForward();
        sdAxisY.ResetToStart();

        canDestroy = true;
    }

    public override void Generate()
    {
        settings = MGDestroyChipPreferences.Instance.GenerateSettings();

        Debug.Log("MiniGameDestroyChipSettings: chips:" + settings.chipCount + " active chips:" + settings.activeChipCount + " speed:" + settings.speed + " time:" + settings.time);

        time = settings.time;
        timeMax = settings.time;

        // The setting is a tween duration, so a larger value makes the sweep slower.
        sdAxisX.duration = settings.speed;

        chips = new List<UiSwitch>();
        for (int i = 0; i < settings.chipCount; i++)
        {
            GameObject ob = Instantiate<GameObject>(switchPrefab, gridTransform);
            ob.transform.localScale = Vector3.one;
            ob.transform.localPosition = Vector3.zero;
            chips.Add(ob.GetComponent<UiSwitch>());
            chips[chips.Count - 1].SetState(UiSwitch.State.None);
        }

        #region Random 
        // Builds activeChipCount true flags followed by false ones, then moves a random entry to
        // the end ten times. For example, 5 chips with 2 active start as T,T,F,F,F. If
        // activeChipCount exceeds chipCount, every chip becomes active.
        int addedChipCount = 0;
        List<bool> rndList = new List<bool>();
        for (int i = 0; i < settings.chipCount; i++)
        {
            if (addedChipCount < settings.activeChipCount)
            {
                rndList.Add(true);
                addedChipCount++;
            }
            else
            {
                rndList.Add(false);
            }
        }
        for (int i = 0; i < 10; i++)
        {
            int id = UnityEngine.Random.Range(0, rndList.Count);
            bool temp = rndList[id];
            rndList.RemoveAt(id);
            rndList.Add(temp);
        }
        #endregion

        for (int i = 0; i < rndList.Count; i++)
        {
            if (rndList[i])
            {
                chips[i].SetState(UiSwitch.State.Active);
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        if (isActive)
        {
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    OnTouch();
                }
            }
        }
    }

    public void OnTouch()
    {
        if (canDestroy)
        {
            sdAxisX.Stop();
            sdAxisY.PlayForward();
            canDestroy = false;
            StartCoroutine(IE_Destroying());
        }
    }

    public override void OnHide()
    {
        Clear();
    }

    private void Clear()
    {
        for (int i = 0; i < chips.Count; i++)
        {
            Destroy(chips[i].gameObject);
        }
        chips.Clear();
    }

    private IEnumerator IE_Destroying()
    {
        yield return new WaitForSeconds(0.1F);
        for (int i = 0; i < chips.Count; i++)
        {
            // Positions are compared in mainSpace coordinates. A chip is hit when sdTransform lies
            // strictly within its centre plus or minus size/2; for example, a chip at x 100 with
            // size 40 spans 80 to 120.
            Vector3 sdPosition = mainSpace.InverseTransformPoint(sdTransform.position);
            Vector3 chipPosition = mainSpace.InverseTransformPoint(chips[i].transform.position);
            if (sdPosition.x > chipPosition.x - chips[i].size / 2F && sdPosition.x < chipPosition.x + chips[i].size / 2F)
            {
                if (chips[i].state == UiSwitch.State.Active)
                {
                    chips[i].SetState(UiSwitch.State.Deactivated);
                    if (IsAllChipsDestroyed())
                    {
                        // Stops Update from passing further touches before Succeed runs after the
                        // 0.4 second pause.
                        isActive = false;
                        yield return new WaitForSeconds(0.4F);
                        Succeed();
                        yield break;
                    }
                }
                print("Chip hitted " + i);
                // Only the first chip under sdTransform is considered. Landing on an inactive or
                // already deactivated chip still ends the search, with no change.
                break;
            }
        }

        // Holds the down position for 0.4 seconds, reverses sdAxisY, then restarts sdAxisX 0.2
        // seconds later and accepts touches again.
        yield return new WaitForSeconds(0.4F);
        sdAxisY.PlayReverse();

        yield return new WaitForSeconds(0.2F);
        sdAxisX.Play();
        canDestroy = true;
    }

    private bool IsAllChipsDestroyed()
    {
        for (int i = 0; i < chips.Count; i++)
        {
            if (chips[i].state == UiSwitch.State.Active)
            {
                return false;
            }
        }
        return true;
    }
}

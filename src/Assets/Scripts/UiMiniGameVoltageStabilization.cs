/*
 * Runs a two-meter mini game in which the player keeps each needle inside a window by holding a
 * button. Generate gives each meter a random window from its settings, pairs it with a
 * UiVoltageMeter instance and sets the time limit. The dial buttons call OnVoltageMeterButtonDown
 * and OnVoltageMeterButtonUp to make a needle rise or fall. On each active frame, Update moves the
 * needles and adjusts a progress bar that starts at 0.5. The bar grows while both needles stay in
 * range, shrinks while either has been out for 0.1 seconds, and calls Succeed on reaching 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;


public class UiMiniGameVoltageStabilization : MiniGame
{
    public Transform container;
    public GameObject voltageMeterPrefab;
    public Image voltageBarPositive;
    public RectTransform backgroundRT;

    public Transform[] placeholders;


    private List<UiVoltageMeter> uiVoltageMeters;
    /// <summary>
    /// Parallel to uiVoltageMeters: the entry at the same index drives that dial, and that index is
    /// what the dial's buttons send back.
    /// </summary>
    private List<VoltageMeter> voltageMeters;

    private float voltageProgress;

    public MGVoltageStabilizationPreferences.Settings settings { get; set; }


    public override void Activate()
    {
        base.Activate();

        voltageProgress = 0.5F;
    }

    public override void Generate()
    {
        settings = MGVoltageStabilizationPreferences.Instance.GenerateSettings();

        uiVoltageMeters = new List<UiVoltageMeter>();
        voltageMeters = new List<VoltageMeter>();

        #region Random
        // One random value decides which of the two configured meters goes to the first
        // placeholder; the other goes to the second.
        float rnd = UnityEngine.Random.value;
        for (int j = 0; j < 2; j++)
        {
            MGVoltageStabilizationPreferences.VoltageMeterSettings s;

            if (j == 0)
            {
                if (rnd >= 0.5F)
                {
                    s = settings.voltageMeters[0];
                }
                else
                {
                    s = settings.voltageMeters[1];
                }
            }
            else
            {
                if (rnd >= 0.5F)
                {
                    s = settings.voltageMeters[1];
                }
                else
                {
                    s = settings.voltageMeters[0];
                }
            }

            float shift = UnityEngine.Random.Range(0.2f, 0.8f);
            // Places a window of width barSize inside 0..1. For example, barSize 0.3 and shift 0.5
            // give min 0.35 and max 0.65. Because shift stays between 0.2 and 0.8, a window with
            // barSize below 1 never touches either end.
            float min = (1F - s.barSize) * shift;
            float max = min + s.barSize;


            voltageMeters.Add(new VoltageMeter(min, max, s.pointerSpeedUp, s.pointerSpeedDown));

            GameObject ob = Instantiate<GameObject>(voltageMeterPrefab, container);
            // Scales the dial to the background width: 0.9 below 950, 1.1 above 980, and 1
            // otherwise.
            if (backgroundRT.sizeDelta.x < 950F)
            {
                ob.transform.localScale = new Vector3(0.9F, 0.9F, 1F);
            }
            else if (backgroundRT.sizeDelta.x > 980F)
            {
                ob.transform.localScale = new Vector3(1.1F, 1.1F, 1F);
            }
            else
            {
                ob.transform.localScale = new Vector3(1F, 1F, 1F);
            }
            ob.transform.localPosition = placeholders[j].localPosition;

            UiVoltageMeter uiVoltageMeter = ob.GetComponent<UiVoltageMeter>();
            uiVoltageMeter.Init(s.barSize, shift, j);

            uiVoltageMeters.Add(uiVoltageMeter);
        }
        #endregion

        time = settings.time;
        timeMax = settings.time;
    }

    protected override void Update()
    {
        base.Update();

        if (isActive)
        {
            bool isBadVoltage = false;

            for (int i = 0; i < uiVoltageMeters.Count; i++)
            {
                voltageMeters[i].Update();
                uiVoltageMeters[i].SetPointer(voltageMeters[i].currentVoltage);

                if (voltageMeters[i].isBadVoltage)
                {
                    isBadVoltage = true;
                }
            }

            // A single bad meter is enough to drain the bar. For example, barSpeedUp 0.1 needs 5
            // seconds of good voltage to fill the bar from 0.5 to 1.
            if (isBadVoltage)
            {
                voltageProgress -= Time.deltaTime * settings.barSpeedDown;
            }
            else
            {
                voltageProgress += Time.deltaTime * settings.barSpeedUp;
            }

            voltageProgress = Mathf.Clamp(voltageProgress, 0F, 1F);

            voltageBarPositive.fillAmount = voltageProgress;
            if (voltageProgress >= 1F)
            {
                Succeed();
            }
        }
    }

    public void OnVoltageMeterButtonUp(int index)
    {
        voltageMeters[index].SetIncreasing(false);
    }

    public void OnVoltageMeterButtonDown(int index)
    {
        voltageMeters[index].SetIncreasing(true);

    }

    public override void OnHide()
    {
        Clear();
    }

    private void Clear()
    {
        for (int i = 0; i < uiVoltageMeters.Count; i++)
        {
            Destroy(uiVoltageMeters[i].gameObject);
        }
        uiVoltageMeters.Clear();
        voltageMeters.Clear();
    }

    /// <summary>
    /// Needle state for one meter, in 0..1 units shared with the dial. It starts at the window's
    /// lower edge and not rising, so it falls out of range unless its button is held.
    /// </summary>
    private class VoltageMeter
    {
        public float min;
        public float max;
        public float increaseSpeed;
        public float decreaseSpeed;

        public float currentVoltage;

        public bool increasing;

        public float outOfRangeTime;

        public VoltageMeter(float min, float max, float increaseSpeed, float decreaseSpeed)
        {
            this.min = min;
            this.max = max;
            this.increaseSpeed = increaseSpeed;
            this.decreaseSpeed = decreaseSpeed;

            this.currentVoltage = min;
            this.outOfRangeTime = 0F;
            increasing = false;
        }

        public void Update()
        {
            if (increasing)
            {
                currentVoltage += increaseSpeed * Time.deltaTime;
            }
            else
            {
                currentVoltage -= decreaseSpeed * Time.deltaTime;
            }

            currentVoltage = Mathf.Clamp01(currentVoltage);

            // Out-of-range time builds up and resets to zero as soon as the needle is back inside,
            // so isBadVoltage allows a 0.1 second grace for each excursion.
            if (currentVoltage < min || currentVoltage > max)
            {
                outOfRangeTime += Time.deltaTime;
            }
            else
            {
                outOfRangeTime = 0F;
            }
        }

        public bool isBadVoltage
        {
            get
            {
                return outOfRangeTime >= 0.1F;
            }
        }

        public void SetIncreasing(bool value)
        {
            increasing = value;
        }
    }
}

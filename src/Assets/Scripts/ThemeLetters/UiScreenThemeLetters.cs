/*
 * Fills a screen with letter tiles for the current theme, where the current theme is the
 * ThemeLetters singleton's completedThemes count. That count picks the render sprite, the saved
 * collected and notified flags, and the theme's character array. InitLetters walks the characters,
 * spreading tiles over the containers and choosing between letter, dot or an animated reveal for
 * each one. Every created object goes into letterList, which OnScreenHide destroys and empties, so
 * each activation starts from empty containers. The home button, the debug space key and going
 * back all return to the main menu.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UiScreenThemeLetters : UiScreen {
    public GameObject letterPrefab;
    public Image render;

    public Sprite[] renderSprites;

    private List<GameObject> letterList = new List<GameObject>();

    public Transform[] containers;

    protected override void ScreenActivation() {
        // The sprite is only swapped when an image exists for that index; otherwise the previous
        // sprite stays.
        if (Singleton<ThemeLetters>.Instance.completedThemes < renderSprites.Length)
            render.sprite = renderSprites[Singleton<ThemeLetters>.Instance.completedThemes];

        // The flags and the characters are taken at the same completedThemes index, so flag
        // position i belongs to character i.
        InitLetters(Singleton<GameSettings>.Instance.data.themeLetters[Singleton<ThemeLetters>.Instance.completedThemes],
            Singleton<ThemeLetters>.Instance.themeLettersList[Singleton<ThemeLetters>.Instance.completedThemes]);
       

        // Runs only after InitLetters has read the collected and notified flags for this screen.
        Singleton<ThemeLetters>.Instance.NotifyCollected();
    }

    protected override void ScreenDeactivation() {
    }

    protected override void OnScreenHide() {
        //Destroy the old letters
        for (int i = 0; i < letterList.Count; i++) {
            // Both letter tiles and blank spacers are in letterList, so all of them are removed
            // here.
            Destroy(letterList[i]);
        }
        letterList.Clear();
    }

    public void ExecuteButtonHome() {
        Singleton<UiManager>.Instance.SwitchToScreen(UiManager.Screens.MainMenu, 0.3f);
        Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Click);
    }

    public override void DebugOnInputKeySpace() {
        ExecuteButtonHome();
    }

    public override void GoBack() {
		ExecuteButtonHome();
    }

    /// <summary>
    /// data.collected and data.notified are indexed by the raw character position i, which also
    /// counts '#' and spaces, so they need at least letters.Length entries.
    /// </summary>
    public void InitLetters(SL_ThemeLetters data, char[] letters) {

        int containerPosition = 0;
        int animCounter = 0;

        for (int i = 0; i < letters.Length; i++) {
            // '#' creates nothing and only moves to the next container; for "AB#C", A and B go to
            // container 0 and C to container 1.
            if (letters[i].ToString().Contains("#")) {
                containerPosition++;
            } else {
                // Characters after the last container has been filled are skipped.
                if (containerPosition < containers.Length) {
                    if (letters[i].ToString().Contains(" ")) {
                        // An empty template is cloned into the container and then destroyed; the
                        // clone becomes a 30x30 gap for a space.
                        GameObject blank = new GameObject();
                        GameObject go = Instantiate(blank, containers[containerPosition]) as GameObject;
                        Destroy(blank);
                        go.AddComponent<RectTransform>();
                        go.GetComponent<RectTransform>().sizeDelta = new Vector2(30f, 30f);
                        go.transform.localScale = Vector3.one;
                        go.transform.transform.localPosition = Vector3.zero;
                        letterList.Add(go);
                    }
                    else {
                        GameObject go = Instantiate(letterPrefab, containers[containerPosition]) as GameObject;
                        go.transform.localScale = Vector3.one;
                        go.transform.transform.localPosition = Vector3.zero;
                        go.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 70f);
                        letterList.Add(go);

                        // A collected letter gets its character text; an uncollected one shows
                        // only its dot.
                        if (data.collected[i]) {
                            go.transform.FindChild("Letter").GetComponent<Text>().text = letters[i].ToString();

                            if (data.notified[i]) {
                                go.transform.FindChild("Letter").gameObject.SetActive(true);
                                go.transform.FindChild("Dot").gameObject.SetActive(false);

                            }
                            else {
                                // Collected but not yet notified: the letter starts at scale zero
                                // and both tweens are delayed 0.5 s per earlier new letter, so
                                // three new letters start at +0, +0.5 and +1.0 s.
                                go.transform.FindChild("Letter").gameObject.SetActive(true);
                                go.transform.FindChild("Dot").gameObject.SetActive(false);
                                go.transform.FindChild("Letter").transform.localScale = Vector3.zero;
                                go.transform.FindChild("Letter").GetComponent<TweenScale>().delay += 0.5f * animCounter;
                                go.GetComponent<TweenScale>().delay += 0.5f * animCounter;
                                go.GetComponent<TweenPlayer>().Play();
                                animCounter++;
                            }
                        }
                        else {
                            go.transform.FindChild("Letter").gameObject.SetActive(false);
                            go.transform.FindChild("Dot").gameObject.SetActive(true);

                        }
                    }
                }
            }
        }
    }
    

}

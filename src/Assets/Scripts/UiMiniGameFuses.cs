/*
 * Sets up and checks a matching mini game in which coloured, lettered fuses are plugged into
 * sockets. Generate first moves the fuses back to their saved starting positions. It then builds
 * index lists for letters, colours, sockets and fuses, each shuffled by ten random move-to-end
 * steps and cut or padded to the counts from MGFusesPreferences. Fuse slot i takes colour and
 * letter entry i, each chosen socket takes the entry of one slot picked through
 * generatedSocketSettings, and unchosen sockets get a blank setup. Check succeeds once every
 * chosen socket reports isPlugged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UiMiniGameFuses : MiniGame
{
    public UiFuseSocket[] sockets;
    public UiFuse[] fuses;
    public Color[] colors;
    public Color[] textColors;
    public string[] letters;

    private List<int> generatedLetters;
    private List<int> generatedColors;
    private List<int> generatedSockets;
    private List<int> generatedFuses;
    /// <summary>
    /// Positions in the fuse slots whose colour and letter appear on a socket. Its i-th entry
    /// belongs to the socket at generatedSockets[i].
    /// </summary>
    private List<int> generatedSocketSettings;




    public MGFusesPreferences.Settings settings { get; set; }


    public override void Activate()
    {
        base.Activate();
    }

    private Vector2[] fusesOriginPosition;
    /// <summary>
    /// The first Generate records every fuse's local position. Later calls move the fuses back
    /// there, undoing any movement from the previous round.
    /// </summary>
    private bool isFusesPositionSaved = false;

    public override void Generate()
    {
        base.Generate();

        #region Returning fuses to their places
        if (!isFusesPositionSaved)
        {
            isFusesPositionSaved = true;

            fusesOriginPosition = new Vector2[fuses.Length];
            for (int i = 0; i < fuses.Length; i++)
            {
                fusesOriginPosition[i] = new Vector2(fuses[i].transform.localPosition.x, fuses[i].transform.localPosition.y);
            }
        }
        else
        {
            for (int i = 0; i < fuses.Length; i++)
            {
                fuses[i].transform.localPosition = new Vector2(fusesOriginPosition[i].x, fusesOriginPosition[i].y);
            }
        }
        #endregion

        settings = MGFusesPreferences.Instance.GenerateSettings();

        Debug.Log("MiniGameFusesSettings: sockets:" + settings.socketCount + " fuses:" + settings.fuseCount + " colors:" + settings.colorCount + " time:" + settings.time);

        time = settings.time;
        timeMax = settings.time;

        #region Letters
        generatedLetters = new List<int>();
        for (int i = 0; i < letters.Length; i++)
        {
            generatedLetters.Add(i);
        }

        for (int i = 0; i < 10; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedLetters.Count);
            int temp = generatedLetters[id];
            generatedLetters.RemoveAt(id);
            generatedLetters.Add(temp);
        }

        // Trims or pads the letter list to exactly fuseCount entries. With 6 letters and fuseCount
        // 4, two random entries are removed; with fuseCount 8, two random existing entries are
        // appended, so letters can repeat.
        if (generatedLetters.Count > settings.fuseCount)
        {
            for (int i = generatedLetters.Count - settings.fuseCount; i > 0; i--)
            {
                generatedLetters.RemoveAt(UnityEngine.Random.Range(0, generatedLetters.Count));
            }
        }
        else
        {
            for (int i = settings.fuseCount - generatedLetters.Count; i > 0; i--)
            {
                generatedLetters.Add(generatedLetters[UnityEngine.Random.Range(0, generatedLetters.Count)]);
            }
        }
        #endregion

        #region Colors 
        generatedColors = new List<int>();
        for (int i = 0; i < colors.Length; i++)
        {
            generatedColors.Add(i);
        }

        for (int i = 0; i < 10; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedColors.Count);
            int temp = generatedColors[id];
            generatedColors.RemoveAt(id);
            generatedColors.Add(temp);
        }

        // First keeps colorCount distinct colours when colors has at least that many. It then
        // adjusts the list to fuseCount entries by removing more or appending duplicates of kept
        // ones; for example, 5 colours, colorCount 3 and fuseCount 4 give 3 distinct colours with
        // one repeated.
        if (settings.colorCount < generatedColors.Count)
        {
            for (int i = generatedColors.Count - settings.colorCount; i > 0; i--)
            {
                generatedColors.RemoveAt(UnityEngine.Random.Range(0, generatedColors.Count));
            }
        }

        if (settings.colorCount > settings.fuseCount)
        {
            for (int i = 0; i < settings.colorCount - settings.fuseCount; i++)
            {
                generatedColors.RemoveAt(UnityEngine.Random.Range(0, generatedColors.Count));
            }
        }
        else
        {
            for (int i = 0; i < settings.fuseCount - settings.colorCount; i++)
            {
                generatedColors.Add(generatedColors[UnityEngine.Random.Range(0, generatedColors.Count)]);
            }
        }
        #endregion

        #region Sockets
        generatedSockets = new List<int>();
        for (int i = 0; i < sockets.Length; i++)
        {
            sockets[i].gameObject.SetActive(true);
            generatedSockets.Add(i);
        }

        for (int i = 0; i < 10; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedSockets.Count);
            int temp = generatedSockets[id];
            generatedSockets.RemoveAt(id);
            generatedSockets.Add(temp);
        }

        // Keeps socketCount random socket indices. Dropped sockets stay active and receive the
        // blank setup below.
        for (int i = 0; i < sockets.Length - settings.socketCount; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedSockets.Count);
            generatedSockets.RemoveAt(id);
        }
        #endregion

        #region Fuses
        generatedFuses = new List<int>();
        for (int i = 0; i < fuses.Length; i++)
        {
            fuses[i].gameObject.SetActive(true);
            generatedFuses.Add(i);
        }

        for (int i = 0; i < 10; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedFuses.Count);
            int temp = generatedFuses[id];
            generatedFuses.RemoveAt(id);
            generatedFuses.Add(temp);
        }

        // Hides random extra fuses, leaving fuseCount of them active and listed in generatedFuses.
        for (int i = 0; i < fuses.Length - settings.fuseCount; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedFuses.Count);
            fuses[generatedFuses[id]].gameObject.SetActive(false);
            generatedFuses.RemoveAt(id);
        }
        #endregion

        #region SocketSettings
        generatedSocketSettings = new List<int>();
        for (int i = 0; i < generatedColors.Count; i++)
        {
            generatedSocketSettings.Add(i);
        }

        // Starts with one entry per fuse slot and drops random ones until as many remain as there
        // are chosen sockets. For example, 4 fuses and 3 sockets might keep slots 0, 1 and 3,
        // leaving the fuse in slot 2 without a socket.
        for (int i = 0; i < generatedColors.Count - generatedSockets.Count; i++)
        {
            int id = UnityEngine.Random.Range(0, generatedSocketSettings.Count);
            generatedSocketSettings.RemoveAt(id);
        }
        #endregion

        // isInitiated is cleared first so the last loop can find sockets that received no slot.
        // Those get white colours, an empty letter, index 0 and true as the final argument.
        for (int i = 0; i < sockets.Length; i++)
        {
            sockets[i].isInitiated = false;
        }
        for (int i = 0; i < generatedSocketSettings.Count; i++)
        {
            sockets[generatedSockets[i]].Init(colors[generatedColors[generatedSocketSettings[i]]], textColors[generatedColors[generatedSocketSettings[i]]], generatedColors[generatedSocketSettings[i]], letters[generatedLetters[generatedSocketSettings[i]]], false);
        }
        for (int i = 0; i < sockets.Length; i++)
        {
            if (!sockets[i].isInitiated)
            {
                sockets[i].Init(Color.white, Color.white, 0, string.Empty, true);
            }
        }

        for (int i = 0; i < generatedFuses.Count; i++)
        {
            // Slot i uses the same colour and letter entries as any socket whose
            // generatedSocketSettings value is i, which is what pairs each fuse with its socket.
            fuses[generatedFuses[i]].Init(colors[generatedColors[i]], textColors[generatedColors[i]], generatedColors[i], letters[generatedLetters[i]]);
        }
    }

    public void Check()
    {
        bool success = true;
        // Looks only at whether the chosen sockets are plugged; unchosen sockets are ignored.
        for (int i = 0; i < generatedSocketSettings.Count; i++)
        {
            if (!sockets[generatedSockets[i]].isPlugged)
            {
                success = false;
                break;
            }
        }

        if (success)
        {
            Succeed();
        }
    }
}

using System.Collections.Generic;
using UnityEngine;

public class ThemeLetters : Singleton<ThemeLetters>
{
	public List<string> themes = new List<string>();

	[HideInInspector] public List<char[]> themeLettersList = new List<char[]>();

	private int currentLetter = -1;

	public int completedThemes
	{
		get
		{
			if (Singleton<GameSettings>.Instance.unlockedAllTheme)
			{
				return themes.Count;
			}

			int completed = 0;
			while (completed < themes.Count && Remaining(completed).Count == 0)
			{
				completed++;
			}
			return completed;
		}
	}

	public void LoadAll()
	{
		themeLettersList.Clear();
		foreach (string theme in themes)
		{
			themeLettersList.Add(theme.ToCharArray());
		}

		SaveData data = Singleton<GameSettings>.Instance.data;
		if (data.themeLetters == null || data.themeLetters.Length != themes.Count)
		{
			data.themeLetters = new SL_ThemeLetters[themes.Count];
			for (int i = 0; i < themes.Count; i++)
			{
				data.themeLetters[i] = new SL_ThemeLetters();
				data.themeLetters[i].collected = new bool[themes[i].Length];
				data.themeLetters[i].notified = new bool[themes[i].Length];
			}
		}
	}

	List<int> Remaining(int theme)
	{
		List<int> result = new List<int>();
		bool[] collected = Singleton<GameSettings>.Instance.data.themeLetters[theme].collected;
		for (int i = 0; i < themes[theme].Length; i++)
		{
			if (themes[theme][i] != ' ' && themes[theme][i] != '#' && !collected[i])
			{
				result.Add(i);
			}
		}
		return result;
	}

	public void GenerateRandomCharacter()
	{
		currentLetter = -1;
		if (!IsAllThemeCompleted())
		{
			List<int> remaining = Remaining(completedThemes);
			currentLetter = remaining[Random.Range(0, remaining.Count)];
		}
	}

	public char GetCharacter()
	{
		return currentLetter < 0 ? ' ' : themes[completedThemes][currentLetter];
	}

	public void Collect()
	{
		if (currentLetter >= 0)
		{
			Singleton<GameSettings>.Instance.data.themeLetters[completedThemes].collected[currentLetter] = true;
		}
		GenerateRandomCharacter();
	}

	public bool IsAllThemeCompleted()
	{
		return completedThemes >= themes.Count;
	}

	public float GetCompletedPercent()
	{
		int theme = completedThemes;
		int letters = 0;
		foreach (char c in themes[theme])
		{
			if (c != ' ' && c != '#')
			{
				letters++;
			}
		}
		return 1f - (float)Remaining(theme).Count / letters;
	}

	public void NotifyCollected()
	{
		SL_ThemeLetters data = Singleton<GameSettings>.Instance.data.themeLetters[completedThemes];
		for (int i = 0; i < data.collected.Length; i++)
		{
			data.notified[i] = data.collected[i];
		}
	}
}

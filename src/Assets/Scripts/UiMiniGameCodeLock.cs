using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class UiMiniGameCodeLock : MiniGame
{
	public Text inputText;

	private const string NUMBERS = "0123456789";
	private const string SPECIAL_CHARS = "*#+-=%";

	private string input;

	public string code { get; private set; }

	public MGCodeLockPreferences.Settings settings { get; set; }


	public override void Generate()
	{
		settings = MGCodeLockPreferences.Instance.GenerateSettings();

		Debug.Log("MiniGameCodeLockSettings: numbers:" + settings.numbersCount + " special chars:" + settings.specialCharCount + " time:" + settings.time);

		time = settings.time;
		timeMax = settings.time;

		List<char> chars = new List<char>();
		AddRandomChars(chars, NUMBERS, settings.numbersCount);
		AddRandomChars(chars, SPECIAL_CHARS, settings.specialCharCount);

		code = string.Empty;
		while (chars.Count > 0)
		{
			int id = UnityEngine.Random.Range(0, chars.Count);
			code += chars[id];
			chars.RemoveAt(id);
		}

		input = string.Empty;
		inputText.text = input;
	}

	private void AddRandomChars(List<char> chars, string from, int count)
	{
		List<char> pool = new List<char>(from);
		for (int i = 0; i < count; i++)
		{
			int id = UnityEngine.Random.Range(0, pool.Count);
			chars.Add(pool[id]);
			pool.RemoveAt(id);
		}
	}

	public void ExecuteButtonKey(string key)
	{
		if (isActive)
		{
			Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.CodeLockBeep);

			input += key;
			inputText.text = input;

			if (input.Length >= code.Length)
			{
				if (input == code)
				{
					Succeed();
				}
				else
				{
					Singleton<AudioManager>.Instance.PlayOneShotSound(AudioManager.SoundType.Wrong);
					Fail();
				}
			}
		}
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace SollaRex
{
	public static class Functions
	{
		public enum ScreenOrientationType
		{
			Landscape,
			Portrait,
			UpperLandscape = Landscape
		}

		static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public static DateTime FromUnixTime(long unixTime)
		{
			return epoch.AddSeconds(unixTime);
		}

		public static long ToUnixTime(DateTime date)
		{
			return (long)(date.ToUniversalTime() - epoch).TotalSeconds;
		}

		public static DateTime ConvertFromUnixTimestamp(long timestamp)
		{
			return FromUnixTime(timestamp).ToLocalTime();
		}

		public static string GetNumberFormat(int number)
		{
			return number.ToString("#,0", CultureInfo.InvariantCulture);
		}

		public static string GetCurrencyFormat(int amount)
		{
			return GetNumberFormat(amount);
		}

		public static string GetTimeFormat(TimeSpan time)
		{
			if (time.TotalHours >= 1)
			{
				return ToStringFormatHMS(time);
			}
			return string.Format("{0:00}:{1:00}", time.Minutes, time.Seconds);
		}

		public static string ToStringFormatHMS(TimeSpan time)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
		}

		public static void RandomizeList<T>(List<T> list, int passes)
		{
			for (int p = 0; p < passes; p++)
			{
				for (int i = list.Count - 1; i > 0; i--)
				{
					int j = UnityEngine.Random.Range(0, i + 1);
					T item = list[i];
					list[i] = list[j];
					list[j] = item;
				}
			}
		}

		public static ScreenOrientationType GetScreenOrientation()
		{
			return Screen.width > Screen.height ? ScreenOrientationType.Landscape : ScreenOrientationType.Portrait;
		}

		public static void SharePhoto()
		{
			Application.OpenURL("https://www.instagram.com/");
		}

		public static void MailUs()
		{
			Application.OpenURL("mailto:support@bombhunters.example?subject=Bomb%20Hunters");
		}

		public static void RegisterForNotifications()
		{
			UnityEngine.Debug.Log("Registered for notifications");
		}

		public static void RateGame()
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				Application.OpenURL("market://details?id=com.sollarex.bombhunters");
			}
			else
			{
				Application.OpenURL("https://apps.apple.com/app/bomb-hunters");
			}
		}
	}
}

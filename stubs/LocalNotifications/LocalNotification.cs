// Stand-in for a native local-notifications plugin (the Android LocalNotification plugin): scheduled notifications are kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LocalNotifications
{
	public class LocalNotification
	{
		public static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

		public int id;
		public TimeSpan delay;
		public string title;
		public string message;

		public static void SendNotification(int id, TimeSpan delay, string title, string message, Color32 bgColor, bool sound, bool vibrate, bool lights, string bigIcon)
		{
			scheduled.Add(new LocalNotification { id = id, delay = delay, title = title, message = message });
			Debug.Log("Notification " + id + " in " + delay + ": " + title + ": " + message);
		}

		public static void ClearNotifications()
		{
			scheduled.Clear();
			Debug.Log("Notifications: all cancelled");
		}
	}
}

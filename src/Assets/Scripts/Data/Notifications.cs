using System;
using LocalNotifications;
using UnityEngine;

public static class Notifications
{
	static int lastUID;

	public static int NotificationUID()
	{
		return ++lastUID;
	}

	public static void ScheduleLocalNotificationAndroid(int id, long delayMinutes, string title, string message, Color32 color, bool sound, bool vibrate, bool lights, string bigIcon)
	{
		LocalNotification.SendNotification(id, TimeSpan.FromMinutes(delayMinutes), title, message, color, sound, vibrate, lights, bigIcon);
	}

	public static void ClearLocalNotifications()
	{
		LocalNotification.ClearNotifications();
	}
}

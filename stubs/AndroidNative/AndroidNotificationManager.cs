// Stands in for AndroidNotificationManager of the Android Native plugin: local notifications are kept and printed, never shown.
using System;
using System.Collections.Generic;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	List<int> _scheduled = new List<int>();
	int _lastId = 0;

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		_lastId++;
		_scheduled.Add(_lastId);
		Console.WriteLine("[AndroidNotificationManager] ScheduleLocalNotification #" + _lastId + " in " + seconds + "s: " + title + " / " + message);
		return _lastId;
	}

	public void CancelAllLocalNotifications()
	{
		Console.WriteLine("[AndroidNotificationManager] CancelAllLocalNotifications (" + _scheduled.Count + " scheduled)");
		_scheduled.Clear();
	}
}

// Stand-in for the local notification plugin. The requests reach it and are kept by id until discarded or
// cancelled, but nothing is scheduled with a device and no notification is ever shown or received.
using System.Collections.Generic;

public static class LocalNotificationManager
{
	public class Request
	{
		public int seconds, notifyId;
		public string title, message, typeId, soundName;
	}

	public static readonly Dictionary<int, Request> Requests = new Dictionary<int, Request>();
	static int lastId;

	public static int ScheduleNotification(int seconds, string title, string message, string typeId, int notifyId, string soundName)
	{
		if (notifyId == 0) notifyId = ++lastId;
		Requests[notifyId] = new Request { seconds = seconds, title = title, message = message, typeId = typeId, notifyId = notifyId, soundName = soundName };
		return notifyId;
	}

	public static bool DiscardScheduledNotification(int notifyId) { return Requests.Remove(notifyId); }
	public static void CancelAllLocalNotifications() { Requests.Clear(); }
	public static void ClearAllReceivedNotifications() { }
}

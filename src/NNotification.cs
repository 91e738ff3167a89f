using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Push token and local reminders. The device's notification service delivers the reminders;
/// this keeps one pending reminder per kind, the latest one scheduled.
/// </summary>
public class NNotification : MonoBehaviour
{
	public enum LocalPurhType
	{
		LocalPush_Crystal,		// stamina full again
		LocalPush_Pvp,			// challenge tickets full again
	}

	public class LocalNotification
	{
		public string m_Title;
		public string m_Message;
		public DateTime m_FireTime;
		public LocalPurhType m_Type;
	}

	public static NNotification sm_Instance = null;

	/// <summary>
	/// Remote push token of this device, sent with login and logout; empty until the push service
	/// has registered the device.
	/// </summary>
	public static string DeviceToken { get; set; }

	protected Dictionary<LocalPurhType, LocalNotification> m_LocalNotifications = new Dictionary<LocalPurhType, LocalNotification>();

	protected void Awake()
	{
		sm_Instance = this;
	}

	protected void OnDestroy()
	{
		sm_Instance = null;
	}

	/// <summary>
	/// Schedules a reminder delaySec seconds from now, replacing the pending one of the same kind.
	/// A delay of zero or less schedules nothing.
	/// </summary>
	public void ScheduleLocalNotification(string title, string message, int delaySec, LocalPurhType type)
	{
		if (delaySec <= 0)
			return;

		LocalNotification noti = new LocalNotification();
		noti.m_Title = title;
		noti.m_Message = message;
		noti.m_FireTime = DateTime.Now.AddSeconds(delaySec);
		noti.m_Type = type;

		m_LocalNotifications[type] = noti;
	}
}

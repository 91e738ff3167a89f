// Stand-in for the Android Native plug-in: AndroidNotificationManager, local notifications of the device. Nothing is
// scheduled or shown here; it counts the requests to cancel them.
using SA.Common.Pattern;

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
	int m_CancelAllCount = 0;

	public int CancelAllCount
	{
		get { return m_CancelAllCount; }
	}

	public void CancelAllLocalNotifications()
	{
		m_CancelAllCount++;
	}
}

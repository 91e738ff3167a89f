// Stand-in for the Android Native plug-in: AndroidNotificationManager, local notifications of the device. None is
// scheduled on this machine, so there is nothing to cancel.
using SA.Common.Pattern;

public class AndroidNotificationManager : Singleton<AndroidNotificationManager>
{
	public void CancelAllLocalNotifications()
	{
	}
}

// Stand-in for the Firebase analytics SDK: FirebaseAnalytics. Nothing is sent from this machine.
public static class FirebaseAnalytics
{
	public static void Init()
	{
	}
}

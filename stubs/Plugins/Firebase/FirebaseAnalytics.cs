// Stand-in for the Firebase analytics SDK: FirebaseAnalytics. Nothing is sent; it only records that it was set up.
public static class FirebaseAnalytics
{
	static bool s_Initialized = false;

	public static bool Initialized
	{
		get { return s_Initialized; }
	}

	public static void Init()
	{
		s_Initialized = true;
	}
}

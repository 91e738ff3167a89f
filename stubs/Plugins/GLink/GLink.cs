// Stand-in for the GLink community-widget plug-in (an in-game forum button over the game). Nothing
// is shown; it keeps where the widget was asked to start and whether it was started.
public class GLink
{
	static GLink s_Instance = null;

	bool m_StartLeft = true;
	int m_StartY = 0;
	bool m_Started = false;

	public static GLink sharedInstance()
	{
		if (s_Instance == null)
			s_Instance = new GLink();
		return s_Instance;
	}

	public void setWidgetStartPosition(bool isLeft, int heightPercentage)
	{
		m_StartLeft = isLeft;
		m_StartY = heightPercentage;
	}

	public void startWidget()
	{
		m_Started = true;
	}
}

/*
 * Event page for the multiple-reward event. Start caches the enabled event, then shows its period,
 * a fixed description and a list of boosted rates built by EventString. The shortcut sends the
 * player to the adventure scene and closes the event dialog.
 */
using UnityEngine;

public class NEventBurning : NEventPage
{
	public UILabel	m_TxEventTime;
	public UILabel	m_TxEventDesc;
	public UILabel	m_TxEventDesc2;
	
    void Start()
    {
	    // If no such event is enabled, m_EventInfo stays null and the labels keep their prefab
	    // text.
	    NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent (NEventType.MultipleReward);
		m_EventInfo = eventInfo;

	    if (eventInfo != null)
	    {
			if (m_TxEventTime != null)
			{	// {0:00}:00:00 ~ {1:00}:00:00	
				string bhour = string.Format("{0:00}:00:00", eventInfo.beginHour );
				string ehour = string.Format("{0:00}:00:00", eventInfo.endHour );

				m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}", 
				                                   eventInfo.beginDate.ToString("yyyy-MM-dd"), bhour,
				                                   eventInfo.endDate.ToString("yyyy-MM-dd"), ehour);
			}
		    if (m_TxEventDesc != null)
		        m_TxEventDesc.text = NUtil.Localize( "Event_Bf_From_Adventure" );

		    if (m_TxEventDesc2 != null)
		        m_TxEventDesc2.text = EventString("\n");
	    }
    }

    /// <summary>
    /// Builds one entry per positive Data field, in the fixed order hero drop, item drop, gold
    /// drop, account exp, hero exp, joined by the delimiter. For example, Data1 = 20 and Data3 = 50
    /// with the others 0 give "&lt;hero drop&gt; +20%\n&lt;gold drop&gt; +50%". Each value is cast
    /// to int before the test.
    /// </summary>
    public string EventString(string delimiter)
    {
	    if (m_EventInfo == null)
		    return string.Empty;

		
	    string result = string.Empty;
	    if ((int)m_EventInfo.Data1 > 0)
	    {
		    int dropRate = (int)m_EventInfo.Data1;
		    string itemName = NUtil.Localize( "Event_Bf_HeroDropRate" );

		    result = string.Format("{0} +{1}%", itemName, dropRate);
	    }

	    if ((int)m_EventInfo.Data2 > 0)
	    {
		    int itemDropRate = (int)m_EventInfo.Data2;
		    string itemDropName = NUtil.Localize( "Event_Bf_ItemDropRate" );

		    // The first entry has no leading delimiter; every later one is appended after it.
		    result = string.IsNullOrEmpty(result) ? 

				string.Format("{0} +{1}%", itemDropName, itemDropRate)
				: string.Format("{0}{1}{2} +{3}%", result, delimiter, itemDropName, itemDropRate);
	    }

	    if ((int)m_EventInfo.Data3 > 0)
	    {
		    int goldDropRate = (int)m_EventInfo.Data3;
		    string goldName = NUtil.Localize( "Event_Bf_GoldDropRate" );

		    result = string.IsNullOrEmpty(result) ?

				string.Format("{0} +{1}%", goldName, goldDropRate)
				: string.Format("{0}{1}{2} +{3}%", result, delimiter, goldName, goldDropRate);
	    }

	    if ((int)m_EventInfo.Data4 > 0)
	    {
		    int expRate = (int)m_EventInfo.Data4;
		    string expName = NUtil.Localize( "Event_Bf_AccountExpRate" );

		    result = string.IsNullOrEmpty(result) ?

				string.Format("{0} +{1}%", expName, expRate)
				: string.Format("{0}{1}{2} +{3}%", result, delimiter, expName, expRate);
	    }

	    if ((int)m_EventInfo.Data5 > 0)
	    {
		    int heroExpRate = (int)m_EventInfo.Data5;
		    string heroExpName = NUtil.Localize( "Event_Bf_HeroExpRate" );

		    result = string.IsNullOrEmpty(result) ?

				string.Format("{0} +{1}%", heroExpName, heroExpRate)
				: string.Format("{0}{1}{2} +{3}%", result, delimiter, heroExpName, heroExpRate);
	    }

	    return result;
    }

    public void OnClick_Shotcut()
    {
        // TitleScene or StageListScene or HomeScene
        if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
        {
            // The destination is set on the session before loading, so the load goes to the
            // adventure stage.
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_Aventure;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
        }
        // The event dialog is closed whether or not the load was started.
        if (NEventDlg.sm_Instance != null)
            NEventDlg.sm_Instance.OnClick_Close();
    }
}

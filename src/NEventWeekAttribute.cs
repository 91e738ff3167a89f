/*
 * Fills the weekly attribute event page at start. It stores the enabled WeekAttribute event in the
 * inherited m_EventInfo, prints its period and asks the day widget to show today's attribute. The
 * shortcut button sends the player to the card-lottery page of the summon shop and closes the
 * event dialog.
 */
using UnityEngine;

public class NEventWeekAttribute : NEventPage 
{
    public UILabel m_TxEventTime = null;
    public NEventWeekAttributeDayGui m_AttributeDayEvent = null;

    //---------------------------------------------------------
    void Start()
    {
        NetEventInfo netEventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.WeekAttribute);
        m_EventInfo = netEventInfo;

        if (netEventInfo != null && m_TxEventTime != null)
        {
            // Hours are padded to two digits with fixed minutes and seconds, so beginHour 9 shows
            // as 09:00:00 after the yyyy-MM-dd date.
            string beginTime = string.Format("{0:00}:00:00", netEventInfo.beginHour);
            string endTime = string.Format("{0:00}:00:00", netEventInfo.endHour);
            m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}",
                netEventInfo.beginDate.ToString("yyyy-MM-dd"),
                beginTime,
                netEventInfo.endDate.ToString("yyyy-MM-dd"),
                endTime);
        }
        
        if(m_AttributeDayEvent != null)
        { 
            m_AttributeDayEvent.SetToDay();     
        }
    }
    //---------------------------------------------------------
    public void OnClick_Shotcut()
    {
        if (NSession.sm_Session && NManagerBase.sm_BaseInstance)
        {
            NShopInven.sm_Instance.TrySummonShopPage = NShopPage.ShopPage_CardLottery;
            NSession.sm_Session.ToSceneStage = NSceneStage.SceneStage_SummonShop;
            NManagerBase.sm_BaseInstance.LoadToSceneStage();
		}
		
		// The dialog is closed even when the scene change was skipped.
		if (NEventDlg.sm_Instance != null)
		{
			NEventDlg.sm_Instance.OnClick_Close();
		}
    }
	//---------------------------------------------------------
}

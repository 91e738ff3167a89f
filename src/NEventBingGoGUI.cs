/*
 * Bingo entry on the event page. Start stores the enabled bingo event, shows its period, and
 * lights the new mark when a bingo completion is still pending. The shortcut opens the bingo
 * dialog.
 */
using UnityEngine;

public class NEventBingGoGui : NEventPage
{
    public UILabel m_TxEventTime;
    public GameObject m_NewMark;

    void Start()
    {
        bool flag = true;
        NetEventInfo eventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.BingoGame);
        m_EventInfo = eventInfo;

        if (eventInfo != null && m_TxEventTime != null)
        {			
			string bhour = string.Format("{0:00}:00:00", eventInfo.beginHour );
			string ehour = string.Format("{0:00}:00:00", eventInfo.endHour );

            m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}", 
                                               eventInfo.beginDate.ToString("yyyy-MM-dd"), bhour,
                                               eventInfo.endDate.ToString("yyyy-MM-dd"), ehour);
        }

        if (m_NewMark != null)
        {
            // The mark shows only when the achievement inventory exists and reports a remaining
            // bingo completion.
            bool result = (NAchieveInven.sm_Instance != null && 
                NAchieveInven.sm_Instance.IsRemainBingGoComplete == flag);
            m_NewMark.SetActive(result);
        }
    }

    public void OnClick_Shotcut()
    {
        // The dialog is pushed only when none exists; the dialog sets its static instance in Awake
        // and clears it in OnDestroy.
        if (NEventBingGoDlg.sm_Instance == null && NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/event/NEventBingGoDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
}

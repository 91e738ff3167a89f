/*
 * Shows the full week of the WeekAttribute event. On Start it prints the event period and fills
 * seven day widgets from the event's even-numbered Data fields, slot 0 for Monday through slot 6
 * for Sunday, which matches the mapping used for today's attribute. With no enabled event, nothing
 * is updated.
 */
using UnityEngine;
using System.Collections.Generic;

public class NEventWeekAttributeTableGui : NGuiBase 
{
    public UILabel m_TxEventTime = null;
    public List<NEventWeekAttributeDayGui> m_DayGuis = null;

    //-----------------------------------------------------------------------
    protected override void Start()
    {
        // Base setup runs before the widgets are filled.
        base.Start();

        UpdateGui();
    }
    //-----------------------------------------------------------------------
    public void UpdateGui()
    {
        NetEventInfo netEventInfo = NEventInven.sm_Instance.GetEnableEvent(NEventType.WeekAttribute);
        if(netEventInfo == null)
        {
            return;
        }

        if (m_TxEventTime != null)
        {
            string beginTime = string.Format("{0:00}:00:00", netEventInfo.beginHour);
            string endTime = string.Format("{0:00}:00:00", netEventInfo.endHour);
            m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}",
                netEventInfo.beginDate.ToString("yyyy-MM-dd"),
                beginTime,
                netEventInfo.endDate.ToString("yyyy-MM-dd"),
                endTime);
        }

        SetDayGui(0, netEventInfo.Data2);
        SetDayGui(1, netEventInfo.Data4);
        SetDayGui(2, netEventInfo.Data6);
        SetDayGui(3, netEventInfo.Data8);
        SetDayGui(4, netEventInfo.Data10);
        SetDayGui(5, netEventInfo.Data12);
        SetDayGui(6, netEventInfo.Data14);
    }

    //-----------------------------------------------------------------------
    private void SetDayGui(int array_index,int att)
    {
        // A missing list, too few entries or a null entry skips that slot, so a prefab with fewer
        // than seven widgets still fills the ones it has.
        if (m_DayGuis == null || array_index >= m_DayGuis.Count || m_DayGuis[array_index] == null)
        {
            return;
        }

        m_DayGuis[array_index].UpdateGui((NAttribute)att);
    }
}

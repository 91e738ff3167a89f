/*
 * Supplies event-specific data to a time-view base class. SetTimeData fetches the currently
 * enabled NetEventInfo for m_EventType, and the overridden properties then read it. Remaind gives
 * the time left until the event's end, IsAlive reports whether the event is still enabled, and
 * DetailMessage lists the event's bonus percentages. Until SetTimeData has found an event, the
 * properties fall back to TimeSpan.MinValue, false and an empty string.
 */
using UnityEngine;
using System;

public class NEventTimeViewGui : NTimeViewGui
{
    /// <summary>
    /// Set on the component. With None, SetTimeData does nothing and Remaind returns the sentinel.
    /// </summary>
    public NEventType m_EventType = NEventType.None;
    private NetEventInfo m_EventInfo = null;
    //--------------------------------------------------------------
    protected override TimeSpan Remaind 
    {
        get
        { 
            // TimeSpan.MinValue marks "no countdown" both here and when the end has already
            // passed, so callers never receive a zero or negative span.
            if(m_EventType == NEventType.None || m_EventInfo == null)
            {
                 return TimeSpan.MinValue;
            }

            // Falls back to the device clock only when there is no session.
            DateTime serverTime = (NSession.sm_Session != null) ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            DateTime endDateTime = NEventInven.GetEndDateTime(m_EventInfo);

            if (endDateTime > serverTime)
            {
                return endDateTime - serverTime; 
            }

            return TimeSpan.MinValue;
        }
    }
    //--------------------------------------------------------------
    protected override bool IsAlive
    {
        get
        {
            if (m_EventInfo != null && NEventInven.IsEnable(m_EventInfo)) 
            {
                return true;
            }

            return false;
        }
    }
    //--------------------------------------------------------------
    public override string DetailMessage
    {
        get
        {
            if(m_EventInfo == null)
            {
                return string.Empty;
            }

            string messgae = string.Empty;

            // Each of Data1 to Data5 adds one line only when it is positive, and lines are joined
            // by newlines. Example: Data1 0, Data2 20 and Data3 10 give the item label plus "
            // +20%", then a newline, then the gold label plus " +10%".
            if(m_EventInfo.Data1 > 0)
            {
                int heroDropRate = m_EventInfo.Data1;
                string label = NUtil.Localize("Event_Bf_HeroDropRate");
                messgae = string.Format("{0} +{1}%",label,heroDropRate);
            }

            if(m_EventInfo.Data2 > 0)
            {
                int itemDropRate = m_EventInfo.Data2;
                string label = NUtil.Localize("Event_Bf_ItemDropRate");
                messgae = string.IsNullOrEmpty(messgae) ? string.Format("{0} +{1}%", label, itemDropRate) : string.Format("{0}\n{1} +{2}%", messgae,label, itemDropRate);
            }

            if(m_EventInfo.Data3 > 0)
            {
                int goldDropRate = m_EventInfo.Data3;
                string label = NUtil.Localize("Event_Bf_GoldDropRate");
                messgae = string.IsNullOrEmpty(messgae) ? string.Format("{0} +{1}%", label, goldDropRate) : string.Format("{0}\n{1} +{2}%", messgae,label, goldDropRate);
            }

            if(m_EventInfo.Data4 > 0)
            {
                int accountExpRate = m_EventInfo.Data4;
                string label = NUtil.Localize("Event_Bf_AccountExpRate");
                messgae = string.IsNullOrEmpty(messgae) ? string.Format("{0} +{1}%", label, accountExpRate) : string.Format("{0}\n{1} +{2}%", messgae,label, accountExpRate);
            }

            if(m_EventInfo.Data5 > 0)
            {
                int heroExpRate = m_EventInfo.Data5;
                string label = NUtil.Localize("Event_Bf_HeroExpRate");
                messgae = string.IsNullOrEmpty(messgae) ? string.Format("{0} +{1}%", label, heroExpRate) : string.Format("{0}\n{1} +{2}%", messgae,label, heroExpRate);
            }

            return messgae;    

        }
    }
    //--------------------------------------------------------------
    public override void SetTimeData()
    {
        // Leaves m_EventInfo as it was when the inventory or event type is missing. GetEnableEvent
        // may still return null, which the properties handle.
        if(NEventInven.sm_Instance != null && m_EventType != NEventType.None)
        {
            m_EventInfo = NEventInven.sm_Instance.GetEnableEvent(m_EventType);                        
        }
    }
    //--------------------------------------------------------------
}

/*
 * Shows one weekday's bonus attribute as an icon plus localized text. SetToDay picks today's
 * attribute from the enabled WeekAttribute event using server time and passes it to UpdateGui. The
 * table view also calls UpdateGui directly for each weekday slot, and OnClick_OpenTable opens that
 * table as a dialog.
 */
using UnityEngine;
using System;

public class NEventWeekAttributeDayGui : MonoBehaviour 
{
    public UITable m_Table = null;
    public UISprite m_spAttribute = null;    
    public UILabel m_lbAttribute = null;

    //-----------------------------------------------------------------------
    void Start()
    {

    }
    //-----------------------------------------------------------------------
    public void UpdateGui(NAttribute attribute)
    {
        // With NAttribute.None, the label shows "-" and the empty sprite name hides the icon.
        // Otherwise the enum name builds the localization keys and the sprite name: an attribute
        // named X gives keys Color_Attribute_X and Label_Attribute_X and sprite elemental_X. The
        // color text is prefixed to the label and inserted into the Event_WeekAttribute_Today
        // format.
        string attrbuteText = "-";
        string spriteName = string.Empty;
        if(attribute != NAttribute.None)
        {
            string color = NUtil.Localize( string.Format("Color_Attribute_{0}",attribute.ToString()) );
            string label = NUtil.Localize( string.Format("Label_Attribute_{0}",attribute.ToString()) );
            string todayLabel = string.Format("{0}{1}", color,label);
            attrbuteText = string.Format(NUtil.Localize("Event_WeekAttribute_Today"), todayLabel);
            spriteName = string.Format("elemental_{0}",attribute.ToString());
        }

        if(m_spAttribute != null)
        {
            m_spAttribute.gameObject.SetActive(string.IsNullOrEmpty(spriteName) == false);
            m_spAttribute.spriteName = spriteName;
        }

        if(m_lbAttribute != null)
        {
            m_lbAttribute.text = attrbuteText;
        }

        // Runs last so the table lays out with the updated label text and icon visibility.
        if (m_Table != null)
        {
            m_Table.Reposition();
        }
    }
    //-----------------------------------------------------------------------
    public void SetToDay()
    {
        // Stays 0 when no event is enabled and is then cast to NAttribute unchanged.
        int useableAttribute = 0;

        NetEventInfo netEventInfo = NEventInven.sm_Instance != null ? NEventInven.sm_Instance.GetEnableEvent(NEventType.WeekAttribute) : null;
        if (netEventInfo != null)
        {
            DateTime serverTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;

            // Only even-numbered Data fields hold attributes, from Monday in Data2 through Sunday
            // in Data14. The weekly table uses the same mapping.
            switch (serverTime.DayOfWeek)
            {
                case DayOfWeek.Monday: useableAttribute = netEventInfo.Data2; break;
                case DayOfWeek.Tuesday: useableAttribute = netEventInfo.Data4; break;
                case DayOfWeek.Wednesday: useableAttribute = netEventInfo.Data6; break;
                case DayOfWeek.Thursday: useableAttribute = netEventInfo.Data8; break;
                case DayOfWeek.Friday: useableAttribute = netEventInfo.Data10; break;
                case DayOfWeek.Saturday: useableAttribute = netEventInfo.Data12; break;
                case DayOfWeek.Sunday: useableAttribute = netEventInfo.Data14; break;
            }
        }

        UpdateGui((NAttribute)useableAttribute);

    }
    //-----------------------------------------------------------------------
    public void OnClick_OpenTable()
    {
        if (NManagerBase.sm_BaseInstance != null)
        {
            NManagerBase.sm_BaseInstance.PushDialog("bundle/gui/event/NEventWeekAttributeTableGui.prefab", GameLoad.CachingType.Mortality_LoadStep);            
        }
    }
}

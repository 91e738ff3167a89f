/*
 * Extends the top menu's wealth refresh by working out the daily count text and the time left
 * until the next day begins.
 */
using System;
using UnityEngine;

public class NPanelDailyTopMenu : NPanelTopMenu
{
    public override void UpdateWealtInfo()
    {
        base.UpdateWealtInfo();

        bool bInfinite = true;
        string strDaily = string.Empty;
        string strDailyRefesh = string.Empty;

        if (NUserInstance.sm_Instance != null)
        {
            uint uiDailyCount = NUserInstance.sm_Instance.Daily;
            // A nonzero count is shown on its own; a zero count is shown against the maximum, as 0
            // followed by "/" and DAILY_CNT_MAX.
            if (uiDailyCount > 0)
            {
                bInfinite = false;
                strDaily = string.Format("{0}", uiDailyCount);
            }
            else
            {
                strDaily = string.Format("{0}/{1}", uiDailyCount, NConstantsCS.WealthDefine.DAILY_CNT_MAX);

            }

            // Server time is used when a session exists. For example, 22:30 leaves a span of 1:30
            // until midnight.
            System.DateTime kNow = System.DateTime.Now;
            if (NSession.sm_Session)
            {
                kNow = NSession.sm_Session.GetServerTimeNow();
            }

            System.DateTime otherDay = kNow.Date.AddDays(1);

            System.TimeSpan farast = otherDay - kNow;
            strDailyRefesh = NEncoder.TimeToString(farast);
        }

        if (m_Skull)
        {
        }
    }
}

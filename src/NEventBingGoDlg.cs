/*
 * Bingo event dialog that registers itself as the static instance from Awake until OnDestroy. On
 * Start it prints the enabled bingo event's period and binds each bingo cell to its achievement.
 * If no bingo event is enabled, neither the time label nor the cells are updated.
 */
using UnityEngine;

public class NEventBingGoDlg : NGuiBase 
{
    public static NEventBingGoDlg sm_Instance = null;

    public UILabel m_TxEventTime;
    public NAchieveBinggoObjGui[] m_BinggoObjs;

    protected void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        UpdateGui();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    public void UpdateGui()
    {
        NetEventInfo eventInfo = NEventInven.sm_Instance != null ? NEventInven.sm_Instance.GetEnableEvent(NEventType.BingoGame) : null;
        if (eventInfo == null)
            return;

        if (m_TxEventTime != null)
        {
            // Hours are shown as two-digit whole hours; for example, beginHour 9 gives "09:00:00".
            string bhour = string.Format("{0:00}:00:00", eventInfo.beginHour);
            string ehour = string.Format("{0:00}:00:00", eventInfo.endHour);

            m_TxEventTime.text = string.Format("{0} {1} ~ {2} {3}",
                                                eventInfo.beginDate.ToString("yyyy-MM-dd"), bhour,
                                                eventInfo.endDate.ToString("yyyy-MM-dd"), ehour);
        }

        UpdateBinggos();
    }

    public void UpdateBinggos()
    {
        if (m_BinggoObjs == null)
            return;

        for (int i = 0; i < m_BinggoObjs.Length; ++i)
        {
            NAchieveBinggoObjGui pBinggoObj = m_BinggoObjs[i];
            if (pBinggoObj == null)
                continue;

            // Each cell is tied to the achievement whose index it holds. Cells without a matching
            // achievement are skipped and keep their previous state.
            NAchieveInven.AchieveInstance pAchieveUnit = NAchieveInven.sm_Instance.FindAchieveInstances(pBinggoObj.m_TargetAchieveIndex);
            if (pAchieveUnit == null)
                continue;

            pBinggoObj.Unit = pAchieveUnit;
            pBinggoObj.UpdateGui();
        }
    }

    void Update()
    {
    }
}

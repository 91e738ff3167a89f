/*
 * Keeps a set of NTimeViewGui views refreshed every frame, which also lets hidden views reappear
 * when their data comes alive. Clicking a view toggles a tooltip with that view's detail message.
 */
using UnityEngine;

/// <summary>
/// 남은시간 표시용 GUI List
/// </summary>
public class NTimeViewListGui : MonoBehaviour {
    public NTimeViewGui[] m_TimeViewGuis;

    public Vector3 m_Offset = Vector3.zero;

    void Start()
    {
        if (m_TimeViewGuis == null || m_TimeViewGuis.Length == 0)
        {
            // GetComponentsInChildren skips inactive objects by default, so views already hidden
            // at Start are not collected.
            m_TimeViewGuis = this.GetComponentsInChildren<NTimeViewGui>();
        }
    }

    void Update()
    {
        UpdateData();
    }

    /// <summary>
    /// 전체 데이터 갱신
    /// </summary>
    public void UpdateData()
    {
        if (m_TimeViewGuis == null)
            return;

        for (int i = 0; i < m_TimeViewGuis.Length; ++i)
        {
            if (m_TimeViewGuis[i] == null)
                continue;

            m_TimeViewGuis[i].RefreshTimeData();
        }
    }

    /// <summary>
    /// 선택시 상세 정보 창 오픈
    /// </summary>
    /// <param name="timeview"></param>
    public void OnClick_Detail(NTimeViewGui timeview)
    {
        if (timeview == null)
            return;

        // Clicking the view that already owns the open tooltip closes it. Any other click opens
        // the tooltip at that view, shifted by m_Offset.
        if (NToolTipGui.sm_Instance != null &&
            NToolTipGui.sm_Instance.mEventRoot == timeview.gameObject)
        {
            NToolTipGui.CloseToolTip();
        }
        else
        {
            NToolTipGui.OpenToolTip(timeview.DetailMessage, timeview.gameObject, m_Offset, true);
        }
    }
}

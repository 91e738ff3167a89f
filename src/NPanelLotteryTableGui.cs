/*
 * Builds the lottery odds table from the m_LotteryNotices array. On Start, each entry gets a row:
 * an inactive NLotteryNoticeInfoGui child already in the grid is reused, or a new one is made from
 * m_Prefab. The row receives the entry through Info and draws it on its own next Update.
 * Afterwards the grid is repositioned and the scroll view reset.
 */
using System;
using UnityEngine;

public class NPanelLotteryTableGui : NGuiBase
{
    #region 서브 클래스
    /// <summary>
    /// LotteryNotice holds the data for one table row. isLine turns the row into a separator with
    /// no text, and each text field has its own gradient top, gradient bottom and color.
    /// </summary>
    [Serializable]
    public class LotteryNotice
    {
        //!< @brief 선 하나 그려 지냐..?
        public bool isLine = false;

        //!< @brief 보상 아이템 이름
        public string i2 = string.Empty;
        public Color m_I2Top = Color.white;
        public Color m_I2Bottom = Color.white;
        public Color m_I2Override = Color.white;

        //!< @brief 보상 아이템 확률
        public string per = string.Empty;
        public Color m_PerTop = Color.white;
        public Color m_PerBottom = Color.white;
        public Color m_PerOverride = Color.white;
        
        //!< @brief 출력 하는 부분.
        public string marker = string.Empty;
        public Color m_MarkerTop = Color.white;
        public Color m_MarkerBottom = Color.white;
        public Color m_MarkerOverride = Color.white;
    }
    #endregion

    #region 변수
    //!< @brief lottery notice의 ui interface.
    public NPanelLotteryTableGui.LotteryNotice[] m_LotteryNotices = null;

    //!< @brief scroll view.
    public UIScrollView m_UIScrollView = null;

    public UIGrid m_UIGrid = null;

    public GameObject m_Prefab = null;
    
    public static NPanelLotteryTableGui sm_Instance;
    #endregion

    #region 함수
    private void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        //!< @brief compose ui
        if (m_LotteryNotices == null || m_UIGrid == null || m_Prefab == null)
        {
            return;
        }

        for (int i = 0; i < m_LotteryNotices.Length; ++i)
        {
            if (m_LotteryNotices[i] == null)
            {
                // A null entry ends Start with return rather than skipping ahead. The rows made
                // before it stay, but Reposition and ResetPosition do not run.
                return;
            }

            //!< @breif find from grid.
            GameObject child = NGuiBase.GetUnActiveChild<NLotteryNoticeInfoGui>(m_UIGrid.transform);
            if (child == null)
            {
                // A new child is made from the prefab only when no inactive row is left to reuse.
                child = NGuiBase.AddChild(m_UIGrid.gameObject, m_Prefab, false);
            }
            if (child == null)
            {
                continue;
            }

            NLotteryNoticeInfoGui info_component = child.GetComponent<NLotteryNoticeInfoGui>();
            if (info_component == null)
            {
                continue;
            }

            //!< @brief setting to child
            info_component.Info = m_LotteryNotices[i];
        }

        // The grid is laid out once after all rows exist, so new children are included.
        // ResetPosition then moves the scroll view back to its starting position.
        m_UIGrid.Reposition();
        if (m_UIScrollView)
        {
            m_UIScrollView.ResetPosition();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }
    #endregion
}

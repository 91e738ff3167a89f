/*
 * Renders one row of a lottery odds table from a LotteryNotice. Setting Info stores the entry and
 * raises a flag, and the next Update clears the flag and calls UpdateGui once. A separator entry
 * shows only the line object. Any other entry shows each of the marker, item name and percentage
 * labels only when its text is non-empty, copying that label's gradient and color from the entry.
 */
using UnityEngine;

public class NLotteryNoticeInfoGui : MonoBehaviour
{
    #region 변수
    //!< @brief Lottery 공지 임시 저장 하기.
    NPanelLotteryTableGui.LotteryNotice m_Info = null;

    public UILabel m_Marker = null;

    public UILabel m_Target = null;

    public UILabel m_Per = null;

    public GameObject m_Line = null;

    bool m_NeedUpdate = false;
    #endregion

    #region 프로퍼티
    public NPanelLotteryTableGui.LotteryNotice Info
    {
        set
        {
            m_Info = value;
            // The refresh waits for Update, so assigning Info several times within one frame
            // redraws the row only once.
            m_NeedUpdate = true;
        }
    }
    #endregion

    #region 함수
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(m_NeedUpdate == false)
        {
            return;
        }
        // The flag is cleared before redrawing, so only a later Info assignment triggers another
        // refresh.
        m_NeedUpdate = false;
        UpdateGui();
	}

    //!< @brief ui update를 한다.
    public void UpdateGui()
    {
        // With no entry stored, the labels keep whatever state they already had.
        if (m_Info == null)
        {
            return;
        }

        if (m_Line != null)
        {
            m_Line.SetActive(m_Info.isLine);
        }

        if (m_Marker != null)
        {
            // A separator row hides every text label, even when that label's text is filled in.
            bool new_active = !string.IsNullOrEmpty(m_Info.marker) && !m_Info.isLine;
            m_Marker.gameObject.SetActive(new_active);
            if (new_active == true)
            {
                m_Marker.text = m_Info.marker;
                m_Marker.gradientTop = m_Info.m_MarkerTop;
                m_Marker.gradientBottom = m_Info.m_MarkerBottom;
                m_Marker.color = m_Info.m_MarkerOverride;
            }
        }

        if (m_Target != null)
        {
            bool new_active = !string.IsNullOrEmpty(m_Info.i2) && !m_Info.isLine;
            m_Target.gameObject.SetActive(new_active);
            if (new_active == true)
            {
                // Only the item name is passed through NUtil.Localize; the marker and percentage
                // are shown exactly as stored.
                m_Target.text = NUtil.Localize(m_Info.i2);
                m_Target.gradientTop = m_Info.m_I2Top;
                m_Target.gradientBottom = m_Info.m_I2Bottom;
                m_Target.color = m_Info.m_I2Override;
            }
        }

        if (m_Per != null)
        {
            bool new_active = !string.IsNullOrEmpty(m_Info.per) && !m_Info.isLine;
            m_Per.gameObject.SetActive(new_active);
            if (new_active == true)
            {
                m_Per.text = m_Info.per;
                m_Per.gradientTop = m_Info.m_PerTop;
                m_Per.gradientBottom = m_Info.m_PerBottom;
                m_Per.color = m_Info.m_PerOverride;
            }
        }
    }
    #endregion
}

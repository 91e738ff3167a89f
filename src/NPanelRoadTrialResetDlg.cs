/*
 * Shows what the next road trial reset will cost and controls access to the reset confirmation.
 * Start hides both cost panels and then fills the dialog from the shared road trial info. While
 * initCount is below MAX_INIT_COUNT, it shows the red key panel. Once that limit is reached, it
 * shows the ruby panel, counting down over the combined key and ruby limit. The reset button is
 * dimmed once both limits are used up. OnClick_Reset checks the same combined limit, then the ruby
 * balance, and only then pushes the confirmation dialog; the reset itself is not requested here.
 */
using UnityEngine;
using LitJson;

public class NPanelRoadTrialResetDlg : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened dialog and
    /// is null after that one is destroyed.
    /// </summary>
    public static NPanelRoadTrialResetDlg sm_Instance = null;

    public GameObject m_RedKeyObj;
    public GameObject m_RubyObj;

    public UISprite m_SpBtnInit;
    public UILabel txRedKeyPrice;

    public UILabel txRedKeyInitCnt;

    public UILabel txRubyPrice;

    public UILabel txRubyInitCnt;

    void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();

        // Both panels are hidden first, so if the road trial info is missing and the update
        // returns early, neither cost panel is shown.
        if( m_RedKeyObj != null )
        {
            m_RedKeyObj.SetActive(false);
        }

        if( m_RubyObj != null )
        {
            m_RubyObj.SetActive(false);
        }


        UpdateRoadTrialResetDlg();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        sm_Instance = null;
    }

    void UpdateRoadTrialResetDlg()
    {
        if (NRoadTrialInven.sm_Instance == null || NRoadTrialInven.sm_Instance.RoadTrialInfo == null)
        {
            return;
        }

        // 루비 가격 갱신
        uint ruby = NConstantsCS.RoadTrialDefine.INIT_RUBY_NUM;
        // The ruby price label is filled in either phase, even though the ruby panel is only shown
        // once the key resets are used up.
        if (txRubyPrice != null)
        {
            txRubyPrice.text = string.Format("{0}", ruby);
        }

        // 초기화키 사용 회수 갱신
        if (NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount < NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT)
        {
            //초기화 키를 사용해야 한다
            if (m_RedKeyObj != null)
            {
                m_RedKeyObj.SetActive(true);
            }

            if (m_RubyObj != null)
            {
                m_RubyObj.SetActive(false);
            }

            // In the key phase only the key count is shown, so the denominator is MAX_INIT_COUNT
            // alone.
            int max_count = NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT;
            
            if( txRedKeyPrice != null )
            {
                txRedKeyPrice.text = "x 1";
            }
            
            if( txRedKeyInitCnt != null )
            {
                // Remaining key resets are MAX_INIT_COUNT minus initCount; for example, with a
                // limit of 3 and initCount 1 the label reads "2/3".
                txRedKeyInitCnt.text = string.Format("{0}/{1}", max_count - NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount, NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT);
            }
        }
        else if (NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount >= NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT)
        {
            //루비를 사용해야 한다
            if (m_RedKeyObj != null)
            {
                m_RedKeyObj.SetActive(false);
            }

            if( m_RubyObj != null )
            {
                m_RubyObj.SetActive(true);
            }

            // The ruby phase counts down over keys plus rubies together; for example, with 3 key
            // and 5 ruby resets and initCount 4, the label reads "4/8".
            int max_count = NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT;

            if (txRubyInitCnt != null)
            {
                txRubyInitCnt.text = string.Format("{0}/{1}", max_count - NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount, NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT);
            }
        }

        if( m_SpBtnInit != null )
        {
            // Dimming is only visual: clicks still reach OnClick_Reset, which checks this same
            // combined limit and shows the over-limit message.
            if (NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount >= NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT)
            {
                m_SpBtnInit.alpha = 0.5f;
            }
            else
            {
                m_SpBtnInit.alpha = 1.0f;
            }
        }
    }

    /// <summary>
    /// 초기화 버튼
    /// </summary>
    public void OnClick_Reset()
    {
        if (NRoadTrialInven.sm_Instance == null || NRoadTrialInven.sm_Instance.RoadTrialInfo == null)
        {
            return;
        }

        // Same combined limit that dims the button in UpdateRoadTrialResetDlg.
        if( NRoadTrialInven.sm_Instance.RoadTrialInfo.initCount >= NConstantsCS.RoadTrialDefine.MAX_INIT_COUNT + NConstantsCS.RoadTrialDefine.MAX_INIT_RUBY_COUNT )
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize( "ERROR_ROAD_TRIAL_INIT_OVER" ) );

            return;
        }


        // The ruby balance is checked against INIT_RUBY_NUM before the dialog opens, whichever
        // phase the count is in; on false this method stops without opening anything.
        if ( NUserInstance.CheckWealthBalance( WealthType.Ruby, ( int )NConstantsCS.RoadTrialDefine.INIT_RUBY_NUM ) == false )
        {
            return;
        }

        if ( NRoadTrialManager.sm_Instance != null )
        {
            // Nothing opens if the manager instance is null.
            NRoadTrialManager.sm_Instance.PushDialog("bundle/gui/roadTrial/NPanelRoadTrialResetConfirmDlg.prefab", GameLoad.CachingType.Mortality_LoadStep);
        }
    }
}

/*
 * Drives the invade start dialog, which shows either a random match target or a revenge target
 * taken from NInvadeInven.sm_Instance, depending on IsRevengeState. Start resets a 30-second
 * auto-cancel countdown and calls UpdateInvadeStartDlg, which picks the normal or revenge fill
 * routine; both go through ShowMatchInfo and rebuild the master card child. Update runs two timers
 * each frame: the 5-second search cooldown shown on the search label, and the auto-cancel
 * countdown, which only runs for a normal target that has match info. OnClick_StartInvade sends
 * the start request and closes; OnClick_Search starts a new search under the cooldown.
 */
using UnityEngine;

public class NPanelInvadeStartDlg : NGuiBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null whenever no dialog exists.
    /// </summary>
    public static NPanelInvadeStartDlg sm_Instance = null;

    public GameObject m_MasterParent = null;
    public GameObject m_MasterPrefab = null;
    /// <summary>
    /// The master card child built by the fill routines; each refresh destroys the previous one
    /// first, so at most one is kept.
    /// </summary>
    protected GameObject m_MasterGui = null;

    public GameObject m_MatchInfoObj = null;
    public GameObject m_NoneInfoObj = null;             // 상대를 찾지 않았을 경우

    public UISprite m_SpBtnMatchInfo = null;             // 유저 Thumb Image
    public UILabel m_TxUserName = null;                 // 유저 이름
    public UILabel m_TxUserLevel = null;                // 유저 레벨
    public UILabel m_TxGuildNameTag = null;
    public UILabel m_TxGuildName = null;                // 유저 Guild Name
    public UILabel m_TxGoldOreCount = null;             // 약탈 가능 정보

    public NInvadeTroopGui[] m_MatchTroopList = null;   // 팀 리스트

    public UIButton m_BtnSearch = null;
    public UILabel m_TxSearchPrice = null;              // 찾기 비용

    public UILabel m_lbResearchCount = null;

    /// <summary>
    /// Seconds left before the dialog cancels itself; it only decreases in Update while a normal
    /// match is shown.
    /// </summary>
    private float m_AutoDestoryCount = 0f;
    private const float AUTO_CANCLE_TIME = 30f;         // Random 상대를 찾지 않으면 자동 취소

    public UILabel m_lbCount = null;

    /// <summary>
    /// Seconds left on the search cooldown; zero means a new search may start.
    /// </summary>
    private float m_ResearchTime = 0f;
    private const float RESEARCH_DELAY_TIME = 5f;

    protected virtual void Awake()
    {
        sm_Instance = this;
    }

    protected override void Start()
    {
        base.Start();
        // The countdown must be full before the first Update, or a zero count would cancel at
        // once.
        ResetAutoCancleTime();
        UpdateInvadeStartDlg();
    }

    /// <summary>
    /// Sets the countdown back to the full 30 seconds.
    /// </summary>
    public void ResetAutoCancleTime()
    {
        m_AutoDestoryCount = AUTO_CANCLE_TIME;
    }

    private void Update()
    {
        // Cooldown display: with 4.3 seconds left, (int)(4.3 + 1) gives 5 and the label reads
        // "00:05"; the single "0" in the format fits because the value never goes above 5.
        if (m_ResearchTime > 0f)
        {
            string str = string.Empty;
            m_ResearchTime -= Time.deltaTime;
            if (m_ResearchTime > 0f)
            {
                str = string.Format("00:0{0}", (int)(m_ResearchTime + 1f));
            }
            else
            {
                // Clamping to zero ends the countdown branch, so later frames show the plain
                // search label.
                m_ResearchTime = 0f;
                str = NUtil.Localize("Label_Research");
            }
            if (m_lbResearchCount != null)
                m_lbResearchCount.text = str;
        }
        else if (m_lbResearchCount != null)
            m_lbResearchCount.text = NUtil.Localize("Label_Research");

        bool isRevenge1 = false;
        bool existMatchInfo = false;
        if (NInvadeInven.sm_Instance != null)
        {
            isRevenge1 = NInvadeInven.sm_Instance.IsRevengeState;
            existMatchInfo = (NInvadeInven.sm_Instance.InvadeTargetInfo != null) && NInvadeInven.sm_Instance.InvadeTargetInfo.ExistMatchInfo();
        }

        // In revenge mode, or with no target, the countdown pauses and its label is blanked, but
        // m_AutoDestoryCount keeps its value.
        if (isRevenge1 || !existMatchInfo)
        {
            if (m_lbCount != null)
                m_lbCount.text = string.Empty;

            return;
        }

        m_AutoDestoryCount -= Time.deltaTime;
        if (m_lbCount != null)
            m_lbCount.text = string.Format("{0}", (int)m_AutoDestoryCount);

        if (m_AutoDestoryCount <= 0f)
        {
            // When the count reaches zero, the user is told that the match was cancelled, and then
            // the dialog closes.
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Invade_MatchAutoCancle"), 
                null, string.Empty);

            // 30초가 되었을 경우 자동으로 취소 시킴.
            OnClick_Close();
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        sm_Instance = null;
    }

    public void UpdateInvadeStartDlg()
    {
        // 복수 정보 체크
        bool isRevenge = NInvadeInven.sm_Instance.IsRevengeState;
        // Chooses the fill routine from the revenge flag; both share the same labels and widgets.
        if (!isRevenge)
        {
            // 노말 일 경우...
            UpdateInvadeStartNormal();
        }
        else
        {
            // 복수 정보 일 경우...
            UpdateInvadeStartRevenge();
        }
    }

    #region -- Normal Func --

    private void UpdateInvadeStartNormal()
    {
        // 찾기 Dlg 를 불러왔을 경우 랜덤인 정보를 보여줌...( 없으면 None 표시 )
        bool existMatchInfo = false;
        if ((NInvadeInven.sm_Instance != null) && (NInvadeInven.sm_Instance.InvadeTargetInfo != null) 
            && NInvadeInven.sm_Instance.InvadeTargetInfo.ExistMatchInfo())
        {
            existMatchInfo = true;
        }

        ShowMatchInfo(existMatchInfo);
        // Without a target, the thumbnail stays visible but is dimmed to half alpha.
        if (m_SpBtnMatchInfo != null)
            m_SpBtnMatchInfo.alpha = (existMatchInfo == true) ? 1f : 0.5f;

        if (existMatchInfo == false)
            return;         // 매치정보가 없으면 표시 안함.

        // 유저 이름
        if (m_TxUserName != null)
            m_TxUserName.text = NInvadeInven.sm_Instance.InvadeTargetInfo.m_Nick_name;

        // 유저 레벨
        if (m_TxUserLevel)
        {
            m_TxUserLevel.alignment = NGUIText.Alignment.Center;
            // The level is computed from the target's experience value through NDataManager; the
            // normal view centres it, and the revenge view aligns it left.
            m_TxUserLevel.text = string.Format("Lv.{0}", NDataManager.GetUserLevel((int)NInvadeInven.sm_Instance.InvadeTargetInfo.m_UserExp));
        }
        
        // 길드 이름
        string guildName = NInvadeInven.sm_Instance.InvadeTargetInfo.m_Guild_name;
        if (m_TxGuildNameTag != null)
            m_TxGuildNameTag.gameObject.SetActive(!string.IsNullOrEmpty(guildName));
        if (m_TxGuildName)
            m_TxGuildName.text = guildName;

        // 광석 갯수
        if (m_TxGoldOreCount)
            m_TxGoldOreCount.text = NInvadeInven.sm_Instance.InvadeTargetInfo.m_GoldOreCount.ToString();

        // 팀 리스트 정보 보기 - 형변환 처리 TroopNo
        if (m_MatchTroopList != null)
        {
            // Each slot i shows troop number i + 1, so element 0 maps to the first troop.
            for (int i = 0; i < m_MatchTroopList.Length; ++i)
            {
                if (m_MatchTroopList[i] != null)
                    m_MatchTroopList[i].UpdateInvadeTroopGui(NInvadeInven.sm_Instance.InvadeTargetInfo.m_TroopDic,
                                                                (NTroopsNo)(i + 1), true);
            }
        }

        // 마스터 정보 뿌리기
        // 기존 마스터가 있다면 삭제
        if (m_MasterParent != null && m_MasterPrefab != null && NInvadeInven.sm_Instance.InvadeTargetInfo.m_MasterInst != null)
        {
            if (m_MasterGui != null)
            {
                // The old master card is removed before the new one is added, so repeated
                // refreshes do not stack children.
                Destroy(m_MasterGui);
                m_MasterGui = null;
            }

            m_MasterGui = AddChild(m_MasterParent, m_MasterPrefab, false);
            if (m_MasterGui != null)
            {
                NUpdateCardInstInfo cardInfo = m_MasterGui.GetComponent<NUpdateCardInstInfo>();
                if (cardInfo)
                {
                    cardInfo.Card_Inst = NInvadeInven.sm_Instance.InvadeTargetInfo.m_MasterInst;
                }

                // 현재만 Touch 처리해서 적,제군 카드 정보를 보여 줌..
                BoxCollider bc = m_MasterGui.GetComponent<BoxCollider>();
                if (bc != null)
                    bc.enabled = false;         // 임시 처리
            }
        }
    }

    #endregion

    #region -- Revenge Func --

    /// <summary>
    /// Mirrors UpdateInvadeStartNormal but reads InvadeRevengeInfo.
    /// </summary>
    private void UpdateInvadeStartRevenge()
    {
        // 약탈당한 사람의 복수 정보를 뿌림
        bool existMatchInfo = false;
        if ((NInvadeInven.sm_Instance != null) && (NInvadeInven.sm_Instance.InvadeRevengeInfo != null) 
            && NInvadeInven.sm_Instance.InvadeRevengeInfo.ExistMatchInfo())
        {
            existMatchInfo = true;
        }

        ShowMatchInfo(existMatchInfo);
        if (m_SpBtnMatchInfo != null)
            m_SpBtnMatchInfo.alpha = (existMatchInfo == true) ? 1f : 0.5f;

        if (existMatchInfo == false)
            return;         // 매치 정보가 없으면 표시 안함.

        if (m_TxUserName != null)
            m_TxUserName.text = NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Nick_name;

        if (m_TxUserLevel)
        {
            m_TxUserLevel.alignment = NGUIText.Alignment.Left;
            m_TxUserLevel.text = string.Format("Lv.{0}", NDataManager.GetUserLevel((int)NInvadeInven.sm_Instance.InvadeRevengeInfo.m_UserExp));
        }
        
        if (m_TxGuildNameTag != null)
            m_TxGuildNameTag.gameObject.SetActive(true);
        if (m_TxGuildName)
            m_TxGuildName.text = NInvadeInven.sm_Instance.InvadeRevengeInfo.m_Guild_name;

        if (m_TxGoldOreCount)
            m_TxGoldOreCount.text = NInvadeInven.sm_Instance.InvadeRevengeInfo.m_GoldOreCount.ToString();

        // 팀 리스트 정보 보기 - 형변환 처리 TroopNo
        if (m_MatchTroopList != null)
        {
            for (int i = 0; i < m_MatchTroopList.Length; ++i)
            {
                if (m_MatchTroopList[i] != null)
                    m_MatchTroopList[i].UpdateInvadeTroopGui(NInvadeInven.sm_Instance.InvadeRevengeInfo.m_TroopDic,
                                                                (NTroopsNo)(i + 1), true);
            }
        }

        // 마스터 정보 뿌리기
        // 기존 마스터가 있다면 삭제
        if (m_MasterParent != null && m_MasterPrefab != null && NInvadeInven.sm_Instance.InvadeRevengeInfo.m_MasterInst != null)
        {
            if (m_MasterGui != null)
            {
                Destroy(m_MasterGui);
                m_MasterGui = null;
            }

            m_MasterGui = AddChild(m_MasterParent, m_MasterPrefab, false);
            if (m_MasterGui != null)
            {
                NUpdateCardInstInfo cardInfo = m_MasterGui.GetComponent<NUpdateCardInstInfo>();
                if (cardInfo)
                {
                    cardInfo.Card_Inst = NInvadeInven.sm_Instance.InvadeRevengeInfo.m_MasterInst;
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Switches between the match panel and the "no match" panel, then sets the search button for
    /// the current mode.
    /// </summary>
    private void ShowMatchInfo(bool show)
    {
        if (m_MatchInfoObj != null)
            m_MatchInfoObj.SetActive(show);
        if (m_NoneInfoObj != null)
            m_NoneInfoObj.SetActive(!show);

        // 복수 상태에서는 찾기 버튼 사용 불가
        if (m_BtnSearch != null)
        {
            bool isRevenge = NInvadeInven.sm_Instance.IsRevengeState;
            // Both the enabled flag and the visual state are set, so the button neither reacts nor
            // looks active in revenge mode.
            m_BtnSearch.enabled = !isRevenge;
            if (isRevenge)
                m_BtnSearch.state = UIButtonColor.State.Disabled;
            else
                m_BtnSearch.state = UIButtonColor.State.Normal;
        }
    }

    public void OnClick_StartInvade()
    {
        bool isRevenge = NInvadeInven.sm_Instance.IsRevengeState;
        bool existMatchInfo = false;

        // Checks whichever target matches the current mode; without one, a notice is shown and the
        // dialog stays open.
        if (!isRevenge)
        {
            if ((NInvadeInven.sm_Instance != null) && NInvadeInven.sm_Instance.InvadeTargetInfo.ExistMatchInfo())
                existMatchInfo = true;
        }
        else
        {
            if ((NInvadeInven.sm_Instance != null) && NInvadeInven.sm_Instance.InvadeRevengeInfo.ExistMatchInfo())
                existMatchInfo = true;
        }

        if (existMatchInfo == false)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Message_Invade_NeedFindMatch"),
                                         null, string.Empty);
            return;
        }

        // The start request goes through the stage instance, and then the dialog closes.
        if (NStageInstance.sm_Instance)
            NStageInstance.sm_Instance.SendStartInvadeGame();

        OnClick_Close();
    }

    public void OnClick_Search()
    {
        InvadeFindMatch();
    }

    public void InvadeFindMatch()
    {
        // Clicks during the 5-second cooldown are ignored; the cooldown starts before the request
        // is sent.
        if (m_ResearchTime > 0)
            return;
        m_ResearchTime = RESEARCH_DELAY_TIME;

        // The stored target is cleared before the search coroutine runs on the session object.
        if (NInvadeInven.sm_Instance != null)
            NInvadeInven.sm_Instance.InvadeTargetInfo.Clear();

        // Process...
        if (NSession.sm_Session)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_InvadeFindMatch(false));
    }
}

/*
 * Lets the player pledge gold and ruby to shorten a guild skill's research. Setting GuildSkillInfo
 * re-checks the current pledge and redraws the labels, icon and caption. The up, down and max
 * buttons all go through ProcessAsisstWealth, which checks the balance and refuses a pledge that
 * would cover all remaining time before storing m_Gold and m_Ruby. Update, once per unscaled
 * second, redraws remaining time and research progress and closes the dialog when too little time
 * is left. The assist button sends the skill, level and amounts to the session and closes.
 */
using UnityEngine;

public class NPanelGuildSkillAssistDlg : NGuiBase
{
    public static NPanelGuildSkillAssistDlg sm_Instance;

    protected NetGuildSkillInfo m_GuildSkillInfo;
	public NetGuildSkillInfo	GuildSkillInfo
	{
		get { return m_GuildSkillInfo; }
		set { m_GuildSkillInfo = value; UpdateGuildSkillAssistDlg(); }
	}

    public UISprite m_SkillPic;
    public UILabel m_TxCaption;

    public UILabel m_TxGold;
    public UILabel m_TxRuby;


    public UILabel m_TxReduceTime;

    public UISlider m_SlLapProgress;
    public UILabel m_TxProc;
    /// <summary>
    /// Starts at 1 in Start so the first Update already passes the one-second check and draws at
    /// once.
    /// </summary>
    protected float m_ProcTime;

    protected int m_Gold;
    protected int m_Ruby;

	/// <summary>
	/// Uses server time when a session exists, else the local clock; the span turns negative after
	/// the research date.
	/// </summary>
	private System.TimeSpan RemainTimer
	{
		get {
			System.DateTime tBaseDate = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
			return m_GuildSkillInfo.skillResearchDate - tBaseDate;
		}
	}
	
	private int TimeToGold
	{
		get {
				int iAsGold = (int)RemainTimer.TotalMinutes
                        * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;

				//기본비는 1G
				iAsGold -= iAsGold % (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD;
				return iAsGold;
			}
	}
	private int TimeToRuby
	{
		get {
				int iAsRuby = (int)RemainTimer.TotalMinutes
                            * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;

				//기본 비는 1R
				iAsRuby -= iAsRuby % (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY;
				return iAsRuby;
			}
	}

	/// <summary>
	/// Whole remaining minutes less the minutes the current pledge buys. With 120 minutes left and
	/// gold and ruby buying 30 and 10 minutes, it gives 80.
	/// </summary>
	private int Redude_RemainTime
	{
		get
		{
			int iRedudeMin = 0;
            iRedudeMin += m_Gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
            iRedudeMin += m_Ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
			return (int)RemainTimer.TotalMinutes - iRedudeMin;
		}
	}

    private void Awake()
	{
		sm_Instance = this;
	}

	protected override void Start()
	{
		m_ProcTime = 1.0f;
    }

	protected override void OnDestroy()
	{
		base.OnDestroy();
		sm_Instance = null;
    }

	private void Update()
	{
		if(null == m_GuildSkillInfo)
			return;

		// Timing and the close check run only while the progress slider's object is active.
		if(m_SlLapProgress != null && m_SlLapProgress.gameObject.active == true)
		{
			m_ProcTime += Time.unscaledDeltaTime;
			if(m_ProcTime >= 1.0f)
			{
				m_ProcTime = 0;
				System.DateTime tBaseDate = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
				System.TimeSpan iRemainTimeSpan = m_GuildSkillInfo.skillResearchDate - tBaseDate;

				if(m_TxProc)
				{
					m_TxProc.text = NUtil.GetTimeString(iRemainTimeSpan);
				}
				
				// This also fires on the first draw, so a dialog opened with too little time
				// closes almost at once.
				if(iRemainTimeSpan.TotalMinutes <= NConstantsCS.GuildLaboratory.ASSIST_ABLE_MIN)
				{
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Guild_Assist_Impossible"));
					OnClick_Close();
					return;
				}

				// Progress is elapsed over duration, with start equal to the research end minus
				// the next level's research minutes. For a 60-minute research with 15 minutes
				// left, 45 minutes have passed and the slider shows 0.75.
				int iResearchLv = m_GuildSkillInfo.skillLevel + 1;
				int iResearchSkillMin = NGuildInven.GetResearch_SkillMin(iResearchLv);

                //연구 시작 = 연구 종료시간 - 연구진행시간
                System.DateTime tBeginResearchDate = m_GuildSkillInfo.skillResearchDate.Subtract(new System.TimeSpan(0, iResearchSkillMin, 0));
                
                //현재 연구 경과 시간 = 현재 시간 - 연구 시작시간
				System.TimeSpan tElapsedResearchTime = tBaseDate - tBeginResearchDate;



				double dProgress = (double)tElapsedResearchTime.TotalMinutes / (double)iResearchSkillMin;

				m_SlLapProgress.value = Mathf.Clamp((float)dProgress, 0.0f, 1.0f);
			}
		}
	}

    /// <summary>
    /// ProcessAsisstWealth(0, 0) re-applies the stored amounts rather than clearing them; if it
    /// refuses, they and their labels stay as before.
    /// </summary>
    private void UpdateGuildSkillAssistDlg()
    {
        ProcessAsisstWealth(0, 0);
		UpdateRemainTime();

		if (m_GuildSkillInfo == null)
			return;

        NGuildSkillData skillData = NDataManager.sm_Instance.FindGuildSkillData((int)m_GuildSkillInfo.skillSeq);
		if (skillData == null)
			return;

        if (m_SkillPic != null)
        {
            m_SkillPic.spriteName = NGuildInven.GetSkillSpriteName(skillData.m_GuildSkillType);
        }

        if (m_TxCaption != null)
        {
            m_TxCaption.text = NUtil.Localize(string.Format("LAB_SKILL_{0}", skillData.m_GuildSkillType.ToString()));
        }
    }

    /// <summary>
    /// Needs at least one base gold unit in balance. The affordable minutes, capped by
    /// Redude_RemainTime, are turned back into gold and rounded down to whole base units. If the
    /// rate were 10 and the base 100, with 2500 spare gold and 73 minutes left unbought, 73 minutes
    /// cost 730 and 700 is added.
    /// </summary>
    public void OnClick_GoldMax()
    {
        string sTitle = string.Empty;
        string sText  = string.Empty;

        int gold  = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD);
        if( !NUserInstance.CheckWealthBalance(WealthType.Gold, gold, out  sTitle, out  sText))
        {
            NOkMessageBox.OpenMessageBox(sTitle, sText);
            return;
        }

        long budget = 0;
        if (NUserInstance.sm_Instance != null)
            budget = NUserInstance.sm_Instance.Gold - m_Gold;
        long optimum = budget / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
        int rel = Redude_RemainTime;
        if (optimum < rel)
            rel = (int)optimum;
        int add = (( rel * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD) 
                    / (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD);
        if (0 >= add)
            return;


        int increse = add * (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD;

        ProcessAsisstWealth(increse, 0);


    }
    public void OnClick_GoldUp()
    {
        int increse = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD);

        ProcessAsisstWealth(increse, 0);

    }
    /// <summary>
    /// The negative step is clamped at zero inside ProcessAsisstWealth, so the pledge never goes
    /// below zero.
    /// </summary>
    public void OnClick_GoldDn()
    {
        int reduction = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD) * -1;

        ProcessAsisstWealth(reduction, 0);
    }
    /// <summary>
    /// Same steps as OnClick_GoldMax, using the ruby rate, base and balance.
    /// </summary>
    public void OnClick_RubyMax()
    {
        string sTitle = string.Empty;
        string sText = string.Empty;

        int ruby  = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY);
        if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, ruby, out  sTitle, out  sText))
        {
            NOkMessageBox.OpenMessageBox(sTitle, sText);
            return;
        }
        long budget = 0;
        if (NUserInstance.sm_Instance != null)
            budget = NUserInstance.sm_Instance.Ruby - m_Ruby;
        long optimum = budget / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
        int rel = Redude_RemainTime;
        if (optimum < rel)
            rel = (int)optimum;
        int add = ((rel * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY) 
                    / (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY);
        if (0 >= add)
            return;


        int increse = add * (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY;

        ProcessAsisstWealth(0, increse);
    }
    public void OnClick_RubyUp()
    {
        int increse = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY);

        ProcessAsisstWealth(0, increse);
    }
    public void OnClick_RubyDn()
    {
        int reduction = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY)* -1 ;

        ProcessAsisstWealth(0, reduction);
    }

    /// <summary>
    /// Adds the deltas to the stored amounts, clamps at zero and checks the balance against the
    /// totals, not just the delta. A pledge whose minutes reach or pass the remaining time is
    /// refused; for example, 60 minutes bought against 60 left fails. On any refusal nothing is
    /// stored and false is returned; the message box opens only when none is already shown.
    /// </summary>
    public bool ProcessAsisstWealth(int gold, int ruby)
    {
        string sTitle = string.Empty;
        string sText = string.Empty;

        int iMyGold = Mathf.Clamp(gold + m_Gold, 0, int.MaxValue);
        int iGoldReduceMins = iMyGold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, iMyGold, out  sTitle, out  sText))
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
            {
                NOkMessageBox.OpenMessageBox(sTitle, sText);
            }
            return false;
        }

        int iMyRuby = Mathf.Clamp(ruby + m_Ruby, 0, int.MaxValue);
        int iRubyReduceMins = iMyRuby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
        if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, iMyRuby, out  sTitle, out  sText))
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
            {
                NOkMessageBox.OpenMessageBox(sTitle, sText);
            }
            return false;
        }

        System.TimeSpan tTimeAlreadyReduced = new System.TimeSpan(0, iGoldReduceMins + iRubyReduceMins, 0);
        System.TimeSpan tMyRemainTimer = RemainTimer - new System.TimeSpan(0, iGoldReduceMins + iRubyReduceMins, 0);

        if (RemainTimer.TotalMinutes <= tTimeAlreadyReduced.TotalMinutes)
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
            {
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Guild_Assist_Impossible"));
            }

            return false;
        }


        m_Gold = iMyGold;
        if (m_TxGold != null)
        {
            m_TxGold.text = NUtil.GetMoneyString(m_Gold.ToString());
        }

        m_Ruby = iMyRuby;
        if (m_TxRuby != null)
        {
            m_TxRuby.text = NUtil.GetMoneyString(m_Ruby.ToString());
        }

        UpdateRemainTime();

        return true;
    }

    /// <summary>
    /// Shows the total minutes bought, each currency converted by integer division.
    /// </summary>
    private void UpdateRemainTime()
    {
        int iGoldReduceMins = m_Gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
        int iRubyReduceMins = m_Ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;


        if (m_TxReduceTime != null)
            m_TxReduceTime.text = (iGoldReduceMins + iRubyReduceMins).ToString();
    }



    /// <summary>
    /// Both amounts are never negative, so this refuses only when both are zero. The dialog closes
    /// even when no session or skill info is present.
    /// </summary>
    public void OnClick_Assist()
    {
        if(m_Gold + m_Ruby <= 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), "지원금을 설정해주세요.");
            return;
        }

      if( NSession.sm_Session && null != m_GuildSkillInfo)
      {
          NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSkillResearchAssist(m_GuildSkillInfo.skillSeq, m_GuildSkillInfo.skillLevel, (uint)m_Gold, (uint)m_Ruby));
      }

        OnClick_Close();
    }
}

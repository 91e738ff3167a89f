/*
 * Lets a player put gold and ruby toward a guild lab research to shorten it. The staged gold and
 * ruby amounts are changed only through ProcessAsisstWealth, which checks the player's balance and
 * rejects any total that would cut the whole remaining time. Update redraws the remaining time and
 * progress bar once per second and closes the dialog when too little time is left. OnClick_Assist
 * sends the staged amounts through a session coroutine and closes.
 */
using UnityEngine;

public class NPanelGuildLabAssistDlg : NGuiBase 
{
	public static NPanelGuildLabAssistDlg sm_Instance = null;
    /// <summary>
    /// The research being assisted. Assigning it refreshes the whole dialog, and the refresh reads
    /// its fields, so assign a non-null value.
    /// </summary>
    protected NetGuildLabInfo m_GuildLabInfo;
    public NetGuildLabInfo GuildLabInfo
    {
        get { return m_GuildLabInfo; }
        set
        {
            m_GuildLabInfo = value;
            UpdateGuildLabAssistDlg();
        }
    }
	public UISprite m_SpTechPic;
	public UILabel m_TxCaption;
	public UILabel m_TxGold;
	public UILabel m_TxRuby;
	public UILabel m_TxReduceTime;
	public UISlider m_SlLapProgress;
	public UILabel m_TxProc;
	/// <summary>
	/// Seconds since the last once-per-second refresh. Start sets it to 1 so the first Update
	/// refreshes immediately.
	/// </summary>
	protected float m_ProcTime;
	/// <summary>
	/// Gold and ruby currently staged for the assist, kept at zero or above by the clamp in
	/// ProcessAsisstWealth.
	/// </summary>
	protected int m_Gold = 0;
	protected int m_Ruby = 0;
    /// <summary>
    /// Time left until the research date, measured against server time when a session exists and
    /// local time otherwise. It goes negative once the date has passed.
    /// </summary>
    private System.TimeSpan RemainTimer
    {
        get
        {
            System.DateTime serverNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
            return m_GuildLabInfo.labResearchDate - serverNow;
        }
    }
    /// <summary>
    /// Whole remaining minutes multiplied by the gold-per-minute rate, rounded down to a multiple
    /// of the base gold step. For example, with 7 minutes, a rate of 100 and a step of 300, 700
    /// becomes 600.
    /// </summary>
    private int TimeToGold
    {
        get
        {
            int min = (int)RemainTimer.TotalMinutes * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
            min -= min % (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD;
            return min;
        }
    }
    private int TimeToRuby
    {
        get
        {
            int min = (int)RemainTimer.TotalMinutes * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
            min -= min % (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY;
            return min;
        }
    }
    /// <summary>
    /// Whole remaining minutes that the staged gold and ruby do not yet cover. Each currency buys
    /// minutes by integer division by its rate.
    /// </summary>
    private int Redude_RemainTime
    {
        get
        {
            // 골드로 단축한 시간을 구한다.
            int goldReduce = m_Gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
            // 루비로 단축한 시간을 구한다.
            int rubyReduce = m_Ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;

            // 현재 단축시간 100%에서 최대한 단축할수 있는 시간을 제외한다.
            return (int)RemainTimer.TotalMinutes - (goldReduce + rubyReduce);
        }
    }


    void Awake()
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

	/// <summary>
	/// Runs only while lab info exists and the progress slider is active, using unscaled time so
	/// pausing doesn't stop the clock.
	/// </summary>
	void Update()
	{
		if(m_GuildLabInfo != null &&
		   m_SlLapProgress != null && m_SlLapProgress.gameObject.active)
		{
			m_ProcTime += Time.unscaledDeltaTime;
			if(m_ProcTime >= 1.0f)
			{
				m_ProcTime = 0.0f;
                System.DateTime serverNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : System.DateTime.Now;
                System.TimeSpan ts = m_GuildLabInfo.labResearchDate - serverNow;
				if(m_TxProc)
                    m_TxProc.text = NUtil.GetTimeString(ts);

                // At or below ASSIST_ABLE_MIN remaining minutes, assisting is refused and the
                // dialog closes.
                if (ts.TotalMinutes <= NConstantsCS.GuildLaboratory.ASSIST_ABLE_MIN)
                {
					NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Guild_Assist_Impossible"));
					OnClick_Close();
					return;
				}
				else
				{
                    int nextTargetLevel = m_GuildLabInfo.labLevel + 1;
                    int nextTotalSecond = NGuildInven.GuildLabResearchTime(m_GuildLabInfo.labType, (ushort)nextTargetLevel);

                    // The research start is found by going back from the research date by the next
                    // level's research time, which is applied as minutes here. Progress is the
                    // elapsed minutes divided by that same count, clamped to 0–1.
                    System.DateTime prevReasearchDate = m_GuildLabInfo.labResearchDate.Subtract(new System.TimeSpan(0, nextTotalSecond, 0));
                    System.TimeSpan elapsedProgress = serverNow - prevReasearchDate;
					
					double normVal = (elapsedProgress.TotalMinutes / nextTotalSecond);
					m_SlLapProgress.value = Mathf.Clamp((float)normVal, 0.0f, 1.0f);
				}
			}
		}
	}

    /// <summary>
    /// Calling ProcessAsisstWealth with zeros re-checks the staged amounts and redraws the gold and
    /// ruby labels before the caption and tech picture are set from the lab type.
    /// </summary>
    private void UpdateGuildLabAssistDlg()
    {
        ProcessAsisstWealth(0, 0);

        UpdateRemainTime();

		if(m_TxCaption != null)
			m_TxCaption.text = NUtil.Localize(string.Format("GuildLaboratory_{0}", m_GuildLabInfo.labType.ToString()));

		if(m_SpTechPic != null)
			m_SpTechPic.spriteName = m_GuildLabInfo.labType.ToString();
    }
	/// <summary>
	/// Needs the player to afford at least one base gold step, or it shows the balance message and
	/// stops.
	/// </summary>
	public void OnClick_GoldMax()
	{
        string title = string.Empty;
        string message = string.Empty;
        int checkBalance = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD);

        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, checkBalance, out title, out message))
        {
            NOkMessageBox.OpenMessageBox(title, message);
            return;
        }

        #region Up MaxGold
        // Stages as much gold as is both affordable and needed. For example, with a rate of 100
        // and a step of 500, 3000 unstaged gold buys 30 minutes. If only 12 minutes remain
        // uncovered, that is capped to 12, giving 12×100/500 = 2 steps, so 1000 gold is added.
        long currentGolds = 0;
        if (NUserInstance.sm_Instance != null)
            currentGolds = NUserInstance.sm_Instance.Gold - m_Gold;

        // 현재 가용한 골드로 감소할수 있는 시간
        long currentTimeRemain = currentGolds / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;

        // 감소할수 있는 시간이 남은시간보다 적다면 감소가능시간으로 감축지원시간을 정함.
        int timeRemain = Redude_RemainTime;
        if (currentTimeRemain < timeRemain)
            timeRemain = (int)currentTimeRemain;

        // 감소시간을 골드감소 단위로 계산
        int moveTime = timeRemain * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD / (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD;
        // When the cap doesn't reach one full step, nothing is staged.
        if (moveTime <= 0)
            return;
        // 골드감소 단위 디폴트값의 곱
        int moveGold = moveTime * (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD;

        ProcessAsisstWealth(moveGold, 0);
        #endregion

    }
	public void OnClick_GoldUp()
	{
		int increment = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD);
		ProcessAsisstWealth(increment, 0);
	}
	public void OnClick_GoldDn()
	{
		int increment = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD) * -1;
		ProcessAsisstWealth(increment, 0);
	}
	/// <summary>
	/// Ruby counterpart of OnClick_GoldMax, using the ruby rate and base ruby step.
	/// </summary>
	public void OnClick_RubyMax()
	{
        string title = string.Empty;
        string message = string.Empty;
        int checkBalance = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY);

        if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, checkBalance, out title, out message))
        {
            NOkMessageBox.OpenMessageBox(title, message);
            return;
        }

        #region Up MaxRuby

        long currentRubys = 0;
        if (NUserInstance.sm_Instance != null)
            currentRubys = NUserInstance.sm_Instance.Ruby - m_Ruby;

        // 현재 가용한 루비로 감소할수 있는 시간
        long currentTimeRemain = currentRubys / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;

        // 감소할수 있는 시간이 남은시간보다 적다면 감소가능시간으로 감축지원시간을 정함.
        int timeRemain = Redude_RemainTime;
        if (currentTimeRemain < timeRemain)
            timeRemain = (int)currentTimeRemain;

        // 감소시간을 루비감소 단위로 계산
        int moveTime = timeRemain * NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY / (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY;
        if (moveTime <= 0)
            return;
        // 루비감소 단위 디폴트값의 곱
        int moveRuby = moveTime * (int)NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY;

        ProcessAsisstWealth(0, moveRuby);
        #endregion

	}
	public void OnClick_RubyUp()
	{
		int increment = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY);
		ProcessAsisstWealth(0, increment);
	}
	public void OnClick_RubyDn()
	{
		int increment = System.Convert.ToInt32(NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY) * -1;
		ProcessAsisstWealth(0, increment);
	}

    /// <summary>
    /// gold, ruby에 대한 지원가능 여부
    /// </summary>
    /// <param name="gold">0 % NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_GOLD = 0</param>
    /// <param name="ruby">0 % NConstantsCS.GuildLaboratory.BASE_RESEARCH_ASSIST_RUBY = 0</param>
    public bool ProcessAsisstWealth(int gold, int ruby)
    {
        string title = string.Empty;
        string message = string.Empty;

        // 골드체크
        int currentGold = Mathf.Clamp(gold + m_Gold, 0, int.MaxValue);
        // Minutes bought are whole minutes only, so gold below one rate's worth adds no time.
        int goldMin = currentGold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
        if (!NUserInstance.CheckWealthBalance(WealthType.Gold, currentGold, out title, out message))
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
                NOkMessageBox.OpenMessageBox(title, message);
            return false;
        }
        // 루비체크
        int currentRuby = Mathf.Clamp(ruby + m_Ruby, 0, int.MaxValue);
        int rubyMin = currentRuby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;
        if (!NUserInstance.CheckWealthBalance(WealthType.Ruby, currentRuby, out title, out message))
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
                NOkMessageBox.OpenMessageBox(title, message);
            return false;
        }
        // 총감소 시간
        System.TimeSpan totalReduceTime = new System.TimeSpan(0, goldMin + rubyMin, 0);
        // 지원후 예상되는 잔여시간
        System.TimeSpan reduced = RemainTimer - new System.TimeSpan(0, goldMin + rubyMin, 0);

        // Rejects the change when the bought minutes would reach or pass the remaining time. Gold
        // and ruby are committed only after all three checks pass, and the message box opens only
        // if none is already showing.
        if (RemainTimer.TotalMinutes <= totalReduceTime.TotalMinutes)
        {
            if (NOkMessageBox.sm_OkMessageBox == null)
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("Label_Guild_Assist_Impossible"));
            return false;
        }

        #region Gold
        m_Gold = currentGold;
        if (m_TxGold != null)
            m_TxGold.text = NUtil.GetMoneyString(m_Gold.ToString());
        #endregion

        #region Ruby
        m_Ruby = currentRuby;
        if (m_TxRuby != null)
            m_TxRuby.text = NUtil.GetMoneyString(m_Ruby.ToString());
        #endregion

        UpdateRemainTime();
        return true;
    }
    /// <summary>
    /// 남은 지원가능시간 갱신
    /// </summary>
    private void UpdateRemainTime()
    {
        // Displays the total minutes bought by the staged gold and ruby, each converted by integer
        // division.
        int gold = m_Gold / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_GOLD;
        int ruby = m_Ruby / NConstantsCS.GuildLaboratory.ASSIST_MIN_PER_RUBY;

        if (m_TxReduceTime != null)
            m_TxReduceTime.text = (gold + ruby).ToString();
    }
	public void OnClick_Assist()
	{
        // Refuses to send when nothing is staged.
        if (m_Gold + m_Ruby <= 0)
        {
            NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), "지원금을 설정해주세요.");
			return;
		}

        // The staged amounts are sent as unsigned values. The dialog closes whether or not a
        // session exists.
        if (NSession.sm_Session && m_GuildLabInfo != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabReasearchAssist(m_GuildLabInfo.labType, m_GuildLabInfo.labLevel, (uint)m_Gold, (uint)m_Ruby));

		OnClick_Close();
	}
}

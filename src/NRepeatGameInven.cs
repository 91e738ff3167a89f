/*
 * Keeps a scene-wide singleton that holds repeat-play state: the selected game mode, a list of
 * stop conditions, combined rewards and PvP results. Callers start a session with SetRepeatGame,
 * register conditions with AddStopOption, then advance them with Update_RepeatGame or
 * Update_WealthRepeatGame. They ask IsStopOptionSatisfaction, GetRepeatDoneOption or
 * IsRepeatDoneMessage whether to continue. Rewards are only taken in while a mode is selected.
 * StopRepeatGame resets the mode and conditions but keeps the rewards, which ClearRewards or Clear
 * remove.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NRepeatGameInven : MonoBehaviour
{
    /// <summary>
    /// One stop condition: a kind, an optional sequence key that tells apart several conditions of
    /// one kind, and a progress counter against a target.
    /// </summary>
    public class RepeatStopOption
    {
        public enum StopOption
        {
            None,
            FullEpicGauge,
            Defeat,
            HeroMaxLevel,
            PromotionPvp,
            DemotionPvp,
            WealthMax,
            GoldOreMax,
            RepeatCount,
            RepeatCancle,
            Max
        }
        public StopOption m_StopOption;
        /// <summary>
        /// Empty by default; HeroMaxLevel uses it as the card key looked up in OptionMessage.
        /// </summary>
        public string m_Seq;
        public int m_Current;
        /// <summary>
        /// For WealthMax this holds a WealthType value rather than a count.
        /// </summary>
        public int m_Target;
        /// <summary>
        /// Exact equality, so a counter that passes its target without landing on it is not treated
        /// as done.
        /// </summary>
        public bool IsDone { get { return m_Current == m_Target; } }
    }
    public class RepeatPvpResult
    {
        public int master_card;
        public string nick_name;
        public NGameResult result;
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before this component wakes and after
    /// it is destroyed.
    /// </summary>
    public static NRepeatGameInven sm_Instance = null;

    protected NGameMode m_SeleteGameMode;
    protected List<RepeatStopOption> m_RepeatStopOptions = new List<RepeatStopOption>();
    /// <summary>
    /// At most one entry per reposit and index pair, merged by AddRepeatRewards.
    /// </summary>
    protected List<NetRewardData> m_RepeatRewards = new List<NetRewardData>();
    public List<NetRewardData> RepeatRewards { get { return m_RepeatRewards; } }
    public List<RepeatPvpResult> m_RepeatPvpResults = new List<RepeatPvpResult>();
    
    [HideInInspector]
    public bool m_bVibration = false;
    public bool Vibration { get { return m_bVibration; } set { m_bVibration = value; } }

    /// <summary>
    /// True when no condition is unfinished, including when the list is empty.
    /// </summary>
    public bool IsStopOptionSatisfaction
    {
        get
        {
            RepeatStopOption find = m_RepeatStopOptions.Find((RepeatStopOption s) => { return !s.IsDone; });
            return find == null;
        }
    }

    private bool m_EnableSkipWealthDlg = true;
    public bool EnableSkipWealthDlg { get { return m_EnableSkipWealthDlg; } set { m_EnableSkipWealthDlg = value; } }

    void Awake()
    {
        sm_Instance = this;
    }

	void Start () 
    {
	}

    void OnDestroy()
    {
        sm_Instance = null;
    }
	
    /// <summary>
    /// Stops the session first, which resets mode and conditions, then drops the accumulated
    /// rewards.
    /// </summary>
    public void Clear()
    {
        StopRepeatGame();
        ClearRewards();
    }

    public void ClearRewards()
    {
        m_RepeatRewards.Clear();
    }

    // 보상 컨테이너에 추가(없으면 추가, 있으면 수량 증가)
    public void AddRepeatRewards(List<NetRewardData> rewards)
    {
        // Rewards that arrive outside a session are ignored.
        if (m_SeleteGameMode == NGameMode.None)
            return;
        if (rewards == null || rewards.Count <= 0)
            return;

        for ( int i = 0; i < rewards.Count; i++ )
        {
            if (rewards[i] == null)
                continue;

            // 찾기
            NetRewardData findReward = m_RepeatRewards.Find((NetRewardData s) => { return s != null && s.RewardReposit == rewards[i].RewardReposit && s.RewardIndex == rewards[i].RewardIndex; });
            if (findReward != null)
            {
                // Card rewards count one per arrival whatever their own count. For example, an
                // existing card entry at 2 becomes 3, while gold entries of 100 then 50 sum to
                // 150.
                if (rewards[i].RewardReposit == NRewardReposit.CardInven)
                    findReward.RewardCount++;
                else
                    findReward.RewardCount += rewards[i].RewardCount;
            }
            else
            {
                // A new entry is stored as given, with a zero or negative count raised to 1.
                if (rewards[i].RewardCount <= 0)
                    rewards[i].RewardCount = 1;

                m_RepeatRewards.Add(rewards[i]);
            }
        }
    }

    /// <summary>
    /// Clear runs before the mode is assigned, because StopRepeatGame inside it sets the mode back
    /// to None.
    /// </summary>
    public void SetRepeatGame(NGameMode mode)
    {
        Clear();
        m_SeleteGameMode = mode;
    }

    public void StopRepeatGame()
    {
        m_SeleteGameMode = NGameMode.None;
        m_bVibration = false;
        m_RepeatStopOptions.Clear();
        m_RepeatPvpResults.Clear();
    }

    /// <summary>
    /// Rejects None and Max and anything outside them. Duplicates are allowed, and the lookups
    /// below only see the first match of a kind.
    /// </summary>
    public void AddStopOption(RepeatStopOption.StopOption opt, int target, int current = 0, string seq = "")
    {
        if (opt <= RepeatStopOption.StopOption.None || opt >= RepeatStopOption.StopOption.Max )
            return;

        RepeatStopOption option = new RepeatStopOption();
        option.m_StopOption = opt;
        option.m_Target = target;
        option.m_Current = current;
        option.m_Seq = seq;
        m_RepeatStopOptions.Add(option);
    }

    /// <summary>
    /// Returns 0 when no condition of that kind was registered, so 0 cannot tell absence from zero
    /// progress.
    /// </summary>
    public int GetStopOptionCurrent(RepeatStopOption.StopOption opt)
    {
        RepeatStopOption option = m_RepeatStopOptions.Find((RepeatStopOption s) => { return s.m_StopOption == opt; });
        if (option == null)
            return 0;

        return option.m_Current;
    }

    public int GetStopOptionTarget(RepeatStopOption.StopOption opt)
    {
        RepeatStopOption option = m_RepeatStopOptions.Find((RepeatStopOption s) => { return s.m_StopOption == opt; });
        if (option == null)
            return 0;

        return option.m_Target;
    }

    public void Update_RepeatGame(RepeatStopOption.StopOption opt, int add_value, string seq="")
    {
        if (m_SeleteGameMode == NGameMode.None || m_RepeatStopOptions.Count <= 0)
            return;

        // The sequence key must match exactly, so an option added with a key is not found by a
        // call using the default empty key.
        RepeatStopOption option = m_RepeatStopOptions.Find((RepeatStopOption s) => { return s!=null && s.m_StopOption == opt && string.Equals(s.m_Seq, seq); });
        if (option == null)
            return;

        // Progress can go down; for example current 2 plus -5 is clamped to 0.
        option.m_Current += add_value;
        if (option.m_Current < 0)
            option.m_Current = 0;
    }

    /// <summary>
    /// Polls the user's current honor, trophy and gold ore instead of counting increments, and
    /// marks a condition done by setting its current to its target.
    /// </summary>
    public void Update_WealthRepeatGame()
    {
        if (m_SeleteGameMode == NGameMode.None || m_RepeatStopOptions.Count <= 0)
            return;

        List<RepeatStopOption> list = m_RepeatStopOptions.FindAll((RepeatStopOption s) => { return s != null && s.m_StopOption == RepeatStopOption.StopOption.WealthMax; });
        if (list != null && list.Count > 0)
        {
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i] == null)
                    continue;

                // Only Honor and Trophy targets are checked; other wealth types leave the
                // condition untouched.
                switch ( (WealthType)list[i].m_Target )
                {
                    case WealthType.Honor:
                        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Honor >= NConstantsCS.WealthDefine.HONOR_CNT_MAX)
                            list[i].m_Current = list[i].m_Target;
                        break;
                    case WealthType.Trophy:
                        if (NUserInstance.sm_Instance != null && NUserInstance.sm_Instance.Trophy >= NConstantsCS.WealthDefine.TROPHY_CNT_MAX)
                            list[i].m_Current = list[i].m_Target;
                        break;
                }
            }
        }

        RepeatStopOption find = m_RepeatStopOptions.Find((RepeatStopOption s) => { return s != null && s.m_StopOption == RepeatStopOption.StopOption.GoldOreMax; });
        if(find != null)
        {
            if(NInvadeInven.sm_Instance != null && NInvadeInven.sm_Instance.m_Gold_Ore >= NInvadeInven.sm_Instance.GetGoldOreStorageMax() )
                find.m_Current = find.m_Target;
        }
    }

    public void Add_RepeatPvpResults(int card_index, string nick_name, NGameResult result)
    {
        RepeatPvpResult pvp = new RepeatPvpResult();
        pvp.master_card = card_index;
        pvp.nick_name = nick_name;
        pvp.result = result;
        m_RepeatPvpResults.Add(pvp);
    }

    /// <summary>
    /// Needs the mode to match and at least one stop condition.
    /// </summary>
    public bool IsRepeatGame(NGameMode eMode)
    {
        if (eMode == NGameMode.None)
            return false;

        return m_SeleteGameMode == eMode && m_RepeatStopOptions.Count > 0;
    }

    /// <summary>
    /// Picks the finished condition with the lowest enum value. For example, if RepeatCount and
    /// Defeat are both done, Defeat is returned. Returns null when none is done.
    /// </summary>
    public RepeatStopOption GetRepeatDoneOption(NGameMode eMode)
    {
        if (eMode == NGameMode.None && m_SeleteGameMode != eMode)
            return null;

        if (m_RepeatStopOptions.Count <= 0)
            return null;

        RepeatStopOption done_option = null;
        for (int i = 0; i < m_RepeatStopOptions.Count; i++)
        {
            if (m_RepeatStopOptions[i] == null)
                continue;
            if (!m_RepeatStopOptions[i].IsDone)
                continue;
            if (done_option == null)
                done_option = m_RepeatStopOptions[i];
            if (done_option != m_RepeatStopOptions[i] && done_option.m_StopOption > m_RepeatStopOptions[i].m_StopOption)
                done_option = m_RepeatStopOptions[i];
        }
        return done_option;
    }
    
    public bool IsRepeatDoneMessage(NGameMode eMode, out string message)
    {
        message = string.Empty;
        if (eMode == NGameMode.None && m_SeleteGameMode != eMode)
            return false;

        if (m_RepeatStopOptions.Count <= 0)
            return false;

        RepeatStopOption done_option = GetRepeatDoneOption(eMode);
        message = OptionMessage(done_option);

        // Returns true only when no condition is finished. In that case the message is empty,
        // because OptionMessage returns empty for null.
        return done_option == null;
    }

    /// <summary>
    /// Builds localized text for one condition. It uses string.Format with the target, a card name
    /// or a wealth type name, and returns empty for a null option.
    /// </summary>
    public string OptionMessage(RepeatStopOption option)
    {
        if (option == null)
            return string.Empty;

        bool bnum = true;
        string message = string.Empty;
        
        switch (option.m_StopOption)
        {
            case RepeatStopOption.StopOption.FullEpicGauge:
                message = NUtil.Localize("Message_EndlessBattle_StopOption_FullEpicGauge");
                break;
            case RepeatStopOption.StopOption.Defeat:
                message = string.Format(NUtil.Localize("Message_EndlessBattle_StopOption_Defeat"), option.m_Target);
                break;
            case RepeatStopOption.StopOption.HeroMaxLevel:
                {
                    // If the troop inventory or the card is missing, the base message stays empty.
                    NCardInstance card_inst = null;
                    if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                        card_inst = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(option.m_Seq);
                    if (card_inst != null)
                        message = string.Format(NUtil.Localize("Message_EndlessBattle_StopOption_HeroMaxLevel"), card_inst.GetCardName());
                }
                
                break;
            case RepeatStopOption.StopOption.PromotionPvp:
                message = NUtil.Localize("Message_EndlessBattle_StopOption_PromotionPvp");
                break;
            case RepeatStopOption.StopOption.DemotionPvp:
                message = NUtil.Localize("Message_EndlessBattle_StopOption_DemotionPvp");
                break;
            case RepeatStopOption.StopOption.WealthMax:
                message = string.Format(NUtil.Localize("Message_EndlessBattle_StopOption_WealthMax"), NUtil.Localize(string.Format("WealthType_{0}", (WealthType)option.m_Target)) );
                break;
            case RepeatStopOption.StopOption.GoldOreMax:
                message = NUtil.Localize("Message_EndlessBattle_StopOption_GoldOreMax");
                break;
            case RepeatStopOption.StopOption.RepeatCount:
                bnum = false;
                message = string.Format(NUtil.Localize("Message_EndlessBattle_StopOption_RepeatCount"), option.m_Target);
                break;
        }

        // For every kind except RepeatCount, including those with no case such as RepeatCancle,
        // the message is prefixed with the running repeat total. For example, a total of 4 gives
        // the repeat-count line, a newline, then the condition text. The prefix is only added when
        // the total is above zero.
        if (bnum)
        {
            // Reads through the static instance rather than this object, so it needs the singleton
            // to be set.
            int total_curr = NRepeatGameInven.sm_Instance.GetStopOptionCurrent(RepeatStopOption.StopOption.RepeatCount);
            if (total_curr > 0)
            {
                string totalrepeat = string.Format(NUtil.Localize("Message_EndlessBattle_RepeatCount"), total_curr);
                message = string.Format("{0}\n{1}", totalrepeat, message);
            }
        }

        return message;
    }
}

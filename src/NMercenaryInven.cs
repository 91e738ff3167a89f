/*
 * Keeps the client-side mercenary state: the card the player registered for hire, the card the
 * player hired with its expiry, a hire list merged from top rankers and friends, a per-owner cache
 * of friend mercenaries, the hire ranking and profit counters. Each Request_ method throttles a
 * server refresh and starts a coroutine on the NSession singleton, while the Set methods store
 * what they are given. Expiry checks use the session's server time when a session exists and local
 * time otherwise. Start creates the info objects and the cache, so Clear and the setters need it
 * to have run first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using WebPacket;


/// <summary>
/// 고용용병 정보를 관리한다.
/// </summary>
public class NMercenaryInven : MonoBehaviour
{
    public static NMercenaryInven sm_Instance = null;
    protected ulong m_RegistCardSeq;

    protected NMercenaryInfo m_RegistInfo;
    protected NMercenaryInfo m_HireInfo;

	private List<NetFriendMercenaryInfo> m_NetFriendInfos;
	protected Dictionary<UInt64, NMercenaryInfo> m_FriendMercenaryInfos;

    #region Dirty Info
    /// <summary>
    /// Starts true so the first Request_MercenaryInfo call reaches the server without being forced.
    /// </summary>
    protected bool m_DirtyInfo = true;
    /// <summary>
    /// Seconds between throttled refreshes; it is compared with TotalSeconds, so a refresh passes
    /// only once strictly more than 30 seconds have elapsed.
    /// </summary>
    const double DIRTY_TIME_DELAY = 30;
    #endregion Dirty Info

    #region Enhance
    public byte m_Enhance = 0;
    #endregion

	#region Ranking
    protected List<NetMercenaryRankInfo> m_RankList;
	#endregion Ranking

    #region Profits
    /// <summary>
    /// MinValue means no hire is in effect; IsEffectiveHire and RemainTime both treat it as nothing
    /// hired.
    /// </summary>
    public System.DateTime m_HireExpire_dt = DateTime.MinValue;

    public NMercenaryInfo RegistInfo { get { return m_RegistInfo; } }
    public NMercenaryInfo HireInfo { get { return m_HireInfo; } }

    public bool DirtyInfo { get { return m_DirtyInfo; } set { m_DirtyInfo = value; } }

    public bool IsEffectiveHire
    {
        get {
			if (m_HireInfo == null || m_HireInfo.card == null || m_HireExpire_dt == DateTime.MinValue)
                return false;

            DateTime dtNow = NSession.sm_Session ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            return m_HireExpire_dt >= dtNow;    // 만료 시간과 같은 순간을 만료되지 않은 것으로 처리한다.
        }
    }
    /// <summary>
    /// Returns TimeSpan.MinValue as the no-time-left value, both when nothing is hired and when the
    /// expiry is at or before now; an expiry of 10:05 checked at 10:00 gives five minutes.
    /// </summary>
    public TimeSpan RemainTime
    {
        get
        {
			if (m_HireInfo == null || m_HireInfo.card == null || m_HireExpire_dt == DateTime.MinValue)
                return TimeSpan.MinValue;

			DateTime dtNow = NSession.sm_Session ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
			if (m_HireExpire_dt > dtNow) {
				return m_HireExpire_dt - dtNow;
			}

			return TimeSpan.MinValue;
        }
    }

	public List<NetFriendMercenaryInfo> NetFriendInfos { get { return m_NetFriendInfos; } }

	protected DateTime DirtyFriendListTime { get; set; }
    public UInt32 ProfitsGold { get; set; }
    protected DateTime DirtyProfitsTime { get; set; }
    public UInt32 TotalHireCount { get; set; }
    public UInt32 HireCount { get; set; }
    #endregion Profits

    public byte Enhance
    {
        get { return m_Enhance; }
        // Clamp works on ints, so a byte above ENHANCE_MAX is lowered to it before the cast back.
        set { m_Enhance = (byte)Mathf.Clamp(value, 0, NConstantsCS.Mercenary.ENHANCE_MAX); }
    }
	public List<NetMercenaryRankInfo> RankList { get { return m_RankList; } }
    protected DateTime DirtyRankTime { get; set; }
    
    protected void Awake()
    {
        // The last instance to wake becomes the shared instance; OnDestroy clears it.
        sm_Instance = this;
    }

    void Start()
    {
        m_RegistInfo = new NMercenaryInfo();
        m_HireInfo = new NMercenaryInfo();

		m_FriendMercenaryInfos = new Dictionary<UInt64, NMercenaryInfo>();
	}

    protected void OnDestroy()
    {
        sm_Instance = null;
    }

    /// <summary>
    /// Drops the hired card and payment once the hire has expired but leaves m_HireExpire_dt as it
    /// was; returns whether the hire is still in effect.
    /// </summary>
    public bool UpdateHireEffective()
    {
        if (IsEffectiveHire)
            return IsEffectiveHire;

        SetHireMercenary(null, 0);
        return false;
    }

    public void Clear()
    {
        m_RegistInfo.Clear();
        m_HireInfo.Clear();

		m_FriendMercenaryInfos.Clear();

        DirtyInfo = true;
		// Resetting the timestamps to MinValue makes the next throttled request pass its 30-second
		// check at once.
		DirtyRankTime = DateTime.MinValue;
        DirtyProfitsTime = DateTime.MinValue;
		DirtyFriendListTime = DateTime.MinValue;

        m_HireExpire_dt = DateTime.MinValue;
        ProfitsGold = 0;
        TotalHireCount = HireCount = 0;
        Enhance = 0;
    }

    public bool Request_MercenaryInfo(bool bImmediately = false)
    {
        if (bImmediately)
            DirtyInfo = bImmediately;

        // The flag is cleared before the coroutine starts, so repeated calls before the reply
        // don't start it again; with no session the flag stays set.
        if (DirtyInfo && NSession.sm_Session != null)
        {
            DirtyInfo = false;
            // Stamping the profits time here means a Request_MercenaryProfits within the next 30
            // seconds is skipped unless forced.
            DirtyProfitsTime = NSession.sm_Session.GetServerTimeNow();
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryInfo());
            return true;
        }
        return false;
    }

    public bool Request_MercenaryProfits(bool bForce = false)
    {
        DateTime dtNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        // Example: last request at 12:00:00 and now 12:00:31 gives 31 seconds, which passes; at
        // 12:00:30 it does not.
        TimeSpan ts = dtNow - DirtyProfitsTime;
        if (bForce || ts.TotalSeconds > DIRTY_TIME_DELAY)
        {
            // The time is stamped before the session check, so without a session the next attempt
            // also waits 30 seconds.
            DirtyProfitsTime = dtNow;

            if (NSession.sm_Session)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryProfits());
                return true;
            }

        }
        return false;
    }

    public void SetRegistMercenary(NCardInstance card, uint payment)
    {
        m_RegistInfo.card = card;
        m_RegistInfo.downPayment = payment;
    }

    public void SetHireMercenary(NCardInstance card, uint payment)
    {
        m_HireInfo.card = card;
        m_HireInfo.downPayment = payment;
    }

    /// <summary>
    /// Does nothing when the owner isn't in the friend cache; only card and payment are copied, and
    /// the expiry is left untouched.
    /// </summary>
    public void SetHireMercenary(UInt64 friend_seq)
    {
        NMercenaryInfo info = GetFriendMercenaryInfo(friend_seq);
        if(info != null)
        {
            SetHireMercenary(info.card, info.downPayment);
        }
    }

    public bool Request_FriendMercenaryList(bool bForce = false)
    {
        DateTime dtNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        TimeSpan ts = dtNow - DirtyFriendListTime;
        if (bForce || ts.TotalSeconds > DIRTY_TIME_DELAY)
        {
            DirtyFriendListTime = dtNow;

            if (NSession.sm_Session)
            {
				// The cache is emptied before the refresh, so GetFriendMercenaryInfo returns null
				// until SetFriendMercenaryInfo fills it again.
				m_FriendMercenaryInfos.Clear();
				NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_FriendMercenaryList());
                return true;
            }

        }
        return false;
    }

	/// <summary>
	/// Rebuilds NetFriendInfos with top rankers first and then friends; a ranker whose nickname
	/// matches the current user is left out, and a friend whose user_seq is already listed is
	/// skipped. Example: ranks A(1), B(2) and friends B(2), C(3) give A, B from the rank entry,
	/// then C. Duplicates inside topRanks are kept.
	/// </summary>
	public void SetHireList(
		List<NetFriendMercenaryInfo> friend_list,
		List<NetMercenaryRankInfo> topRanks
		)
	{
		if(m_NetFriendInfos == null)
		{
			m_NetFriendInfos = new List<NetFriendMercenaryInfo>();
		}
		m_NetFriendInfos.Clear();

		if(topRanks != null)
		{
			for(int i = 0; i < topRanks.Count; ++i)
			{
				if(topRanks[i] == null)
					continue;

				if(NUserInstance.sm_Instance != null &&
					string.Equals(NUserInstance.sm_Instance.m_NickName, topRanks[i].nick_name))
					continue;
				
				// Ranker entries are copied into new objects, while friend entries are added as
				// the same objects passed in.
				NetFriendMercenaryInfo info = new NetFriendMercenaryInfo();
				info.nick_name = topRanks[i].nick_name;
				info.user_seq = topRanks[i].user_seq;
				info.mercenary_card_seq = topRanks[i].mercenary_card_seq;
				info.mercenary_card_index = topRanks[i].mercenary_card_index;
				info.mercenary_card_level = topRanks[i].mercenary_card_level;
				info.mercenary_card_enhance = topRanks[i].mercenary_card_enhance;
				info.mercenary_costume_index = topRanks[i].mercenary_costume_index;
				m_NetFriendInfos.Add(info);
			}
		}

		if(friend_list != null)
		{
			for(int i = 0; i < friend_list.Count; ++i)
			{
				if(friend_list[i] == null)
					continue;
				if(null != m_NetFriendInfos.Find(s=>s.user_seq == friend_list[i].user_seq))
					continue;
				
				m_NetFriendInfos.Add(friend_list[i]);
			}
		}
	}

    public NMercenaryInfo GetFriendMercenaryInfo(UInt64 owenr_seq)
    {
		// An owner seq of zero counts as no owner and returns null without a lookup.
		if(owenr_seq <= 0)
			return null;

        NMercenaryInfo info = null;
		m_FriendMercenaryInfos.TryGetValue(owenr_seq, out info);
		return info;
    }

    /// <summary>
    /// Stores the record under its owenr_seq, replacing any earlier record for that owner.
    /// </summary>
    public void SetFriendMercenaryInfo(NMercenaryInfo info)
    {
		if(info == null)
			return;
		
		if(m_FriendMercenaryInfos.ContainsKey(info.owenr_seq))
        {
			m_FriendMercenaryInfos[info.owenr_seq] = info;
        }
        else
        {
			m_FriendMercenaryInfos.Add(info.owenr_seq, info);
        }
    }

    public bool Request_MercenaryRankInfo(bool bForce = false)
    {
        DateTime dtNow = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        TimeSpan ts = dtNow - DirtyRankTime;
        if (bForce || ts.TotalSeconds > DIRTY_TIME_DELAY)
        {
            DirtyRankTime = dtNow;

            if (NSession.sm_Session)
            {
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_MercenaryRankInfo());
                return true;
            }

        }
        return false;
    }

    public void SetRanks(List<NetMercenaryRankInfo> rankList)
    {
        // Lists of zero or one entry are stored unsorted, and a null list is stored as null.
        if (rankList != null && rankList.Count > 1)
        {
            // Sorts the caller's list in place by hired_cnt, highest first; null entries compare
            // as equal, and List.Sort is not stable, so ties may swap order.
            rankList.Sort(delegate(NetMercenaryRankInfo s1, NetMercenaryRankInfo s2)
            {
                if (s1 == null || s2 == null)
                    return 0;
        
                if (s1.hired_cnt > s2.hired_cnt)
                    return -1;
                else if (s1.hired_cnt < s2.hired_cnt)
                    return 1;
                return 0;
            }
            );
        }
        // The same list object is kept, so later changes by the caller show up in RankList.
        m_RankList = rankList;
    }

    /// <summary>
    /// Cost grows linearly: adding 3 levels costs three times ENHANCE_RUBY_FACTOR.
    /// </summary>
    public static int GetEnhanceRuby(int add_level)
    {
        return add_level * (int)NConstantsCS.Mercenary.ENHANCE_RUBY_FACTOR;
    }

	/// <summary>
	/// Spawn time grows linearly from the default by the factor per enhance level.
	/// </summary>
	public static float GetSpawnTime(int enhance_level)
	{
		return NConstants.MERCENARY_DEFUALT_SPAWN_TIME + enhance_level * NConstants.MERCENARY_ENHANCE_SPAWN_TIME_FACTOR;
	}

	/// <summary>
	/// Returns the hired mercenary only in Adventure, Raid or CrystalDungeon modes while the hire
	/// is in effect; with no game manager the mode stays None and the result is null.
	/// </summary>
	public NMercenaryInfo GetMercenaryInfoForGame()
	{
		NMercenaryInfo info = null;

		NGameMode gameMode = NGameMode.None;
		if(NGameManager.sm_GameManager != null)
		{
			gameMode = NGameManager.sm_GameManager.GetGameMode();
		}

		if(gameMode == NGameMode.Adventure ||
			gameMode == NGameMode.Raid ||
			gameMode == NGameMode.CrystalDungeon)
		{
			// 게임에서만 빌려올 수 있다.
			if(IsEffectiveHire == true)
			{
				info = sm_Instance.HireInfo;
			}
		}

		return info;
	}

    #region Inner Classes
    /// <summary>
    /// One mercenary offer: owner, card and down payment; owenr_seq is the key used in the friend
    /// cache.
    /// </summary>
    public class NMercenaryInfo
    {
        public string owner_nickname;
        public UInt64 owenr_seq;
        public NCardInstance card;
        public UInt32 downPayment;

        /// <summary>
        /// Owner seq 0 left here is the value GetFriendMercenaryInfo rejects.
        /// </summary>
        public void Clear()
        {
            owenr_seq = 0;
            owner_nickname = string.Empty;
            card = null;
            downPayment = 0;
        }
    } 
    #endregion Inner Classes
}

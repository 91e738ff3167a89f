/*
 * Keeps the client-side cache of guild data for one running scene and decides when to ask the
 * server for fresh copies. Most Request_ methods compare a dirty flag and a last-request
 * timestamp, taken from the session's server clock when a session exists, and only then start an
 * NSession coroutine. The Push_, Update and merging setter methods fold server data into the
 * dictionaries and lists held here. Static helpers turn laboratory, skill and gate levels into
 * costs, times and ability values from NConstantsCS settings. Awake publishes the component as
 * sm_Instance, and Clear resets identity, flags and caches when the player's guild context
 * changes.
 */
using CodeStage.AntiCheat.ObscuredTypes;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// A single MonoBehaviour serves as the shared guild store, reached through sm_Instance by the
/// session, the GUI and the static helpers.
/// </summary>
public class NGuildInven : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the component wakes and after it
    /// is destroyed; callers check it before use.
    /// </summary>
    public static NGuildInven sm_Instance = null;

    private float m_ProcTime = 0f;

    protected NGuildGrade m_GuildGrade = NGuildGrade.Normal;

    protected ulong m_GuildSeq = 0;
    protected string m_GuildName = string.Empty;

    protected NGuildLastScreen m_GuildLastScreen = NGuildLastScreen.None;

    /// <summary>
    /// Cache of every guild the client has seen, keyed by guild sequence; the player's own guild is
    /// the entry keyed by m_GuildSeq (see MyGuildInst).
    /// </summary>
    private Dictionary<ulong, NGuildInstance> _GuildInsts = new Dictionary<ulong, NGuildInstance>();

    /// <summary>
    /// Created lazily by SetGuildWarInfo on the first war info and then updated in place; Clear
    /// drops it, and the enemy-castle and war-history requests do nothing while it is null.
    /// </summary>
    private NGuildWarInstance m_GuildWarInst = null;
    protected NGuildWarState m_LastWarState = NGuildWarState.None;
    /// <summary>
    /// Last clamped guild level; the GuildLevel getter overwrites it from MyGuildInst whenever that
    /// instance exists, so a value set through the setter only lasts while no instance is cached.
    /// </summary>
    protected int m_GuildLevel = 1;

    private NetGuildWarRankInfo _MyContributivenessRank = null;
    protected List<NetGuildWarHistory> m_WarHistory = null;

    private uint m_SendTroopRequestPage = 0;


    /// <summary>
    /// Time of the last war-simple-info request; the polling coroutine compares it with the current
    /// time to decide whether to wait before the next request.
    /// </summary>
    private DateTime m_WarSimpleInfoLastTime = DateTime.Now;
    /// <summary>
    /// Handle of the running war-simple-info polling coroutine; non-null means a poll is pending,
    /// which stops Start_Request_GuildWarSimpleInfo from launching a second one.
    /// </summary>
    private IEnumerator m_IEWarSimpleInfo = null;

    // Lobby
    [HideInInspector]
    public bool m_Dirty_GuildWarSimpleInfo = true;
    /// <summary>
    /// Like m_Dirty_GuildWarSimpleInfo above, each m_Dirty_ flag set to true makes the matching
    /// Request_ method fetch on its next call; the method clears it when it sends, and DirtyClear
    /// or a timeout sets it again.
    /// </summary>
    [HideInInspector]
    public bool m_Dirty_Recommends = true;
    [HideInInspector]
    public bool m_Dirty_GuildJoinReqList = true;
    [HideInInspector]
    public bool m_Dirty_GuildJoinReqRecvList = true;
    [HideInInspector]
    public bool m_Dirty_GuildSendTroopsList = true;
    [HideInInspector]
    public bool m_Dirty_GuildLabTechInfo = true;
    [HideInInspector]
    public bool m_Dirty_GuildLabSkillInfo = true;
    [HideInInspector]
    public bool m_Dirty_GuildTrainingInfo = true;
    [HideInInspector]
    public bool m_Dirty_GuildCastleInfo = true;
    [HideInInspector]
    public bool m_Dirty_EnemyGuildCastleInfo = true;
    [HideInInspector]
    public bool m_Dirty_GuildWarInfo = true;

    [HideInInspector]
    public bool m_Dirty_SubMasterPermission = true;

    [HideInInspector]
    public bool m_Dirty_MemberNotify = true;
    /// <summary>
    /// m_IsGuildReqMember feeds IsLobbyNew; DirtyClear resets both member indicators to false.
    /// </summary>
    [HideInInspector]
    public bool m_IsGuildNewMember = false;
    [HideInInspector]
    public bool m_IsGuildReqMember = false;

    // 길드 정보 업데이트
    [HideInInspector]
    public bool m_Dirty_GuildMyInfoUpdate = true;
    [HideInInspector]
    public bool m_Dirty_GuildGoldInfoUpdate = true;


    // Lobby-Reward
    [HideInInspector]
    public bool m_Dirty_GuildRewardInfo = true;
    [HideInInspector]
    public bool m_Dirty_Attend = true;
    /// <summary>
    /// These reward indicators feed IsReward and so IsLobbyNew; DirtyClear sets all three back to
    /// false.
    /// </summary>
    [HideInInspector]
    public bool m_IsAttendReward = false;
    [HideInInspector]
    public bool m_IsContributivenessReward = false;
    [HideInInspector]
    public int m_ContributivenessRewardIndex = 0;
    [HideInInspector]
    public bool m_IsTaxReward = false;
    [HideInInspector]
    public int m_TaxRewardIndex = 0;
    [HideInInspector]
    public int m_GuildWarRewardIndex = 0;

    // GuildWar
    [HideInInspector]
    public bool m_Dirty_MyGuildTroopFormationInfo = true;
    [HideInInspector]
    public bool m_Dirty_ContributivenessRank = true;
    [HideInInspector]
    public bool m_Dirty_GuildWarHistory = true;

    // Storage
    [HideInInspector]
    public bool m_Dirty_StorageInven = true;

    // GuildWarResult
    [HideInInspector]
    public bool m_Dirty_WarResultWait = true;

    /// <summary>
    /// 길드전 시작 시간
    /// </summary>
    public DateTime WarEnableStart = DateTime.MinValue;

    /// <summary>
    /// 길드전 종료 시간
    /// </summary>
    public DateTime WarEnableEnd = DateTime.MinValue;

    /// <summary>
    /// Publishes this component as the shared instance as soon as Unity creates it, before any
    /// Start runs.
    /// </summary>
    void Awake()
    {
        sm_Instance = this;
    }

    protected void Start()
    {
    }

    /// <summary>
    /// Drops the static reference so later sm_Instance checks see null instead of a destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        sm_Instance = null;
    }

    protected void Update()
    {
    }

    /// <summary>
    /// Forgets the player's guild identity and war, then marks every cached category for refetch
    /// and empties the cached lists; ExistGuild becomes false because m_GuildSeq is 0.
    /// </summary>
    public void Clear()
    {
        // 길드정보
        m_GuildSeq = 0;
        m_GuildGrade = NGuildGrade.Normal;
        m_GuildWarInst = null;

        DirtyClear();
        InfoClear();
    }

    /// <summary>
    /// Setting these flags to true means the next call of each matching Request_ method fetches,
    /// whatever its timer says; the reward and new-member indicators go to false so no badge shows
    /// until fresh data arrives.
    /// </summary>
    public void DirtyClear()
    {
        // 길드전
        m_Dirty_GuildWarSimpleInfo = true;

        // 길드 가입
        m_Dirty_Recommends = true;
        m_Dirty_GuildJoinReqList = true;


        // 가입신청 목록
        m_Dirty_GuildJoinReqRecvList = true;
        m_Dirty_GuildSendTroopsList = true;

        // 길드실험실
        m_Dirty_GuildLabTechInfo = true;
        m_Dirty_GuildLabSkillInfo = true;
        m_Dirty_GuildTrainingInfo = true;
        m_Dirty_GuildCastleInfo = true;
        m_Dirty_EnemyGuildCastleInfo = true;
        m_Dirty_GuildWarInfo = true;

        m_Dirty_SubMasterPermission = true;

        m_Dirty_MemberNotify = true;
        m_IsGuildNewMember = false;
        m_IsGuildReqMember = false;

        m_Dirty_GuildMyInfoUpdate = true;
        m_Dirty_GuildGoldInfoUpdate = true;

        // 보상
        m_Dirty_GuildRewardInfo = true;
        m_Dirty_Attend = true;
        m_IsAttendReward = false;
        m_IsContributivenessReward = false;
        m_IsTaxReward = false;

        // 내 길드 공성전 참가 정보
        m_Dirty_MyGuildTroopFormationInfo = true;

        // 보관함
        m_Dirty_StorageInven = true;

        // 기여도
        m_Dirty_ContributivenessRank = true;
        m_Dirty_GuildWarHistory = true;
    }

    /// <summary>
    /// Empties the cached collections without replacing them, so references handed out earlier,
    /// such as Recommends or RankList, are emptied as well; SearchInfo goes back to 0.
    /// </summary>
    public void InfoClear()
    {
        // 발신 리스트
        if (_Requests != null)
            _Requests.Clear();
        // 수신 리스트
        if (_RequestRecvs != null)
            _RequestRecvs.Clear();
        // 길드 추천목록
        if (_Recommends != null)
            _Recommends.Clear();
        // 길드 정보화
        if (_GuildInsts != null)
            _GuildInsts.Clear();
        // 길드 검색
        SearchInfo = 0;

        // 공성전 참가영웅
        if (_SendTroopSeqs != null)
            _SendTroopSeqs.Clear();
        // 공성전 참가영웅
        if (_SendTroops != null)
            _SendTroops.Clear();
        // 공성전 참가영웅
        if (_MySendTroops != null)
            _MySendTroops.Clear();

        // 길드 랭킹 리스트
        if (_RankList != null)
            _RankList.Clear();

        if (m_GuildHistoryList != null)
            m_GuildHistoryList.Clear();

        // 실험실 정보
        if (m_GuildLabInfo != null)
            m_GuildLabInfo.Clear();
        // 스킬 정보
        if (m_GuildSkillInfo != null)
            m_GuildSkillInfo.Clear();
        // 훈련소 정보
        if (m_TrainingInfoList != null)
            m_TrainingInfoList.Clear();

        // 길드보관함
        if (m_StorageItemMap != null)
            m_StorageItemMap.Clear();
    }

    /// <summary>
    /// Reads the number after a frame or symbol prefix; for example, a name made of
    /// GuildMarkFramePrefix followed by "07" gives 7. int.Parse throws if the rest is not a plain
    /// integer, and a name with neither prefix gives 0.
    /// </summary>
    public int FindGuildMarkIndex(string strName)
    {
        // The frame prefix is tested first, so a name that contains both prefixes is parsed after
        // the frame prefix; the substring is cut at the prefix length, which assumes the prefix
        // sits at the start.
        if (strName.IndexOf(NConstantsCS.GuildSetting.GuildMarkFramePrefix) >= 0)
        {
            string strIndex = strName.Substring(NConstantsCS.GuildSetting.GuildMarkFramePrefix.Length);
            if (strIndex != strName)
                return int.Parse(strIndex);
        }
        if (strName.IndexOf(NConstantsCS.GuildSetting.GuildMarkSymbolPrefix) >= 0)
        {
            string strIndex = strName.Substring(NConstantsCS.GuildSetting.GuildMarkSymbolPrefix.Length);
            if (strIndex != strName)
                return int.Parse(strIndex);
        }
        return 0;
    }
    /// <summary>
    /// Builds the inverse of FindGuildMarkIndex: the index is padded to at least two digits, so 7
    /// gives prefix + "07" and 123 gives prefix + "123".
    /// </summary>
    public string GetGuildMarkFrame(int idx)
    {
        return string.Format("{0}{1:00}", NConstantsCS.GuildSetting.GuildMarkFramePrefix, idx);
    }
    public string GetGuildMarkSymbol(int idx)
    {
        return string.Format("{0}{1:00}", NConstantsCS.GuildSetting.GuildMarkSymbolPrefix, idx);
    }

    /// <summary>
    /// Sends at most one history request per minute of server time unless forced; returns true only
    /// when a request coroutine is started.
    /// </summary>
    public bool Request_GuildHistory(bool forceReq = false)
    {
        if (NSession.sm_Session == null)
            return false;

        DateTime currTime = NSession.sm_Session.GetServerTimeNow();
        bool isRefresh = false;
        if ((currTime - LastHistoryTime).TotalMinutes > 1)
            isRefresh = true;

        if (isRefresh || forceReq)
        {
            LastHistoryTime = currTime;
            // A forced request resets the history tail, so GetLastHistoryIndex reports 0 until
            // AddGuildHistoryList stores new entries.
            if (forceReq)
                m_GuildHistoryTail = 0;

            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildHistoryList());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Requests a guild's info when it is not cached yet; the player's own guild is also refreshed
    /// after 10 minutes or on force. Returns true only when a request is started.
    /// </summary>
    public bool Request_GuildInfo(ulong guild_seq, bool force = false)
    {
        bool isRequest = false;
        if (!_GuildInsts.ContainsKey(guild_seq))
            isRequest = true;

        if (GuildSeq == guild_seq)
        {
            // Without a session the local clock is used, and LastGuildInfoTime still advances even
            // though no request can go out below.
            DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            if ((currTime - LastGuildInfoTime).TotalMinutes > 10 || force)
            {
                isRequest = true;
                LastGuildInfoTime = currTime;
            }
        }

        // With no session nothing is sent and the method returns false even when a refresh was
        // due.
        if (isRequest && NSession.sm_Session != null)
        {
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInfo(guild_seq, false));
            return true;
        }
        return false;
    }

    public void Push_GuildInfo(NetGuildInfo[] nets)
    {
        if (nets == null)
            return;

        foreach (NetGuildInfo net in nets)
            Push_GuildInfo(net);
    }

    /// <summary>
    /// Upserts by sequence: a new guild gets a fresh NGuildInstance, while a known one keeps its
    /// instance and only has BaseInfo replaced, so its member dictionary and other state survive.
    /// </summary>
    public void Push_GuildInfo(NetGuildInfo net)
    {
        if (net == null)
            return;

        // Convert.ToUInt64 gives the same key whatever numeric type guild_seq holds, matching the
        // ulong keys used elsewhere.
        ulong guildSeq = Convert.ToUInt64(net.guild_seq);
        if (!_GuildInsts.ContainsKey(guildSeq))
            _GuildInsts.Add(guildSeq, new NGuildInstance(net));
        else
            _GuildInsts[guildSeq].BaseInfo = net;
    }

    /// <summary>
    /// Returns the cached guild, or creates a stub holding only sequence and name so later lookups
    /// and member pushes have an instance to attach to; sequence 0 yields null.
    /// </summary>
    public NGuildInstance Push_GuildInst(ulong guildSeq, string guildName)
    {
        if (guildSeq <= 0)
            return null;

        NGuildInstance inst = Find_GuildInst(guildSeq);
        if (inst == null)
        {
            NetGuildInfo net = new NetGuildInfo();
            net.guild_seq = guildSeq;
            net.guild_name = guildName;
            Push_GuildInfo(net);
            inst = Find_GuildInst(guildSeq);
        }
        return inst;
    }

    public NGuildInstance Find_GuildInst(ulong guild_seq)
    {
        if (_GuildInsts.ContainsKey(guild_seq))
            return _GuildInsts[guild_seq];
        return null;
    }

    public NetGuildInfo Find_NetGuildInfo(ulong guild_seq)
    {
        if (_GuildInsts.ContainsKey(guild_seq))
            return _GuildInsts[guild_seq].BaseInfo;
        return null;
    }

    /// <summary>
    /// True when an outgoing join request to that guild is in _Requests; same test as
    /// IsExist_JoinReq, but it returns false instead of failing when the list is null.
    /// </summary>
    public bool Exit_RequestGuild(ulong guild_seq)
    {
        if (_Requests == null)
            return false;

        return _Requests.Find(s => s.guild_seq == guild_seq) != null;
    }

    /// <summary>
    /// Member lists expire per guild: a clean list becomes dirty again 5 server minutes after its
    /// last request, and force sends regardless. The flag and its time are set before the coroutine
    /// starts, so repeated calls in the meantime do not resend.
    /// </summary>
    public bool Request_GuildMemberList(ulong guild_seq, bool force = false)
    {
        if (NSession.sm_Session == null)
            return false;

        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst == null)
            return false;

        // Expiry is only checked when the flag is clear, so a list already marked dirty stays
        // dirty until the next send.
        if (!inst.m_Dirty_Members)
        {
            if ((NSession.sm_Session.GetServerTimeNow() - inst.m_Dirty_Members_Time).TotalMinutes > 5)
                inst.m_Dirty_Members = true;
        }

        if (inst.m_Dirty_Members || force)
        {
            inst.m_Dirty_Members = false;
            inst.m_Dirty_Members_Time = NSession.sm_Session.GetServerTimeNow();
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildMemberList(guild_seq));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces the whole member set: the dictionary is emptied first, then each non-null entry is
    /// added, so members missing from the new array are dropped. A null array leaves the guild with
    /// no members.
    /// </summary>
    public void Push_GuildMembers(ulong guild_seq, NetGuildMemberInfo[] members)
    {
        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst == null)
            return;

        // Clearing happens even when members is null, so an empty server reply empties the cache
        // too.
        inst._Members.Clear();
        if (members != null)
        {
            for (int i = 0; i < members.Length; i++)
            {
                NetGuildMemberInfo member = members[i];
                if (member == null)
                    continue;

                Push_GuildMember(guild_seq, member);
            }
        }
    }

    /// <summary>
    /// Inserts or replaces one member by user sequence and then writes the dictionary size back
    /// into BaseInfo.guild_membercnt, keeping the displayed count in step with the cache.
    /// </summary>
    public void Push_GuildMember(ulong guild_seq, NetGuildMemberInfo member)
    {
        if (guild_seq == 0 || member == null)
            return;

        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst == null)
            return;

        if (inst._Members.ContainsKey(member.user_seq))
            inst._Members[member.user_seq] = member;
        else
            inst._Members.Add(member.user_seq, member);

        // Convert.ToByte throws OverflowException once the member count exceeds 255.
        if (inst.BaseInfo != null)
            inst.BaseInfo.guild_membercnt = Convert.ToByte(inst._Members.Count);
    }

    /// <summary>
    /// Removing a member also refreshes guild_membercnt; an unknown guild or user is ignored.
    /// </summary>
    public void Pop_GuildMember(ulong guild_seq, ulong user_seq)
    {
        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst != null && inst._Members.ContainsKey(user_seq))
        {
            inst._Members.Remove(user_seq);
            if (inst.BaseInfo != null)
                inst.BaseInfo.guild_membercnt = Convert.ToByte(inst._Members.Count);
        }
    }

    public NetGuildMemberInfo Find_GuildMember(ulong guild_seq, ulong user_seq)
    {
        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst != null && inst._Members.ContainsKey(user_seq))
            return inst._Members[user_seq];
        return null;
    }

    /// <summary>
    /// Searches every cached guild and returns the first match found in dictionary enumeration
    /// order, or null.
    /// </summary>
    public NetGuildMemberInfo Find_GuildMember(ulong user_seq)
    {
        foreach (KeyValuePair<ulong, NGuildInstance> pair in _GuildInsts)
        {
            if (pair.Value._Members.ContainsKey(user_seq))
                return pair.Value._Members[user_seq];
        }
        return null;
    }

    /// <summary>
    /// Nicknames are compared with string.Compare, which is case-sensitive and culture-aware; the
    /// first match wins.
    /// </summary>
    public NetGuildMemberInfo Find_GuildMemberByNickName(ulong guild_seq, string nick_name)
    {
        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst != null)
        {
            foreach (KeyValuePair<ulong, NetGuildMemberInfo> pair in inst._Members)
            {
                if (string.Compare(pair.Value.user_nickname, nick_name) == 0)
                    return pair.Value;
            }
        }
        return null;
    }

    /// <summary>
    /// Only a player without a guild fetches outgoing join requests, and only while the flag is
    /// dirty; nothing here re-marks it on a timer, so it refetches only after DirtyClear or Clear.
    /// </summary>
    public bool Request_GuildJoinReqList()
    {
        if (NSession.sm_Session == null)
            return false;

        if (!ExistGuild && m_Dirty_GuildJoinReqList)
        {
            m_Dirty_GuildJoinReqList = false;
            StartCoroutine(NSession.sm_Session.Process_GuildJoinReqList());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search over outgoing join requests by guild sequence.
    /// </summary>
    public bool IsExist_JoinReq(ulong guild_seq)
    {
        for (int i = 0; i < _Requests.Count; i++)
        {
            if (_Requests[i].guild_seq == guild_seq)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Replaces the outgoing request list; a null or empty array just leaves it empty.
    /// </summary>
    public void Push_JoinReqList(NetGuildJoinReqInfo[] array)
    {
        _Requests.Clear();
        if (array != null && array.Length > 0)
            _Requests.AddRange(array);
    }

    public void Push_JoinReq(NetGuildJoinReqInfo guild)
    {
        if (guild != null)
            _Requests.Add(guild);
    }

    /// <summary>
    /// Removes only the first request for that guild, if any.
    /// </summary>
    public void Pop_JoinReq(ulong guild_seq)
    {
        for (int i = 0; i < _Requests.Count; i++)
        {
            if (_Requests[i].guild_seq == guild_seq)
            {
                _Requests.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// The recommend list is refetched at most once per server minute; the timer marks the flag
    /// dirty and the flag decides whether a coroutine starts.
    /// </summary>
    public bool Request_GuildRecommendList()
    {
        if (NSession.sm_Session == null)
            return false;

        DateTime currTime = NSession.sm_Session.GetServerTimeNow();
        if ((currTime - LastRecommendTime).TotalMinutes >= 1)
        {
            m_Dirty_Recommends = true;
            LastRecommendTime = currTime;
        }

        if (m_Dirty_Recommends)
        {
            m_Dirty_Recommends = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildRecommendList());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Pages relative to the first cached war rank; only the sign of page_mark counts, so it moves
    /// at most one page. Returns false without a session or when the start rank would be negative.
    /// </summary>
    public bool Request_GuildWarRankList(int page_mark = 0, bool myGuildRank = false, bool bForce = false)
    {
        if (NSession.sm_Session == null)
            return false;

        // Normalising to -1, 0 or 1 means page_mark 5 and page_mark 1 both move one page forward,
        // and 0 reloads the current page.
        if (page_mark < 0)
            page_mark = -1;
        else if (page_mark > 0)
            page_mark = 1;

        // Example with a page size of 20: a first cached rank of 21 and page_mark -1 give 21 - 20
        // = 1; with an empty list the first rank is 1, so 1 - 20 is negative and nothing is sent.
        int startRank = GetFirstWarRank;
        startRank += NConstantsCS.GuildDefine.RANK_PAGE_MAX * page_mark;
        if (startRank < 0)
            return false;

        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarRankList(startRank, myGuildRank));
        return true;
    }

    /// <summary>
    /// Stores one page of war ranking, refreshes the player's own guild rank from it and sorts the
    /// page by guild_war_rank ascending.
    /// </summary>
    public void Push_WarRank(NetGuildInfo[] guilds)
    {
        // An empty or null page leaves the previous list in place, so a paging request past the
        // last rank keeps showing the last page.
        if (guilds == null || guilds.Length <= 0)
            return;

        ClearWarRankList();
        _WarRankList.AddRange(guilds);

        NGuildInstance myGuild = MyGuildInst;
        if (myGuild != null)
        {
            // The player's guild only gets updated when it appears on this page; otherwise its war
            // rank keeps its old value.
            NetGuildInfo myInfo = Array.Find(guilds, s => s.guild_seq == myGuild.Seq);
            if (myInfo != null)
                myGuild.UpdateWarRank(myInfo);
        }

        // List.Sort is not stable, so guilds with equal war rank can come out in any order; a null
        // entry compares equal to everything.
        _WarRankList.Sort(delegate (NetGuildInfo a, NetGuildInfo b)
        {
            if (a != null && b != null)
            {
                if (a.guild_war_rank > b.guild_war_rank)
                    return 1;
                if (a.guild_war_rank < b.guild_war_rank)
                    return -1;
                return 0;
            }
            return 0;
        });
    }

    /// <summary>
    /// Same paging rule as Request_GuildWarRankList, but based on the first cached entry of the
    /// general rank list.
    /// </summary>
    public bool Request_GuildRankList(int page_mark = 0, bool myGuildRank = false, bool bForce = false)
    {
        if (NSession.sm_Session == null)
            return false;

        if (page_mark < 0)
            page_mark = -1;
        else if (page_mark > 0)
            page_mark = 1;

        int startRank = GetFirstRank;
        startRank += NConstantsCS.GuildDefine.RANK_PAGE_MAX * page_mark;
        if (startRank < 0)
            return false;

        NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildRankList(startRank, myGuildRank));
        return true;
    }

    /// <summary>
    /// Replaces the recommendations; a null array leaves the list empty.
    /// </summary>
    public void Push_Recommends(NetGuildInfo[] guilds)
    {
        _Recommends.Clear();
        if (guilds != null)
            _Recommends.AddRange(guilds);
    }

    /// <summary>
    /// Stores one general ranking page, copies the player's guild rank and rank points from it when
    /// present, and sorts by rank ascending; an empty page keeps the old list.
    /// </summary>
    public void Push_Rank(NetGuildInfo[] guilds)
    {
        if (guilds == null || guilds.Length <= 0)
            return;

        ClearRankList();
        _RankList.AddRange(guilds);

        NGuildInstance myGuild = MyGuildInst;
        if (myGuild != null)
        {
            NetGuildInfo myInfo = Array.Find(guilds, s => s.guild_seq == myGuild.Seq);
            if (myInfo != null)
            {
                myGuild.Rank = myInfo.rank;
                myGuild.RankPoint = myInfo.rank_point;
            }
        }

        _RankList.Sort(delegate (NetGuildInfo a, NetGuildInfo b)
        {
            if (a != null && b != null)
            {
                if (a.rank > b.rank)
                    return 1;
                if (a.rank < b.rank)
                    return -1;
                return 0;
            }
            return 0;
        });
    }

    /// <summary>
    /// Only a guild member fetches incoming join requests, and the cached list is emptied before
    /// the request so stale applicants are not shown while it is in flight.
    /// </summary>
    public bool Request_GuildJoinReqRecvList()
    {
        if (ExistGuild && m_Dirty_GuildJoinReqRecvList)
        {
            m_Dirty_GuildJoinReqRecvList = false;
            _RequestRecvs.Clear();
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildJoinReqRecvList());
            return true;
        }
        return false;
    }

    /// <summary>
    /// The flag goes back to dirty when the reply is stored, so the next
    /// Request_GuildJoinReqRecvList call fetches again instead of treating the list as fresh.
    /// </summary>
    public void Push_GuildJoinReqRecvList(NetGuildJoinReqRecvInfo[] array)
    {
        m_Dirty_GuildJoinReqRecvList = true;
        _RequestRecvs.Clear();
        if (array != null && array.Length > 0)
            _RequestRecvs.AddRange(array);
    }

    public void Pop_GuildJoinReqRecv(ulong seq)
    {
        for (int i = 0; i < _RequestRecvs.Count; i++)
        {
            if (_RequestRecvs[i].user_seq == seq)
            {
                _RequestRecvs.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Rebuilds the player's own sent-troop sequences from the card troop inventory: every card
    /// marked IsSendTroop across all troops is added once. Without that inventory or its troop
    /// dictionary the list is left as it was.
    /// </summary>
    public void Update_MySendTroops()
    {
        if (NCardTroopInven.sm_Instance == null)
            return;
        if (NCardTroopInven.sm_Instance.TroopDic == null)
            return;

        _MySendTroops.Clear();
        foreach (List<NCardInstance> troop in NCardTroopInven.sm_Instance.TroopDic.m_TroopInfoList)
        {
            if (troop == null)
                continue;

            for (int i = 0; i < troop.Count; i++)
            {
                NCardInstance card = troop[i];
                if (!card.IsSendTroop)
                    continue;

                // Push_MySendTroops ignores sequence 0 and duplicates, so a card appearing in two
                // troops is only listed once.
                Push_MySendTroops((ulong)card.BaseInfo.card_seq);
            }
        }
    }

    public bool Push_MySendTroops(ulong[] seqs)
    {
        if (seqs != null)
        {
            foreach (ulong seq in seqs)
                Push_MySendTroops(seq);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Adds a card sequence once; returns false for 0 or a sequence already present.
    /// </summary>
    public bool Push_MySendTroops(ulong seq)
    {
        if (seq == 0)
            return false;

        if (!_MySendTroops.Contains(seq))
        {
            _MySendTroops.Add(seq);
            return true;
        }
        return false;
    }

    public void Clear_MySendTroops()
    {
        _MySendTroops.Clear();
    }

    /// <summary>
    /// Removing a sequence also clears IsSendTroop on the matching card in the troop inventory,
    /// keeping the card flag and this list in agreement.
    /// </summary>
    public bool Pop_MySendTroops(ulong seq)
    {
        if (_MySendTroops.Contains(seq))
        {
            _MySendTroops.Remove(seq);
            if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
            {
                NCardInstance card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(seq);
                if (card != null)
                    card.IsSendTroop = false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// The guild's sent-card list is refetched every 30 seconds or on force, but only for a guild
    /// member; the timer only marks the flag dirty.
    /// </summary>
    public bool Request_GuildCardList(bool bForce = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastSendTroopTime).TotalSeconds >= 30 || bForce)
            m_Dirty_GuildSendTroopsList = true;

        if (ExistGuild && m_Dirty_GuildSendTroopsList)
        {
            LastSendTroopTime = currTime;
            m_Dirty_GuildSendTroopsList = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCardList());
            return true;
        }
        return false;
    }

    public void Push_GuildSendTroopsList(NetGuildCardInfo[] infos)
    {
        if (infos == null)
            return;

        foreach (NetGuildCardInfo info in infos)
            Push_GuildSendTroopsList(info);
    }

    /// <summary>
    /// Turns one server card record into an NCardInstance owned by another member and appends it; a
    /// card sequence already present is skipped, so repeated pages cannot add duplicates.
    /// </summary>
    public void Push_GuildSendTroopsList(NetGuildCardInfo info)
    {
        if (info == null)
            return;

        if (_SendTroops.Find(s => s.Card_Seq == info.card_seq) != null)
            return;

        NCardInfo cardInfo = new NCardInfo(info.card_index);
        cardInfo.user_seq = info.user_seq;
        cardInfo.card_seq = info.card_seq;
        cardInfo.card_exp = info.card_exp;
        cardInfo.costume_index = info.costume;
        cardInfo.card_enhance_point = (ushort)info.card_enhance_point;
        cardInfo.card_transcendence = info.card_transcendence;
        cardInfo.card_heir_level = (uint)info.card_heir_level;
        // A slot position of 0 means the card is not placed at a gate, so no guild-gate deck slot
        // is set.
        if (info.troop_slot_pos > 0)
            cardInfo.SetDeckSlotPos(TroopType.Troop_GuildGate, info.troop_num, info.troop_slot_pos);

        NCardInstance cardInst = new NCardInstance(cardInfo);
        cardInst.Owner_NickName = info.nick_name;
        cardInst.DirtyFlag = true;
        _SendTroops.Add(cardInst);
    }

    public void Pop_GuildSendTroopsList(ulong seq)
    {
        for (int i = 0; i < _SendTroops.Count; i++)
        {
            if (seq == _SendTroops[i].Card_Seq)
            {
                _SendTroops.Remove(_SendTroops[i]);
                return;
            }
        }
    }

    public void ClearSendTroops()
    {
        _SendTroops.Clear();
    }

    /// <summary>
    /// bForce defaults to true, so a plain call always refetches the castle; otherwise the interval
    /// is RefreshSecond, which is shorter or longer depending on the war state.
    /// </summary>
    public bool RefreshCastleInfo(bool bForce = true)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastCastleInfo).TotalSeconds >= RefreshSecond || bForce)
            m_Dirty_GuildCastleInfo = true;

        if (m_Dirty_GuildCastleInfo)
        {
            LastCastleInfo = currTime;
            m_Dirty_GuildCastleInfo = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCastleInfo(GuildSeq));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Needs a war instance because the enemy guild sequence comes from its war info; same timing
    /// rule as RefreshCastleInfo.
    /// </summary>
    public bool RefreshEnemyCastleInfo(bool bForce = true)
    {
        if (m_GuildWarInst == null)
            return false;

        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastEnemyCastleInfo).TotalSeconds >= RefreshSecond || bForce)
            m_Dirty_EnemyGuildCastleInfo = true;

        if (m_Dirty_EnemyGuildCastleInfo)
        {
            LastEnemyCastleInfo = currTime;
            m_Dirty_EnemyGuildCastleInfo = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildCastleInfo(m_GuildWarInst.NetGuildWarInfo.enemy_guild_seq));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Rebuilds one gate's formation in the player's castle from a server summary. It first
    /// detaches every card currently at that gate, then places each summarised card found in
    /// _SendTroops at its new slot, and finally asks the send-troop GUI to redraw each affected
    /// card once.
    /// </summary>
    public void RefreshTroopDicBySimpleInfo(NGuildGate gate, List<NetGuildTroopSimpleInfo> simple)
    {
        if (MyGuildInst == null || MyGuildInst.GuildCastleInst == null)
            return;

        // Cards are looked up in _SendTroops, so the rebuild is skipped while that list is marked
        // dirty and due for refetch.
        if (m_Dirty_GuildSendTroopsList)
            return;

        NGuildCastleInstance castle = MyGuildInst.GuildCastleInst;
        // The gate value doubles as the troop number, so gate N maps to NTroopsNo N.
        castle.RemoveTroopSimple((NTroopsNo)gate);

        List<ulong> changedSeqs = new List<ulong>();
        if (castle.TroopDic != null)
        {
            List<NCardInstance> cards = castle.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, (NTroopsNo)gate);
            if (cards != null)
            {
                for (int i = 0; i < cards.Count; i++)
                {
                    if (cards[i] == null)
                        continue;

                    // Old placements are removed and remembered first, so a card that left the
                    // gate is still redrawn in the GUI.
                    cards[i].BaseInfo.RemoveCardTroopInfo(TroopType.Troop_GuildGate);
                    if (!changedSeqs.Contains(cards[i].Card_Seq))
                        changedSeqs.Add(cards[i].Card_Seq);
                }
            }
            castle.TroopDic.ClearTroops((NTroopsNo)gate);
        }

        for (int i = 0; i < simple.Count; i++)
        {
            NetGuildTroopSimpleInfo info = simple[i];
            if (info == null)
                continue;

            NCardInstance card = Find_CardInst_InSendTroops(info.card_seq);
            if (card == null)
                continue;

            // Withdrawing before re-joining keeps a card that moved to a different slot from being
            // listed twice in the troop dictionary.
            castle.TroopDic.Withdraw(card.CardGuid);
            card.BaseInfo.RemoveCardTroopInfo(TroopType.Troop_GuildGate);
            card.BaseInfo.SetDeckSlotPos(TroopType.Troop_GuildGate, info.troop_num, info.troop_slot_pos);
            castle.TroopDic.TroopJoin(card);
            castle.UpdateTroopSimple(info.troop_num, info.troop_slot_pos, (int)info.card_index, info.card_seq);
            if (!changedSeqs.Contains(card.Card_Seq))
                changedSeqs.Add(card.Card_Seq);
        }

        // changedSeqs holds each card once, so cards that were both removed and re-added are only
        // redrawn once.
        if (NGuildSendTroopListGui.sm_Instance != null)
        {
            for (int i = 0; i < changedSeqs.Count; i++)
                NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGuiByCardSeq(changedSeqs[i]);
        }
    }

    /// <summary>
    /// Full version of the gate rebuild: all four guild gates are emptied, then every listed card
    /// is placed again and the GUI redraws each affected card once. Skipped while the sent-card
    /// list is dirty or the castle troop dictionary is missing.
    /// </summary>
    public void RefreshTroopDicByInOut(List<NetGuildTroopInfo> guild_troop_list)
    {
        if (MyGuildInst == null || MyGuildInst.GuildCastleInst == null || MyGuildInst.GuildCastleInst.TroopDic == null)
            return;

        if (m_Dirty_GuildSendTroopsList)
            return;

        NGuildCastleInstance castle = MyGuildInst.GuildCastleInst;
        List<ulong> changedSeqs = new List<ulong>();
        // Gates are numbered 1 to 4 here; empty gates are skipped, so their simple entries are not
        // removed.
        for (int gate = 1; gate < 5; gate++)
        {
            List<NCardInstance> cards = castle.TroopDic.GetDeckCardList(TroopType.Troop_GuildGate, (NTroopsNo)gate);
            if (cards == null || cards.Count <= 0)
                continue;

            for (int i = 0; i < cards.Count; i++)
            {
                if (cards[i] == null)
                    continue;

                cards[i].BaseInfo.RemoveCardTroopInfo(TroopType.Troop_GuildGate);
                if (!changedSeqs.Contains(cards[i].Card_Seq))
                    changedSeqs.Add(cards[i].Card_Seq);
            }
            castle.TroopDic.ClearTroops((NTroopsNo)gate);
            castle.RemoveTroopSimple((NTroopsNo)gate);
        }

        for (int i = 0; i < guild_troop_list.Count; i++)
        {
            NetGuildTroopInfo info = guild_troop_list[i];
            if (info == null)
                continue;

            NCardInstance card = Find_CardInst_InSendTroops(info.card_seq);
            if (card == null)
                continue;

            card.BaseInfo.SetDeckSlotPos(TroopType.Troop_GuildGate, info.troop_num, info.troop_slot_pos);
            castle.TroopDic.TroopJoin(card);
            castle.UpdateTroopSimple(info.troop_num, info.troop_slot_pos, card.CardData.m_CardIndex, card.Card_Seq);
            if (!changedSeqs.Contains(card.Card_Seq))
                changedSeqs.Add(card.Card_Seq);
        }

        if (NGuildSendTroopListGui.sm_Instance != null)
        {
            for (int i = 0; i < changedSeqs.Count; i++)
                NGuildSendTroopListGui.sm_Instance.UpdateGuildSendTroopListGuiByCardSeq(changedSeqs[i]);
        }
    }

    public bool Request_CastleTroopList(ulong guild_seq, ulong castle_seq)
    {
        if (NSession.sm_Session == null)
            return false;

        NGuildInstance inst = Find_GuildInst(guild_seq);
        if (inst == null)
            return false;

        return false;
    }

    public bool Request_GuildWarContributivenessRank()
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastContributivenessRankTime).TotalSeconds > 60)
            m_Dirty_ContributivenessRank = true;

        if (m_Dirty_ContributivenessRank)
        {
            LastContributivenessRankTime = currTime;
            m_Dirty_ContributivenessRank = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarContributivenessRank());
            return true;
        }
        return false;
    }

    /// <summary>
    /// War info refreshes every GUILD_STATE_WAR_DELAYTIME seconds or on force; the time is stamped
    /// only when a request actually starts.
    /// </summary>
    public bool Request_GuildWarInfo(bool force = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastWarInfoTime).TotalSeconds >= NConstantsCS.GuildWarDefine.GUILD_STATE_WAR_DELAYTIME || force)
            m_Dirty_GuildWarInfo = true;

        if (m_Dirty_GuildWarInfo)
        {
            LastWarInfoTime = currTime;
            m_Dirty_GuildWarInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarInfo());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each gate has its own dirty flag in the guild instance, so a gate's troop list is fetched
    /// once until forced or re-marked elsewhere.
    /// </summary>
    public bool Request_GuildWarCastleTroop(ulong guildSeq, NGuildGate guildGate, bool bForce = false)
    {
        NGuildInstance inst = Find_GuildInst(guildSeq);
        if (inst != null)
        {
            // Gates are 1-based while the flag array is 0-based: gate 1 uses slot 0.
            int gateIndex = (int)guildGate - 1;
            if (inst.m_Dirty_GuildWarCastleTroop != null && gateIndex < inst.m_Dirty_GuildWarCastleTroop.Length)
            {
                if (bForce)
                    inst.m_Dirty_GuildWarCastleTroop[gateIndex] = true;

                if (inst.m_Dirty_GuildWarCastleTroop[gateIndex])
                {
                    inst.m_Dirty_GuildWarCastleTroop[gateIndex] = false;
                    NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarCastleTroop(guildSeq, guildGate));
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Needs the current war's sequence from GuildWarInst; the history request is sent when the
    /// flag is dirty or more than 30 seconds have passed since LastWarHistoryTime.
    /// </summary>
    public bool Request_GuildWarHistory(NGuildGate guildGate)
    {
        if (GuildWarInst == null || GuildWarInst.NetGuildWarInfo == null)
            return false;

        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastWarHistoryTime).TotalSeconds > 30)
            m_Dirty_GuildWarHistory = true;

        if (m_Dirty_GuildWarHistory)
        {
            m_Dirty_GuildWarHistory = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarHistory(GuildWarInst.NetGuildWarInfo.guild_war_seq, guildGate));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts the polling chain for war summary info for a guild member. restart stops the current
    /// poll first; otherwise an existing poll is left alone, so calling this repeatedly never
    /// starts a second one.
    /// </summary>
    public void Start_Request_GuildWarSimpleInfo(bool restart = false)
    {
        if (!ExistGuild)
            return;

        if (restart)
            Stop_Request_GuildWarSimpleInfo(false);

        if (m_IEWarSimpleInfo != null)
            return;

        m_IEWarSimpleInfo = Request_GuildWarSimpleInfo();
        if (m_IEWarSimpleInfo != null)
            StartCoroutine(m_IEWarSimpleInfo);
    }

    /// <summary>
    /// refresh true is used from inside the polling coroutine itself: the handle is dropped without
    /// StopCoroutine so the coroutine can go on to send its request. Either way the flag is set
    /// dirty so the next poll does not wait.
    /// </summary>
    public void Stop_Request_GuildWarSimpleInfo(bool refresh = false)
    {
        if (m_IEWarSimpleInfo != null && !refresh)
            StopCoroutine(m_IEWarSimpleInfo);

        m_IEWarSimpleInfo = null;
        m_Dirty_GuildWarSimpleInfo = true;
    }

    public bool Request_GuildWarSimpleInfo(NGuildGate gate)
    {
        if (gate == 0)
            return false;

        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarMyCastleTroop(gate));
        return false;
    }

    /// <summary>
    /// One poll step: when the data is not dirty and the last request was less than
    /// WarSimpleInfoTime_Max seconds ago, it waits a full WarSimpleInfoTime_Max before sending. It
    /// then releases its own handle and starts the session request; Recv_GuildWarSimpleInfo starts
    /// the next step, so polling goes on as long as replies arrive.
    /// </summary>
    private IEnumerator Request_GuildWarSimpleInfo()
    {
        DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if (!m_Dirty_GuildWarSimpleInfo)
        {
            TimeSpan accDateTime = now - m_WarSimpleInfoLastTime;
            // The wait is the full maximum, not the remainder; for example, a request 2 seconds
            // ago still waits the whole WarSimpleInfoTime_Max.
            if (accDateTime.TotalSeconds < NConstantsCS.GuildSetting.WarSimpleInfoTime_Max)
                yield return new WaitForSeconds((float)NConstantsCS.GuildSetting.WarSimpleInfoTime_Max);
        }

        // Releasing the handle here lets Recv_GuildWarSimpleInfo schedule the next step; the flag
        // that Stop sets dirty is cleared again on the next line.
        Stop_Request_GuildWarSimpleInfo(true);
        m_Dirty_GuildWarSimpleInfo = false;
        m_WarSimpleInfoLastTime = now;

        if (NSession.sm_Session != null)
            StartCoroutine(NSession.sm_Session.Process_GuildWarSimpleInfo());
    }

    /// <summary>
    /// Handles a war summary reply: polling continues only in the lobby or guild stages, and the
    /// player gets a notice when the guild's war state differs from prepState.
    /// </summary>
    public void Recv_GuildWarSimpleInfo(NGuildWarState prepState)
    {
        if (NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Lobby && NSession.sm_Session.CurrentStage != NSceneStage.SceneStage_Guild)
            return;

        Start_Request_GuildWarSimpleInfo(false);

        if (sm_Instance.MyGuildInst == null)
            return;

        // No change in state means no message, so a notice shows once per transition, not on every
        // poll.
        if (prepState == sm_Instance.MyGuildInst.War_State)
            return;

        switch (sm_Instance.MyGuildInst.War_State)
        {
            case NGuildWarState.None:
                // Matching falling back to None opens a notice that no opponent guild was found,
                // shown only to the master; entering War opens the war-start notice for everyone.
                if (prepState == NGuildWarState.Matching && sm_Instance.IsMaster)
                    NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("대전상대길드못찾음"), (MonoBehaviour)null, string.Empty);
                break;
            case NGuildWarState.War:
                NOkMessageBox.OpenMessageBox(NUtil.Localize("Label_Common_Notify"), NUtil.Localize("길드전시작메세지"), (MonoBehaviour)null, string.Empty);
                break;
        }
    }

    /// <summary>
    /// Empty text gives null; otherwise ulong.Parse throws on text that is not an unsigned integer.
    /// </summary>
    public NCardInstance Find_CardInst(string seq)
    {
        if (string.IsNullOrEmpty(seq))
            return null;

        return Find_CardInst(ulong.Parse(seq));
    }

    public NCardInstance Find_CardInst(ulong seq)
    {
        return Find_CardInst_InSendTroops(seq);
    }

    /// <summary>
    /// Only guild sent-troop cards are searched, not the player's own inventory; first match by
    /// card sequence.
    /// </summary>
    public NCardInstance Find_CardInst_InSendTroops(ulong seq)
    {
        foreach (NCardInstance card in _SendTroops)
        {
            if (card.Card_Seq == seq)
                return card;
        }
        return null;
    }

    /// <summary>
    /// Force sends at once and restarts the 10-second window; otherwise a request goes out when the
    /// flag is dirty or more than 10 server seconds have passed.
    /// </summary>
    public bool Request_GuildSkillInfo(bool force = false, uint complete_key = 0)
    {
        if (NSession.sm_Session == null)
            return false;

        DateTime currTime = NSession.sm_Session.GetServerTimeNow();
        if (force)
        {
            LastGuildSkillInfoTime = currTime;
            m_Dirty_GuildLabSkillInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSkillInfo(complete_key));
            return true;
        }

        if ((currTime - LastGuildSkillInfoTime).TotalSeconds > 10)
            m_Dirty_GuildLabSkillInfo = true;

        if (m_Dirty_GuildLabSkillInfo)
        {
            LastGuildSkillInfoTime = currTime;
            m_Dirty_GuildLabSkillInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSkillInfo(complete_key));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same timing as Request_GuildSkillInfo; completeLab is passed through to the session request,
    /// with Max as the default.
    /// </summary>
    public bool Request_GuildLabInfo(bool force = false, NGuildLaboratory completeLab = NGuildLaboratory.Max)
    {
        if (NSession.sm_Session == null)
            return false;

        DateTime currTime = NSession.sm_Session.GetServerTimeNow();
        if (force)
        {
            LastGuildLabInfoTime = currTime;
            m_Dirty_GuildLabTechInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabInfo(completeLab));
            return true;
        }

        if ((currTime - LastGuildLabInfoTime).TotalSeconds > 10)
            m_Dirty_GuildLabTechInfo = true;

        if (m_Dirty_GuildLabTechInfo)
        {
            LastGuildLabInfoTime = currTime;
            m_Dirty_GuildLabTechInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildLabInfo(completeLab));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Training info has no timer: it is fetched when the flag is dirty or on force.
    /// </summary>
    public bool Request_GuildTrainingInfo(bool force = false)
    {
        if (NSession.sm_Session == null)
            return false;

        if (m_Dirty_GuildTrainingInfo || force)
        {
            m_Dirty_GuildTrainingInfo = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTrainingInfo());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Always looks in the player's own guild, so a user from another cached guild gets Normal.
    /// </summary>
    public NGuildGrade GetGuildGrade(ulong user_seq)
    {
        NGuildInstance inst = Find_GuildInst(GuildSeq);
        if (inst != null)
            return inst.GetGuildGrade(user_seq);
        return NGuildGrade.Normal;
    }

    /// <summary>
    /// Returns the first member whose grade is Master, scanning the player's guild only.
    /// </summary>
    public NetGuildMemberInfo GetMaster()
    {
        if (MyGuildInst != null)
        {
            foreach (NetGuildMemberInfo member in MyGuildInst.Memebers)
            {
                if (member == null)
                    continue;

                if (member.guild_member_grade == NGuildGrade.Master)
                    return member;
            }
        }
        return null;
    }

    public ulong GetMasterUserSeq()
    {
        if (MyGuildInst != null)
        {
            foreach (NetGuildMemberInfo member in MyGuildInst.Memebers)
            {
                if (member == null)
                    continue;

                if (member.guild_member_grade == NGuildGrade.Master)
                    return member.user_seq;
            }
        }
        return 0;
    }

    /// <summary>
    /// The first war info creates the war instance; later ones update it, so references to
    /// GuildWarInst stay valid.
    /// </summary>
    public void SetGuildWarInfo(NetGuildWarInfo guildWarInfo)
    {
        if (guildWarInfo == null)
            return;

        if (m_GuildWarInst == null)
            m_GuildWarInst = new NGuildWarInstance(guildWarInfo);
        else
            m_GuildWarInst.UpdateNetGuildInfo(guildWarInfo);
    }

    /// <summary>
    /// DateTime.MinValue in either bound means the war window is not known yet; the window includes
    /// both ends.
    /// </summary>
    public bool IsGuildEnableTime()
    {
        if (WarEnableStart == DateTime.MinValue || WarEnableEnd == DateTime.MinValue)
            return false;

        DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        return WarEnableStart <= now && WarEnableEnd >= now;
    }

    /// <summary>
    /// Counts down to the window's end while inside it, otherwise to its start. Only the hour,
    /// minute and second components are printed, so whole days are left out: 1 day 2 h 5 min 3 s
    /// prints "02:05:03".
    /// </summary>
    public string GetGuildEnableTimeString()
    {
        if (WarEnableStart == DateTime.MinValue || WarEnableEnd == DateTime.MinValue)
            return string.Empty;

        DateTime now = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        TimeSpan remain;
        if (WarEnableStart <= now && WarEnableEnd >= now)
            remain = WarEnableEnd - now;
        else
            remain = WarEnableStart - now;

        string hours = remain.Hours >= 10 ? remain.Hours.ToString() : string.Format("0{0}", remain.Hours);
        string minutes = remain.Minutes >= 10 ? remain.Minutes.ToString() : string.Format("0{0}", remain.Minutes);
        string seconds = remain.Seconds >= 10 ? remain.Seconds.ToString() : string.Format("0{0}", remain.Seconds);
        return string.Format("{0}:{1}:{2}", hours, minutes, seconds);
    }

    /// <summary>
    /// Damage scales with the share of players killed: kills / players *
    /// GUILD_WAR_GATE_DAMAGE_FACTOR, plus GUILD_WAR_GATE_DAMAGE_BONUS when every player was killed.
    /// Example: 3 of 4 killed gives 0.75 * factor, truncated, with no bonus; 4 of 4 gives factor +
    /// bonus, the cap.
    /// </summary>
    public static int GetTotalGateDamage()
    {
        int damage = 0;
        if (NEnemyManager.sm_Instance != null)
        {
            int totalKill = NEnemyManager.sm_Instance.DeckTotalKill;
            int playerCount = NEnemyManager.sm_Instance.m_PlayerList.Count;
            int bonus = 0;
            if (totalKill == playerCount)
                bonus = NConstants.GUILD_WAR_GATE_DAMAGE_BONUS;

            // Zero players or zero kills give 0, which keeps the division from running on an empty
            // list.
            float killDamage = (playerCount > 0 && totalKill > 0) ? (float)totalKill / playerCount * NConstants.GUILD_WAR_GATE_DAMAGE_FACTOR : 0f;
            damage = Mathf.Clamp((int)killDamage + bonus, 0, NConstants.GUILD_WAR_GATE_DAMAGE_BONUS + NConstants.GUILD_WAR_GATE_DAMAGE_FACTOR);
        }
        return damage;
    }

    /// <summary>
    /// The master holds every authority; a sub-master holds only those whose flag is set in
    /// GuildPermission; any other grade holds none.
    /// </summary>
    public bool HaveAuthority(NGuildAuthority guildAuthority)
    {
        if (GuildGrade == NGuildGrade.Master)
            return true;

        if (GuildGrade == NGuildGrade.SubMaster)
        {
            switch (guildAuthority)
            {
                case NGuildAuthority.Deportation:
                    if (GuildPermission.deportation)
                        return true;
                    break;
                case NGuildAuthority.Join:
                    if (GuildPermission.join)
                        return true;
                    break;
                case NGuildAuthority.Laboratory:
                    if (GuildPermission.laboratory)
                        return true;
                    break;
                case NGuildAuthority.Notice:
                    if (GuildPermission.notice)
                        return true;
                    break;
                case NGuildAuthority.JoinCondition:
                    if (GuildPermission.joincondition)
                        return true;
                    break;
                case NGuildAuthority.SendTroop:
                    if (GuildPermission.sendtroop)
                        return true;
                    break;
                case NGuildAuthority.Dungeon:
                    if (GuildPermission.dungeon)
                        return true;
                    break;
                case NGuildAuthority.Gold:
                    if (GuildPermission.gold)
                        return true;
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the player's own member entry, found by nickname, and only for someone with gold
    /// authority; everyone else gets 0.
    /// </summary>
    public byte GetSendGoldCount()
    {
        if (HaveAuthority(NGuildAuthority.Gold) && MyGuildInst != null && NUserInstance.sm_Instance != null)
        {
            NetGuildMemberInfo member = Find_GuildMemberByNickName(MyGuildInst.Seq, NUserInstance.sm_Instance.m_NickName);
            if (member != null)
                return member.gold_send_cnt;
        }
        return 0;
    }

    public void SetSendGoldCount(byte sendGold)
    {
        if (HaveAuthority(NGuildAuthority.Gold) && MyGuildInst != null && NUserInstance.sm_Instance != null)
        {
            NetGuildMemberInfo member = Find_GuildMemberByNickName(MyGuildInst.Seq, NUserInstance.sm_Instance.m_NickName);
            if (member != null)
                member.gold_send_cnt = sendGold;
        }
    }

    public bool Request_GuildSubMasterPermission()
    {
        if (m_Dirty_SubMasterPermission)
        {
            m_Dirty_SubMasterPermission = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildSubMasterPermission());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Member notifications are fetched when the flag is dirty or more than 5 server minutes have
    /// passed.
    /// </summary>
    public bool Request_GuildMemberNotify()
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastNewMemberTime).TotalMinutes > 5)
            m_Dirty_MemberNotify = true;

        if (m_Dirty_MemberNotify)
        {
            LastNewMemberTime = currTime;
            m_Dirty_MemberNotify = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildMemberNotify());
            return true;
        }
        return false;
    }

    /// <summary>
    /// My-info updates follow the same 5-minute rule; bImmediately sends regardless.
    /// </summary>
    public bool Request_GuildMyInfoUpdate(bool bImmediately = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastGuildMyInfoTime).TotalMinutes > 5)
            m_Dirty_GuildMyInfoUpdate = true;

        if (m_Dirty_GuildMyInfoUpdate || bImmediately)
        {
            LastGuildMyInfoTime = currTime;
            m_Dirty_GuildMyInfoUpdate = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildMyInfoUpdate());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Immediate sends restart the one-minute window, so a scheduled refresh cannot follow right
    /// after.
    /// </summary>
    public bool Request_GuildGoldInfoUpdate(bool bImmediately = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if (bImmediately)
        {
            LastGuildGoldInfoTime = currTime;
            m_Dirty_GuildGoldInfoUpdate = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildGoldInfo());
            return true;
        }

        if ((currTime - LastGuildGoldInfoTime).TotalMinutes > 1)
            m_Dirty_GuildGoldInfoUpdate = true;

        if (m_Dirty_GuildGoldInfoUpdate)
        {
            LastGuildGoldInfoTime = currTime;
            m_Dirty_GuildGoldInfoUpdate = false;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildGoldInfo());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Updates the cached grade of matching members in the player's guild; other guilds' caches are
    /// not touched.
    /// </summary>
    public void UpdateChangeGuildGrade(ulong userSeq, NGuildGrade grade)
    {
        if (MyGuildInst == null)
            return;

        foreach (NetGuildMemberInfo member in MyGuildInst.Memebers)
        {
            if (member != null && member.user_seq == userSeq)
                member.guild_member_grade = grade;
        }
    }

    /// <summary>
    /// Attendance and reward info are refetched once per day-of-month change, checked against
    /// LastRewardTime. bForce only affects reward info, and the result is true when either request
    /// was started.
    /// </summary>
    public bool Request_Guild_AttendenceAndRewardInfo(bool bForce = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        // Example: last fetched on the 5th at 23:50 and checked on the 6th at 00:10, Day differs,
        // so both flags become dirty.
        if (!m_Dirty_Attend && LastRewardTime.Day != currTime.Day)
            m_Dirty_Attend = true;

        if (!m_Dirty_GuildRewardInfo && LastRewardTime.Day != currTime.Day)
            m_Dirty_GuildRewardInfo = true;

        // The date is stamped before sending so the day check stays quiet until the day changes
        // again.
        if (m_Dirty_Attend || m_Dirty_GuildRewardInfo)
            LastRewardTime = currTime;

        bool isRequest = false;
        if (m_Dirty_Attend)
        {
            isRequest = true;
            m_Dirty_Attend = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildAttendence());
        }

        if (m_Dirty_GuildRewardInfo || bForce)
        {
            isRequest = true;
            m_Dirty_GuildRewardInfo = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildRewardInfo());
        }
        return isRequest;
    }

    /// <summary>
    /// Requests the own guild's gate formations when the flag is set, more than 30 seconds have
    /// passed since the last send, or on force.
    /// </summary>
    public void Request_MyGuildTroopFormationInfo(bool bForce = false)
    {
        DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        if ((currTime - LastGateTroopInfoTime).TotalSeconds > 30)
            m_Dirty_MyGuildTroopFormationInfo = true;

        if (m_Dirty_MyGuildTroopFormationInfo || bForce)
        {
            LastGateTroopInfoTime = currTime;
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildTroopFormationInfo(GuildSeq));
        }
    }

    /// <summary>
    /// Nothing happens while a NGameManager instance exists.
    /// </summary>
    public void Request_GuildWarResult(bool CheckEndOfWar = false)
    {
        if (NGameManager.sm_GameManager != null)
            return;

        // The end-of-war marker is handed to the dialog even when no new request is sent below.
        NPanelGuildWarResultlDlg.EndOfTheGuildWar = CheckEndOfWar;
        if (m_Dirty_WarResultWait)
        {
            m_Dirty_WarResultWait = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildWarResult(CheckEndOfWar));
        }
    }

    public ulong GuildSeq
    {
        get { return m_GuildSeq; }
        set { m_GuildSeq = value; }
    }

    /// <summary>
    /// Prefers the name from the cached guild instance; the stored name is only a fallback until
    /// that instance exists.
    /// </summary>
    public string GuildName
    {
        get
        {
            if (MyGuildInst != null)
            {
                return MyGuildInst.GuildName;
            }

            return m_GuildName;
        }

        set { m_GuildName = value; }
    }
    public NGuildGrade GuildGrade
    {
        get { return m_GuildGrade; }
        set { m_GuildGrade = value; }
    }
    /// <summary>
    /// Every assignment locks the guild root GUI's last screen when that GUI exists, even when the
    /// value is unchanged.
    /// </summary>
    public NGuildLastScreen GuildLastScreen
    {
        get { return m_GuildLastScreen; }
        set
        {
            if (NSceneGuildRootGui.sm_Instance)
                NSceneGuildRootGui.sm_Instance.m_LockLastScreen = true;

            m_GuildLastScreen = value;
        }
    }

    public bool IsNew
    {
        get;
        set;
    }

    /// <summary>
    /// Null until both the user instance exists and the player's guild is in the cache.
    /// </summary>
    public NGuildInstance MyGuildInst
    {
        get
        {
            if (NUserInstance.sm_Instance != null && _GuildInsts.ContainsKey(m_GuildSeq))
                return _GuildInsts[m_GuildSeq];
            return null;
        }
    }

    /// <summary>
    /// 길드전
    /// </summary>
    public NGuildWarInstance GuildWarInst
    {
        get { return m_GuildWarInst; }
    }

    /// <summary>
    /// 대결길드
    /// </summary>
    public ulong EnemyGuildSeq
    {
        // Reads and writes go straight to the war info, so without a war instance the getter gives
        // 0 and the setter does nothing.
        get
        {
            if (m_GuildWarInst != null)
                return m_GuildWarInst.NetGuildWarInfo.enemy_guild_seq;
            return 0;
        }
        set
        {
            if (m_GuildWarInst != null)
                m_GuildWarInst.NetGuildWarInfo.enemy_guild_seq = value;
        }
    }

    public NGuildGate EnemyGuildGate
    {
        get;
        set;
    }

    /// <summary>
    /// 마지막 길드전 정보
    /// </summary>
    public DateTime LastWarInfoTime
    {
        get;
        set;
    }

    /// <summary>
    /// 길드 성정보
    /// </summary>
    public DateTime LastCastleInfo
    {
        get;
        set;
    }
    /// <summary>
    /// 대전 길드 길드성 정보
    /// </summary>
    public DateTime LastEnemyCastleInfo
    {
        get;
        set;
    }

    /// <summary>
    /// 길드전 상태
    /// </summary>
    public NGuildWarState WarState
    {
        get
        {
            if (MyGuildInst != null)
                return MyGuildInst.War_State;
            return NGuildWarState.None;
        }
        set
        {
            if (MyGuildInst != null)
                MyGuildInst.War_State = value;
        }
    }

    /// <summary>
    /// 길드전 상태이전 상태
    /// </summary>
    public NGuildWarState LastWarState
    {
        get { return m_LastWarState; }
        set { m_LastWarState = value; }
    }

    /// <summary>
    /// 재갱신 주기
    /// </summary>
    public double RefreshSecond
    {
        // Castle refreshes use the short war interval during Matching and War and the normal
        // interval otherwise.
        get
        {
            return (WarState == NGuildWarState.Matching || WarState == NGuildWarState.War) ? NConstantsCS.GuildWarDefine.GUILD_STATE_WAR_DELAYTIME : NConstantsCS.GuildWarDefine.GUILD_STATE_NOMAL_DELAYTIME;
        }
    }

    public DateTime LastSendTroopTime
    {
        get;
        set;
    }

    public DateTime LastGateTroopInfoTime
    {
        get;
        set;
    }

    public DateTime LastWarHistoryTime
    {
        get;
        set;
    }

    public DateTime LastContributivenessRankTime
    { 
        get;
        set;
    }

    public DateTime LastRewardTime
    {
        get;
        set;
    }

    public DateTime LastRecommendTime
    {
        get;
        set;
    }
    
    public DateTime LastHistoryTime
    {
        get;
        set;
    }

    public DateTime LastGuildInfoTime
    {
        get;
        set;
    }

    public DateTime LastRepairTime
    {
        get;
        set;
    }

    public DateTime LastNewMemberTime
    {
        get;
        set;
    }

    public DateTime LastGuildMyInfoTime
    {
        get;
        set;
    }

    public DateTime LastGuildGoldInfoTime
    {
        get;
        set;
    }

    public DateTime LastGuildLabInfoTime
    {
        get;
        set;
    }

    public DateTime LastGuildSkillInfoTime
    {
        get;
        set;
    }

    /// <summary>
    /// Time left until repair is allowed; negative once the cooldown has passed, and
    /// TimeSpan.MinValue without a session.
    /// </summary>
    public TimeSpan RemainRepairTime
    {
        get
        {
            if (NSession.sm_Session != null)
                return LastRepairTime.AddSeconds(NConstantsCS.GuildSetting.RepairCoolTimeMax) - NSession.sm_Session.GetServerTimeNow();
            return TimeSpan.MinValue;
        }
    }
    /// <summary>
    /// 수리할 수 있는 상태
    /// </summary>
    public bool PossibleRepair
    {
        // Repair is allowed once LastRepairTime plus RepairCoolTimeMax seconds has passed on the
        // server clock; without a session it is never allowed.
        get
        {
            
            if (NSession.sm_Session != null)
            {
                DateTime endtime = LastRepairTime.AddSeconds(NConstantsCS.GuildSetting.RepairCoolTimeMax);
                if (endtime <= NSession.sm_Session.GetServerTimeNow())
                    return true;
            }
            return false;
        }
    }

    public DateTime LastEngineerSendTime
    {
        get;
        set;
    }
    public TimeSpan RemainEngineerSendTime
    {
        get
        {
            if (NSession.sm_Session != null)
                return LastEngineerSendTime.AddSeconds(NConstantsCS.GuildSetting.EngineerSendCoolTimeMax) - NSession.sm_Session.GetServerTimeNow();
            return TimeSpan.MinValue;
        }
    }
    /// <summary>
    /// 공병을 출고할 수 있는 상태
    /// </summary>
    public bool PossibleEngineerSend
    {
        get
        {
            
            // Same cooldown rule as PossibleRepair, using EngineerSendCoolTimeMax.
            if (NSession.sm_Session != null)
            {
                DateTime endtime = LastEngineerSendTime.AddSeconds(NConstantsCS.GuildSetting.EngineerSendCoolTimeMax);
                if (endtime <= NSession.sm_Session.GetServerTimeNow())
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 길드에 가입되어 있는가?
    /// </summary>
    public bool ExistGuild
    {
        // Guild sequence 0 is the "no guild" value used across this class.
        get { return m_GuildSeq != 0 ? true : false; }
    }

    /// <summary>
    /// 길드장인가?
    /// </summary>
    public bool IsMaster
    {
        // Decided by comparing the guild's master nickname with the player's nickname, not by
        // GuildGrade.
        get
        {
            if (!ExistGuild)
                return false;

            if (MyGuildInst != null && NUserInstance.sm_Instance != null)
            {
                string userNickname = NUserInstance.sm_Instance.m_NickName;
                if (string.Equals(MyGuildInst.Master_Nickname, userNickname))
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 길드 레벨
    /// </summary>
    public int GuildLevel
    {
        // The getter refreshes the cached level from the guild instance each time, clamped to
        // 1..MaxGuildLevel; out-of-range input in the setter is clamped the same way.
        get
        {
            if (MyGuildInst != null)
                m_GuildLevel = Mathf.Clamp(MyGuildInst.Level, 1, (int)NConstantsCS.Restriction.MaxGuildLevel);

            return m_GuildLevel;
        }
        set
        {
            m_GuildLevel = Mathf.Clamp(value, 1, (int)NConstantsCS.Restriction.MaxGuildLevel);
        }
    }

    // 길드 가입/천사 리스트 ==================================================================================
    private List<NetGuildJoinReqInfo> _Requests = new List<NetGuildJoinReqInfo>();
    public bool IsJoinRequest
    {
        get { return _Requests.Count == 0 ? false : true; }
    }
    /// <summary>
    /// ToArray returns a copy, so callers can iterate while the list is changed without being
    /// affected.
    /// </summary>
    public NetGuildJoinReqInfo[] Requests
    {
        get { return _Requests.ToArray(); }
    }

    private List<NetGuildJoinReqRecvInfo> _RequestRecvs = new List<NetGuildJoinReqRecvInfo>();
    public NetGuildJoinReqRecvInfo[] RequestRecvs
    {
        get { return _RequestRecvs.ToArray(); }
    }

    //=================================================================================================

    private List<NetGuildInfo> _Recommends = new List<NetGuildInfo>();
    #region 추천목록 관리
    /// <summary>
    /// Returns the live list; InfoClear and Push_Recommends empty it in place, so held references
    /// change with it.
    /// </summary>
    public List<NetGuildInfo> Recommends
    {
        get { return _Recommends; }
    }
    #endregion

    public NetGuildWarRankInfo MyContributivenessRank
    {
        get { return _MyContributivenessRank; }
        set { _MyContributivenessRank = value; }
    }

    private List<NetGuildWarRankInfo> _ContributivenessRank = new List<NetGuildWarRankInfo>();
    public List<NetGuildWarRankInfo> ContributivenessRank
    {
        get { return _ContributivenessRank; }
        set { _ContributivenessRank = value; }
    }

    #region 길드 랭킹
    private List<NetGuildInfo> _RankList = new List<NetGuildInfo>();
    public List<NetGuildInfo> RankList
    {
        get { return _RankList; }
    }

    public int GetRankListCount 
    {
        get { return _RankList.Count; }
    }

    public void ClearRankList()
    {
        _RankList.Clear();
    }

    /// <summary>
    /// Rank of the first cached entry, or 1 when the list is empty or starts with null; paging
    /// requests use it as their base.
    /// </summary>
    public int GetFirstRank
    {
        get
        {
            int rank = 1;
            if (_RankList.Count > 0)
            {
                if (_RankList[0] != null)
                    rank = (int)_RankList[0].rank;
            }
            return rank;
        }
    }

    /// <summary>
    /// Example with a page size of 20: first rank 1 gives page 1, first rank 21 gives page 2.
    /// </summary>
    public int GetRankPage
    {
        get { return (GetFirstRank / NConstantsCS.GuildDefine.RANK_PAGE_MAX) + 1; }
    }

    //================================================
    private List<NetGuildInfo> _WarRankList = new List<NetGuildInfo>();

    public List<NetGuildInfo> WarRankList
    {
        get { return _WarRankList; }
    }

    public int GetWarRankListCount
    {
        get { return _WarRankList.Count; }
    }

    public void ClearWarRankList()
    {
        _WarRankList.Clear();
    }

    public int GetFirstWarRank
    {
        get
        {
            int rank = 1;
            if (_WarRankList.Count > 0)
            {
                if (_WarRankList[0] != null)
                    rank = (int)_WarRankList[0].guild_war_rank;
            }
            return rank;
        }
    }

    public int GetWarRankPage
    {
        get { return (GetFirstWarRank / NConstantsCS.GuildDefine.RANK_PAGE_MAX) + 1; }
    }
    #endregion

    // 길드전 전투기록
    public List<NetGuildWarHistory> WarHistory 
    { 
        get { return m_WarHistory; } 
        set { m_WarHistory = value; }
    }





    public ulong SearchInfo {
        get;
        set;
    }
    //================================================================================================
    // 길드전
    // 총 참석 길드원 카드
    private List<NCardInstance> _SendTroops = new List<NCardInstance>();
    private List<ulong> _MySendTroops = new List<ulong>();
    private List<ulong> _SendTroopSeqs = new List<ulong>();
    public NCardInstance[] SendTroops
    {
        get { return _SendTroops.ToArray(); }
    }
    /// <summary>
    /// Nothing shown here changes the page counter, so it stays 0.
    /// </summary>
    public bool IsFirstRequestSendTroops
    {
        get { return m_SendTroopRequestPage == 0; }
    }
    /// <summary>
    /// More announced sequences than loaded cards means further pages of sent cards are still to be
    /// loaded.
    /// </summary>
    public bool IsRemainSendTroops
    {
        get { return _SendTroopSeqs.Count > _SendTroops.Count; }
    }
    public ulong[] MySendTroops
    {
        get { return _MySendTroops.ToArray(); }
    }
    /// <summary>
    /// 총 참석 카드
    /// </summary>
    public ulong[] SendTroopSeqs
    {
        get { return _SendTroopSeqs.ToArray(); }
    }

    /// <summary>
    /// 마지막으로 본 상대 적 게이트
    /// </summary>
    public int LastAttackGateNum
    {
        get;
        set;
    }
    //================================================================================================
    protected NetGuildPermission m_GuildPermission = null;
    /// <summary>
    /// Lazily creates a default permission object, so HaveAuthority can read it before the server
    /// sends permissions.
    /// </summary>
    public NetGuildPermission GuildPermission
    {
        get
        {
            if (m_GuildPermission == null)
                m_GuildPermission = new NetGuildPermission();
            return m_GuildPermission;
        }
        set { m_GuildPermission = value; }
    }

    protected List<NetGuildHistory> m_GuildHistoryList = null;
    public List<NetGuildHistory> GuildHistoryList
    {
        get { return m_GuildHistoryList; }
    }

    protected int m_GuildHistoryTail = 0;
    /// <summary>
    /// Returns the tail count set by AddGuildHistoryList, or 0 before any history is stored.
    /// </summary>
    public ulong GetLastHistoryIndex()
    {
        ulong seq = 0;
        if (m_GuildHistoryList != null)
        {
            seq = (ulong)m_GuildHistoryTail;
        }
        return seq;
    }

    /// <summary>
    /// Merges a history page into the cache, dropping entries already held, then sorts newest
    /// first. A page made only of duplicates returns early, so the tail and order stay unchanged.
    /// </summary>
    public void AddGuildHistoryList(List<NetGuildHistory> guildHistoryList)
    {
        if (m_GuildHistoryList == null)
            m_GuildHistoryList = new List<NetGuildHistory>();

        List<NetGuildHistory> guildHistoryListCopy = new List<NetGuildHistory>();
        guildHistoryListCopy.AddRange(guildHistoryList);

        // Each held entry removes at most one matching incoming entry (same Sub_Cd, reg_time and
        // History_Data), so two identical incoming entries against one held entry still add one.
        for (int i = 0; i < m_GuildHistoryList.Count; i++)
        {
            var inst = m_GuildHistoryList[i];
            for (int j = 0; j < guildHistoryListCopy.Count; j++)
            {
                var eqInst = guildHistoryListCopy[j];
                if (inst.Sub_Cd == eqInst.Sub_Cd &&
                    inst.reg_time == eqInst.reg_time &&
                    inst.History_Data == eqInst.History_Data)
                {
                    guildHistoryListCopy.RemoveAt(j);
                    break;
                }
            }
        }
        

        if (guildHistoryListCopy.Count == 0)
            return;

        m_GuildHistoryList.AddRange(guildHistoryListCopy);
        // The tail is the total cached count after merging, read later by GetLastHistoryIndex.
        m_GuildHistoryTail = m_GuildHistoryList.Count;

        // Later reg_time sorts first; equal times return 1, so their relative order is not fixed.
        m_GuildHistoryList.Sort(delegate (NetGuildHistory a, NetGuildHistory b)
        {
            if (a != null && b != null)
            {
                if (a.reg_time > b.reg_time)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        });
    }

    public void ClearGuildHistoryList()
    {
        if (m_GuildHistoryList != null)
            m_GuildHistoryList.Clear();
    }


    List<NetGuildLabInfo> m_GuildLabInfo = null;
    protected int m_NewLab = 0;
    protected int m_NewSkill = 0;
    protected bool m_NewTraining = false;
    public List<NetGuildLabInfo> GuildLabInfo
    {
        get { return m_GuildLabInfo; }
        set { m_GuildLabInfo = value; }
    }

    List<NetGuildSkillInfo> m_GuildSkillInfo = null;
    public List<NetGuildSkillInfo> GuildSkillInfo
    {
        get { return m_GuildSkillInfo; }
        // The first assignment adopts the given list itself; later ones merge by skillSeq,
        // updating known skills in place and appending new ones, so entries missing from a partial
        // update are kept.
        set
        {
            if (m_GuildSkillInfo == null)
            {
                m_GuildSkillInfo = value;
            }
            else
            {
                if (value != null)
                {
                    for (int i = 0; i < value.Count; i++)
                    {
                        NetGuildSkillInfo source = value[i];
                        if (source == null)
                            continue;

                        NetGuildSkillInfo desc = m_GuildSkillInfo.Find(s => s.skillSeq == source.skillSeq);
                        if (desc == null)
                        {
                            m_GuildSkillInfo.Add(source);
                        }
                        else
                        {
                            desc.skillSeq = source.skillSeq;
                            desc.skillLevel = source.skillLevel;
                            desc.skillState = source.skillState;
                            desc.skillResearchDate = source.skillResearchDate;
                        }
                    }
                }
            }

            // The research count is recomputed after every assignment, including a null one.
            Update_NewSkill();
        }
    }

    List<NetGuildTrainingInfo> m_TrainingInfoList = null;
    public List<NetGuildTrainingInfo> TrainingInfoList
    {
        get { return m_TrainingInfoList; }
        set { m_TrainingInfoList = value; }
    }

    public NetGuildTrainingInfo FindGuildTraininfo(ulong cardSeq)
    {
        if (m_TrainingInfoList != null)
            return m_TrainingInfoList.Find(s => s.cardSeq == cardSeq);
        return null;
    }

    public void RemoveGuildTraininfo(ulong cardSeq)
    {
        NetGuildTrainingInfo info = FindGuildTraininfo(cardSeq);
        if (info != null && m_TrainingInfoList != null)
            m_TrainingInfoList.Remove(info);
    }

    /// <summary>
    /// True when the training lab's slot count is larger than the number of cards training; without
    /// a lab entry the count is 0, and a null training list gives false.
    /// </summary>
    public bool IsEmptyGuildTrainSlot()
    {
        int slotCount = 0;
        NetGuildLabInfo labInfo = sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
        if (labInfo != null)
            slotCount = GetLabAbility_Training_TrainMemberCnt(labInfo.labLevel);

        if (m_TrainingInfoList != null && slotCount > m_TrainingInfoList.Count)
            return true;
        return false;
    }

    /// <summary>
    /// Free training slots: lab slot count minus cards training. The value can be negative if the
    /// cached list is longer than the lab allows.
    /// </summary>
    public int GetGuildTrainSlotCount()
    {
        int slotCount = 0;
        NetGuildLabInfo labInfo = sm_Instance.FindGuildLabinfo(NGuildLaboratory.Training);
        if (labInfo != null)
            slotCount = GetLabAbility_Training_TrainMemberCnt(labInfo.labLevel);

        if (m_TrainingInfoList != null)
            return slotCount - m_TrainingInfoList.Count;
        return slotCount;
    }

    public NetGuildLabInfo FindGuildLabinfo(NGuildLaboratory guildTechType)
    {
        if (m_GuildLabInfo != null)
            return m_GuildLabInfo.Find(s => s.labType == guildTechType);
        return null;
    }

    /// <summary>
    /// Merges lab entries by labType, updating known labs in place and adding new ones, then
    /// recounts labs under research; a null or empty array changes nothing.
    /// </summary>
    public void UpdateGuildLabinfo(NetGuildLabInfo[] array)
    {
        if (array == null || array.Length <= 0)
            return;

        if (m_GuildLabInfo == null)
            m_GuildLabInfo = new List<NetGuildLabInfo>();

        for (int i = 0; i < array.Length; i++)
        {
            NetGuildLabInfo source = array[i];
            if (source == null)
                continue;

            NetGuildLabInfo desc = m_GuildLabInfo.Find(s => s.labType == source.labType);
            if (desc == null)
            {
                m_GuildLabInfo.Add(source);
            }
            else
            {
                desc.labType = source.labType;
                desc.labLevel = source.labLevel;
                desc.labState = source.labState;
                desc.labResearchDate = source.labResearchDate;
            }
        }

        Update_NewLab();
    }

    /// <summary>
    /// Counts labs in the Research state; NewLab reads the result.
    /// </summary>
    public void Update_NewLab()
    {
        int count = 0;
        if (m_GuildLabInfo != null)
        {
            for (int i = 0; i < m_GuildLabInfo.Count; i++)
            {
                if (m_GuildLabInfo[i] == null)
                    continue;

                if (m_GuildLabInfo[i].labState == NGuildLabState.Research)
                    count++;
            }
        }
        m_NewLab = count;
    }

    /// <summary>
    /// Marks training as new when any training card has finished: its entry time plus
    /// MaxLevelTrainingTime minutes is not after the current time. Cards missing from the player's
    /// troop dictionary are skipped.
    /// </summary>
    public void Update_NewTraining()
    {
        bool isNew = false;
        if (TrainingInfoList != null)
        {
            ushort labLevel = 0;
            NetGuildLabInfo labInfo = FindGuildLabinfo(NGuildLaboratory.Training);
            if (labInfo != null)
                labLevel = labInfo.labLevel;

            int slotCount = GetLabAbility_Training_TrainMemberCnt(labLevel);
            DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            for (int i = 0; i < TrainingInfoList.Count; i++)
            {
                if (TrainingInfoList[i] == null)
                    continue;

                NCardInstance card = null;
                if (NCardTroopInven.sm_Instance != null && NCardTroopInven.sm_Instance.TroopDic != null)
                    card = NCardTroopInven.sm_Instance.TroopDic.FindCardInst(TrainingInfoList[i].cardSeq);

                if (card == null)
                    continue;

                double trainingMin = card.MaxLevelTrainingTime(false);
                // Example: a card entered at 10:00 with 90 minutes of training is finished from
                // 11:30 on.
                DateTime endTime = TrainingInfoList[i].trainingEnterDate.AddMinutes(trainingMin);
                if (currTime >= endTime)
                {
                    isNew = true;
                    break;
                }
            }
        }
        m_NewTraining = isNew;
    }

    /// <summary>
    /// Counts skills in the Research state for NewSkill, which feeds IsLobbyNew.
    /// </summary>
    public void Update_NewSkill()
    {
        int count = 0;
        if (m_GuildSkillInfo != null)
        {
            for (int i = 0; i < m_GuildSkillInfo.Count; i++)
            {
                if (m_GuildSkillInfo[i] == null)
                    continue;

                if (m_GuildSkillInfo[i].skillState == NGuildSkillState.Research)
                    count++;
            }
        }
        m_NewSkill = count;
    }

    /// <summary>
    /// Matches by type through the skill data table, so each cached skill costs one data lookup;
    /// skills without data are passed over.
    /// </summary>
    public NetGuildSkillInfo FindGuildSkillinfo(NGuildSkillType guildSkillType)
    {
        if (m_GuildSkillInfo != null)
        {
            for (int i = 0; i < m_GuildSkillInfo.Count; i++)
            {
                if (m_GuildSkillInfo[i] == null)
                    continue;

                NGuildSkillData skillData = NDataManager.sm_Instance.FindGuildSkillData((int)m_GuildSkillInfo[i].skillSeq);
                if (skillData != null && skillData.m_GuildSkillType == guildSkillType)
                    return m_GuildSkillInfo[i];
            }
        }
        return null;
    }

    public NetGuildSkillInfo FindGuildSkillinfo(int guildSkillSeq)
    {
        if (m_GuildSkillInfo != null)
            return m_GuildSkillInfo.Find(s => (int)s.skillSeq == guildSkillSeq);
        return null;
    }
    //================================================================================================

    public UInt32 m_GetWar_Contributiveness {
        get;
        set;
    }
    public UInt32 m_TotalWar_contributiveness {
        get;
        set;
    }

    public UInt32 m_LastGetGold {
        get;
        set;
    }

    /// <summary>
    /// Comparing m_IsTaxReward with true gives m_IsTaxReward itself, so the result is true when any
    /// of the three reward flags is set.
    /// </summary>
    public bool IsReward
    {
        get
        {
            bool isReward = true;
            return m_IsAttendReward || m_IsContributivenessReward || m_IsTaxReward == isReward;
        }
    }

    /// <summary>
    /// 연구 중인 실험실 개수
    /// </summary>
    public int NewLab
    {
        get { return m_NewLab; }
    }

    public int NewSkill
    {
        get { return m_NewSkill; }
    }

    public bool NewTraining
    {
        get { return m_NewTraining; }
    }

    /// <summary>
    /// Drives the guild badge in the lobby: pending rewards, skills under research, finished
    /// training or pending join requests.
    /// </summary>
    public bool IsLobbyNew
    {
        get { return IsReward || NewSkill > 0 || NewTraining || m_IsGuildReqMember; }
    }

    //Storage Inventory==========================================================================
    List<NItemInstance> m_StorageItemMap = new List<NItemInstance>();
    public List<NItemInstance> StorageItemMap
    {
        get { return m_StorageItemMap; }
    }

    /// <summary>
    /// Remaining storage pickups today: MAX_RECV_ITEM_COUNT minus used pickups, clamped at 0. A
    /// last pickup on an earlier calendar date resets it to the full count; a null member gives 0.
    /// </summary>
    public static int GetRecvItemCnt(NetGuildMemberInfo net)
    {
        if (net != null)
        {
            int remainPickCnt = Mathf.Clamp(NConstantsCS.GuildInven.MAX_RECV_ITEM_COUNT - net.item_recv_cnt, 0, NConstantsCS.GuildInven.MAX_RECV_ITEM_COUNT);
            DateTime currTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
            // MinValue means the member has never picked up, so the clamped count stands. Example
            // with a limit of 5: 3 used today leaves 2, and 3 used yesterday leaves 5.
            if (net.item_recv_dt != DateTime.MinValue)
            {
                if (net.item_recv_dt.Year != currTime.Year || net.item_recv_dt.Month != currTime.Month || net.item_recv_dt.Day != currTime.Day)
                    remainPickCnt = NConstantsCS.GuildInven.MAX_RECV_ITEM_COUNT;
            }
            return remainPickCnt;
        }
        return 0;
    }

    /// <summary>
    /// 길드보관함에 넣을 수 있는 빈 슬롯을 얻습니다.
    /// </summary>
    public int GetStorageSpace(NItemInstance inst)
    {
        if (inst == null)
            return 0;

        int FreeSlot = (int)(NConstantsCS.GuildInven.MAX_INVEN_SLOT - m_StorageItemMap.Count);

        if (inst.IsCountItem() == false)
        {
            return FreeSlot;
        }

        // Stackable items count by units: each free slot holds a full stack, and each existing
        // stack of the same item adds its unused room.
        List<NItemInstance> sourectItems = m_StorageItemMap.FindAll(s => s.ItemIndex == inst.ItemIndex);
        // Example with 50 slots, 40 used and a stack size of 99: 10 * 99 = 990, plus 39 from one
        // existing stack of 60, gives 1029.
        int StackSlot = FreeSlot * inst.ItemData.m_ItemCountMax;

        if (sourectItems == null || sourectItems.Count <= 0)
        {
            return StackSlot;
        }

        for (int i = 0; i < sourectItems.Count; i++)
        {
            if (sourectItems[i] == null)
                continue;

            StackSlot += Mathf.Clamp(inst.ItemData.m_ItemCountMax - sourectItems[i].m_ItemCount, 0, inst.ItemData.m_ItemCountMax);
        }

        return StackSlot;
    }

    /// <summary>
    /// Applies storage changes item by item; bForceClear wipes the cache first for a full reload.
    /// </summary>
    public void UpdateItems(List<NetItemInfo> items, bool bForceClear = false)
    {
        if (bForceClear)
            m_StorageItemMap.Clear();

        // The dirty mark is set before the null check, so even an empty update makes the next
        // Request_StorageInven fetch.
        m_Dirty_StorageInven = true;

        if (items == null)
            return;

        for (int i = 0; i < items.Count; i++)
        {
            UpdateItem(items[i]);
        }
    }

    /// <summary>
    /// Replaces by item sequence: the old instance is removed before the new one is added, so
    /// changed counts do not leave a duplicate.
    /// </summary>
    public void UpdateItem(NetItemInfo item)
    {
        if (item == null)
        {
            return;
        }

        var instItem = m_StorageItemMap.Find(s => s.ItemSeq == item.item_seq);
        if (instItem != null)
            m_StorageItemMap.Remove(instItem);

        AddItem(item);
    }

    private void AddItem(NetItemInfo item)
    {
        if (item == null)
            return;

        // A count of 0 means the item left the storage, so it is only removed and not re-added.
        if (item.item_count == 0)
            return;

        NItemInstance inst = new NItemInstance(NItemInfo.ConverToNItemInfo(item));
        m_StorageItemMap.Add(inst);
    }

    /// <summary>
    /// Storage is fetched only while the flag is dirty; UpdateItems and DirtyClear set it again.
    /// </summary>
    public bool Request_StorageInven()
    {
        if (m_Dirty_StorageInven)
        {
            m_Dirty_StorageInven = false;
            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_GuildInven(GuildSeq));
            return true;
        }
        return false;
    }
    // Storage Inventory==========================================================================

    public static UInt32 GuildLabResearchGold(NGuildLaboratory labType, UInt16 labLevel)
    {
        // Cost for a level L is L * base + L^2 * mul, with Castle using its own constants; above
        // INCREASE_OF_DEVELOP_LEVEL it is also multiplied by the increase factor. Example: L = 3
        // gives 3 * base + 9 * mul.
        float cost = 0;
        if (labType == NGuildLaboratory.Castle)
        {
            cost = Convert.ToSingle((labLevel * NConstantsCS.GuildDefine.CASTLE_DEVELOP_BASE_GOLD) + (Math.Pow(labLevel, 2) * NConstantsCS.GuildDefine.CASTLE_DEVELOP_MUL_GOLD));
            if (labLevel > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
                cost *= NConstantsCS.GuildDefine.CASTLE_DEVELOP_INCREASE_GOLD_FACTOR;
        }
        else
        {
            cost = Convert.ToSingle((labLevel * NConstantsCS.GuildDefine.DEVELOP_BASE_GOLD) + (Math.Pow(labLevel, 2) * NConstantsCS.GuildDefine.DEVELOP_MUL_GOLD));
            if (labLevel > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
                cost *= NConstantsCS.GuildDefine.DEVELOP_INCREASE_GOLD_FACTOR;
        }

        // Convert.ToUInt32 rounds the float to the nearest whole number instead of truncating.
        return Convert.ToUInt32(cost);
    }

    public static int GuildLabResearchTime(NGuildLaboratory labType, UInt16 toLevel)
    {
        // Research minutes grow linearly: toLevel * mul + base, with the increase factor applied
        // above INCREASE_OF_DEVELOP_LEVEL; Convert.ToInt32 rounds the result.
        float research_time = 0;
        if (labType == NGuildLaboratory.Castle)
        {
            research_time = Convert.ToSingle((toLevel * NConstantsCS.GuildDefine.CASTLE_DEVELOP_MUL_MIN) + NConstantsCS.GuildDefine.CASTLE_DEVELOP_BASE_MIN);
            if (toLevel > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
                research_time *= NConstantsCS.GuildDefine.CASTLE_DEVELOP_INCREASE_MIN_FACTOR;
        }
        else
        {
            research_time = Convert.ToSingle((toLevel * NConstantsCS.GuildDefine.DEVELOP_MUL_MIN) + NConstantsCS.GuildDefine.DEVELOP_BASE_MIN);
            if (toLevel > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
                research_time *= NConstantsCS.GuildDefine.DEVELOP_INCREASE_MIN_FACTOR;
        }

        return Convert.ToInt32(research_time);
    }

    //================================================================================================
    public static int GetLabAbility_Gate_ADAP(UInt16 gate_level)
    {
        // Gate levels are clamped to 1..MaxGuildGateLevel before scaling, so level 0 counts as 1
        // and gives 2.
        return Mathf.Clamp(gate_level, 1, (int)NConstantsCS.Restriction.MaxGuildGateLevel) * 2;
    }
    public static int GetLabAbility_Gate_ArmorRegi(UInt16 gate_level)
    {
        return Mathf.Clamp(gate_level, 1, (int)NConstantsCS.Restriction.MaxGuildGateLevel) * 1;
    }
    public static int GetLabAbility_Gate_Hp(UInt16 gate_level)
    {
        return Mathf.Clamp(gate_level, 1, (int)NConstantsCS.Restriction.MaxGuildGateLevel) * 20;
    }

    public static int GetLabAbility_Castle_Hp(UInt16 gate_level)
    {
        // Example: gate level 5 gives 30000 + 5 * 3000 = 45000; levels outside the range are
        // clamped first.
        return 30000 + Mathf.Clamp(gate_level, 1, (int)NConstantsCS.Restriction.MaxGuildGateLevel) * 3000;
    }

    public static int GetLabAbility_Castle_MaxGuildMember(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_CASTLE_MEMBER_MUL) + NConstantsCS.GuildLaboratory.ABILITY_CASTLE_MEMBER_BASE);
    }
    public static int GetLabAbility_Castle_GuildSupportGold(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_CASTLE_SUPPORT_MUL) + NConstantsCS.GuildLaboratory.ABILITY_CASTLE_SUPPORT_BASE);
    }
    public static int GetLabAbility_Castle_MaxGuildSupportGold(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_CASTLE_MAX_SUPPORT_MUL) + NConstantsCS.GuildLaboratory.ABILITY_CASTLE_MAX_SUPPORT_BASE);
    }
    public static int GetLabAbility_Castle_Building(UInt16 level)
    {
        return Mathf.RoundToInt(level * NConstantsCS.GuildLaboratory.ABILITY_CASTLE_BUILDING_MUL);
    }
    public static int GetLabAbility_Training_TrainMemberCnt(UInt16 level)
    {
        // Slots grow by one for every started block of ABILITY_TRAINING_SLOT_FACTOR levels, a
        // ceiling division capped at that factor. Levels past INCREASE_OF_DEVELOP_LEVEL add one
        // slot per started block of ABILITY_TRAINING_INCREASE_SLOT_FACTOR. The total is clamped to
        // SLOT_MIN..SLOT_MAX, and level 0 gives 0.
        if (level == 0)
            return 0;

        // Ceiling division: with a factor of 5, level 7 gives 7 / 5 = 1 plus 1 for the remainder,
        // so 2.
        int div = (level % NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_FACTOR) > 0 ? 1 : 0;
        int result = Mathf.Clamp((level / NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_FACTOR) + div, NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_MIN, NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_FACTOR);
        if (level > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
        {
            int increaseLevel = level - NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL;
            div = (increaseLevel % NConstantsCS.GuildLaboratory.ABILITY_TRAINING_INCREASE_SLOT_FACTOR) > 0 ? 1 : 0;
            result += (increaseLevel / NConstantsCS.GuildLaboratory.ABILITY_TRAINING_INCREASE_SLOT_FACTOR) + div;
        }
        return Mathf.Clamp(result, NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_MIN, NConstantsCS.GuildLaboratory.ABILITY_TRAINING_SLOT_MAX);
    }

    public static int GetLabAbility_Training_NextTrainMemberCnt(UInt16 level)
    {
        // Returns a level, not a count: the first level from the given one upward whose slot count
        // exceeds the current count, or the given level when none below MAX_LABORATORY_LEVEL does.
        int currentVolt = GetLabAbility_Training_TrainMemberCnt(level);
        int nextLevel = level;

        for (int i = level; i < NConstantsCS.GuildLaboratory.MAX_LABORATORY_LEVEL; i++)
        {
            int next_volt = GetLabAbility_Training_TrainMemberCnt((UInt16)i);
            if (currentVolt < next_volt)
            {
                nextLevel = i;
                break;
            }
        }
        return nextLevel;
    }
    public static int GetLabAbility_Training_ExpPerTime(UInt16 level)
    {
        // Past INCREASE_OF_DEVELOP_LEVEL the value is frozen at that level's result and grows only
        // by ABILITY_TRAINING_DECREASE_EXP_MUL per extra level, with each part rounded on its own.
        if (level > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
        {
            UInt16 pos_level = (UInt16)(level - NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL);
            int result = Mathf.RoundToInt(NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL * NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MUL + NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_BASE);
            result += Mathf.RoundToInt(pos_level * NConstantsCS.GuildLaboratory.ABILITY_TRAINING_DECREASE_EXP_MUL);
            return result;
        }
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MUL) + NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_BASE);
    }
    public static int GetTrainingExp(double total_min, int exp_per_min)
    {
        // Experience comes in whole blocks of ABILITY_TRAINING_EXP_MIN minutes. Example with
        // 30-minute blocks: 95 minutes gives 95 / 30 = 3 blocks, so 3 * exp_per_min; under one
        // block gives 0. Convert.ToInt32 rounds total_min before dividing.
        if (total_min < NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN)
            return 0;

        return ((Convert.ToInt32(total_min)) / Convert.ToInt32(NConstantsCS.GuildLaboratory.ABILITY_TRAINING_EXP_MIN)) * exp_per_min;
    }

    public static int GetResearch_SkillMin(int level)
    {
        // Skill research minutes are level * DEVELOP_SKILL_MUL_MIN, multiplied by
        // DEVELOP_SKILL_MIN_FACTOR above INCREASE_OF_DEVELOP_LEVEL, then rounded.
        float research_time = Convert.ToSingle(level * NConstantsCS.GuildDefine.DEVELOP_SKILL_MUL_MIN);
        if (level > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
            research_time *= NConstantsCS.GuildDefine.DEVELOP_SKILL_MIN_FACTOR;

        return Convert.ToInt32(research_time);
    }
    public static UInt32 GetResearch_SkillGold(UInt16 skillLevel)
    {
        // Both terms use DEVELOP_SKILL_BASE_GOLD, so the cost is base * L * (L + 1): level 3 gives
        // 12 * base before the increase factor.
        float cost = Convert.ToSingle((skillLevel * NConstantsCS.GuildDefine.DEVELOP_SKILL_BASE_GOLD) + (Math.Pow(skillLevel, 2) * NConstantsCS.GuildDefine.DEVELOP_SKILL_BASE_GOLD));
        if (skillLevel > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
            cost *= NConstantsCS.GuildDefine.DEVELOP_SKILL_INCREASE_GOLD_FACTOR;

        return Convert.ToUInt32(cost);
    }

    //================================================================================================
    public static int GetLabAbility_Shop_ProductLevel(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_SHOP_SLOT_MUL) + NConstantsCS.GuildLaboratory.ABILITY_SHOP_SLOT_BASE);
    }
    public static int GetLabAbility_Shop_PurchaseCnt(UInt16 level)
    {
        return level;
    }

    public static int GetLabAbility_Dungeon_Difficult(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_DIFFICULT_MUL) + NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_DIFFICULT_BASE);
    }
    public static int GetLabAbility_Dungeon_DunCnt(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_COUNT_MUL) + NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_COUNT_BASE);
    }
    public static int GetLabAbility_Dungeon_DunUseCnt(UInt16 level)
    {
        return Mathf.RoundToInt((level * NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_USE_MUL) + NConstantsCS.GuildLaboratory.ABILITY_DUNGEON_USE_BASE);
    }

    public static int GetLabAbility_Skill_SkillLevel(UInt16 level)
    {
        // Below INCREASE_OF_DEVELOP_LEVEL the skill level equals the lab level; above it every two
        // extra lab levels add one. Example with a threshold of 10: lab 15 gives 10 + 5 / 2 = 12.
        // The result is clamped to 0..MAX_SKILL_LEVEL.
        int skillLevel = level;
        if (level > NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL)
        {
            int increseLevel = level - NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL;
            skillLevel = NConstantsCS.GuildDefine.INCREASE_OF_DEVELOP_LEVEL + (increseLevel / 2);
        }

        return Mathf.Clamp(skillLevel, 0, (int)NConstantsCS.GuildSkill.MAX_SKILL_LEVEL);
    }

    public static int GetLabAbility_Skill_NeedLabLevel(UInt16 tolevel)
    {
        // Finds the lowest lab level from 1 upward whose skill level reaches tolevel; targets no
        // level reaches fall back to MAX_LABORATORY_LEVEL.
        for (int i = 0; i < NConstantsCS.GuildLaboratory.MAX_LABORATORY_LEVEL; i++)
        {
            int level = i + 1;
            int skill_lv = GetLabAbility_Skill_SkillLevel((UInt16)level);
            if (tolevel <= skill_lv)
                return level;
        }
        return (int)NConstantsCS.GuildLaboratory.MAX_LABORATORY_LEVEL;
    }

    //================================================================================================
    public static int GetLabAbility_Gate_GateLevel(UInt16 level)
    {
        return level + 1;
    }

    public static float GetSkillAbility_Ad(UInt16 level)
    {
        return level * NConstantsCS.GuildSkill.ABILITY_SKILL_AD_MUL;
    }
    public static float GetSkillAbility_AdAdd(UInt16 level)
    {
        // The Add variants add the level to a base value instead of multiplying, so level 3 gives
        // 3 + base.
        return level + NConstantsCS.GuildSkill.ABILITY_SKILL_AD_PLUS_BASE;
    }

    public static float GetSkillAbility_Armor(UInt16 level)
    {
        return level * NConstantsCS.GuildSkill.ABILITY_SKILL_ARMOR_MUL;
    }
    public static float GetSkillAbility_ArmorAdd(UInt16 level)
    {
        return level + NConstantsCS.GuildSkill.ABILITY_SKILL_ARMOR_PLUS_BASE;
    }

    public static float GetSkillAbility_CardChance(UInt16 level)
    {
        return (level * NConstantsCS.GuildSkill.ABILITY_SKILL_CARD_MUL) + NConstantsCS.GuildSkill.ABILITY_SKILL_CARD_BASE;
    }
    public static float GetSkillAbility_GoldPersent(UInt16 level)
    {
        return (level * NConstantsCS.GuildSkill.ABILITY_SKILL_GOLD_MUL) + NConstantsCS.GuildSkill.ABILITY_SKILL_GOLD_BASE;
    }
    public static float GetSkillAbility_ItemChance(UInt16 level)
    {
        return (level * NConstantsCS.GuildSkill.ABILITY_SKILL_ITEM_MUL) + NConstantsCS.GuildSkill.ABILITY_SKILL_ITEM_BASE;
    }

    public static float GetSkillAbility_Ap(UInt16 level)
    {
        return level * NConstantsCS.GuildSkill.ABILITY_SKILL_AP_MUL;
    }
    public static float GetSkillAbility_ApAdd(UInt16 level)
    {
        return level + NConstantsCS.GuildSkill.ABILITY_SKILL_AP_PLUS_BASE;
    }

    public static float GetSkillAbility_Resist(UInt16 level)
    {
        return level * NConstantsCS.GuildSkill.ABILITY_SKILL_RESIST_MUL;
    }
    public static float GetSkillAbility_ResistAdd(UInt16 level)
    {
        return level + NConstantsCS.GuildSkill.ABILITY_SKILL_RESIST_PLUS_BASE;
    }

    public static float GetSkillAbility_Life(UInt16 level)
    {
        return level * NConstantsCS.GuildSkill.ABILITY_SKILL_LIFE_MUL;
    }
    public static float GetSkillAbility_LifeAdd(UInt16 level)
    {
        return (level * NConstantsCS.GuildSkill.ABILITY_SKILL_LIFE_PLUS_MUL) + NConstantsCS.GuildSkill.ABILITY_SKILL_LIFE_PLUS_BASE;
    }

    public static string GetSkillSpriteName(NGuildSkillType eType)
    {
        string spName = string.Empty;

        // Paired skill types share one sprite: AdAdd uses "skGuildAd", like Ad; any other type
        // uses its own enum name after "skGuild".
        switch (eType)
        {
            case NGuildSkillType.Ad:
            case NGuildSkillType.AdAdd:
                spName = string.Format("skGuild{0}", NGuildSkillType.Ad.ToString());
                break;
            case NGuildSkillType.Ap:
            case NGuildSkillType.ApAdd:
                spName = string.Format("skGuild{0}", NGuildSkillType.Ap.ToString());
                break;
            case NGuildSkillType.Armor:
            case NGuildSkillType.ArmorAdd:
                spName = string.Format("skGuild{0}", NGuildSkillType.Armor.ToString());
                break;
            case NGuildSkillType.Life:
            case NGuildSkillType.LifeAdd:
                spName = string.Format("skGuild{0}", NGuildSkillType.Life.ToString());
                break;
            case NGuildSkillType.Resist:
            case NGuildSkillType.ResistAdd:
                spName = string.Format("skGuild{0}", NGuildSkillType.Resist.ToString());
                break;
            default:
                {
                    spName = string.Format("skGuild{0}", eType.ToString());
                }
                break;
        }

        return spName;
    }

    public static float GetGuildHpValue(NGuildCastleInstance ci)
    {
        // Each gate with HP above 0 adds its HP fraction times 0.25, so a gate at 500 of 1000 adds
        // 0.125; gates at 0 HP add nothing, and a null castle gives 0.
        if (ci == null)
            return 0;

        float add_value = 0;
        for (NGuildGate i = NGuildGate.GateDoor; i < NGuildGate.GateDoorMax; i++)
        {
            Int64 gate_hp = ci.GetGateHP(i);
            if (gate_hp > 0)
            {
                Int64 gate_hpMax = ci.GetGateHPMax(i);
                // Clamping keeps one gate's share within 0..0.25 even if its HP exceeds its
                // maximum.
                add_value += Mathf.Clamp((float)gate_hp / (float)gate_hpMax, 0, 1) * 0.25f;
            }
        }

        return add_value;
    }
}

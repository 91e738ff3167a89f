/*
 * Keeps the client-side PvP challenge state for one scene object: the player's PvP info, the
 * opponent info, five ranking lists and the cached list of match candidates, and starts the server
 * requests that refill them. Each Request_ method decides whether to ask again, often from the bit
 * flags in m_DirtyFlag, then starts a coroutine on NSession.sm_Session. The OnProcess_ and OnRecv_
 * methods write a reply into these fields. A set flag means a request was already sent, and
 * ClearDirtyFlag or Clear reopens it. Awake must run before the other methods, since it builds
 * m_PvpInfo, m_PvpEnemyInfo and the ranking lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NChallengeInven : MonoBehaviour
{
    /// <summary>
    /// Each member is one bit, so several can be held at once in m_DirtyFlag; DirtyClear (0) is the
    /// state where every flagged request is open.
    /// </summary>
    public enum NChallengeFlag
    {
        DirtyClear = 0,
        PvpInfo = 1 << 0,
        PvpRegist = 1 << 1,
        PvpRankTire = 1 << 2,
        PvpRankHigh = 1 << 3,
        PvpRankFriend = 1 << 4,
        PvpRankHOF = 1 << 5,
        PvpMyRank = 1 << 6,
    }

    protected NChallengeFlag m_DirtyFlag;

    /// <summary>
    /// Returns true when the bit is NOT set, meaning the data may be requested again. For example,
    /// with m_DirtyFlag = PvpInfo (1), GetDirtyFlag(PvpRegist) is true and GetDirtyFlag(PvpInfo) is
    /// false. With a combined flag it returns false if any of its bits is set.
    /// </summary>
    public bool GetDirtyFlag(NChallengeFlag flag)
    {
        return (m_DirtyFlag & flag) == 0;
    }

    /// <summary>
    /// Marks a request as sent, so GetDirtyFlag for it stays false until the bit is cleared.
    /// </summary>
    public void SetDirtyFlag(NChallengeFlag flag)
    {
        m_DirtyFlag |= flag;
    }

    public void ClearDirtyFlag(NChallengeFlag flag)
    {
        // 더티 플래그
        if (GetDirtyFlag(flag) == false)
        {
            // For a single flag this line only runs while the bit is set, so the XOR turns it off.
            m_DirtyFlag ^= flag;
        }

        // 해당 되는 랭킹 리스트 삭제
        int rankingId = flag == NChallengeFlag.PvpRankTire ? 0 : flag == NChallengeFlag.PvpRankHigh ? 1 : flag == NChallengeFlag.PvpRankFriend ? 2 : flag == NChallengeFlag.PvpRankHOF ? 3 : -1;
        if (m_RankingDic != null && rankingId >= 0 && rankingId < m_RankingDic.Length && m_RankingDic[rankingId] != null)
        {
            m_RankingDic[rankingId].Clear();
        }
    }

    public static readonly double PVP_INFO_REFRESH_TIME = 10 * 60;
    DateTime LastMyRankInfo { get; set; }

    /// <summary>
    /// Time of the last PvP info request; starting at DateTime.MinValue makes the first in-season
    /// elapsed check pass.
    /// </summary>
    private DateTime m_LastReqInfoTime = DateTime.MinValue;

    //---------------------
    public static NChallengeInven sm_Instance = null;

    [HideInInspector]
    public NPvpInfo m_PvpInfo = null;

    //---------------------
    // 대전상대 정보(인벤 데이터)
    [HideInInspector]
    public NPvpEnemyInfo m_PvpEnemyInfo = null;

    /// <summary>
    /// GetRankers and OnRecv_PvpRankingLists index this by the int value of RankingsType, so those
    /// values must fall within the five slots CreateRankingList makes.
    /// </summary>
    [HideInInspector]
    public List<NPvpUserRankInfo>[] m_RankingDic = null; // 랭킹 정보 리스트(종류별) [ 0 : 계급별랭킹, 1 : 실시간 랭킹, 2 : 친구 랭킹, 3 : 명예의 전당, 4 : 시즌 ]

    [HideInInspector]
    protected List<RivalInstance> m_SelectMatchList;

    /// <summary>
    /// One match candidate. RecvSelectMatchList fills only net and sets dirty to false; the card
    /// list and formation fields keep their defaults there.
    /// </summary>
    [HideInInspector]
    public class RivalInstance
    {
        public bool dirty;
        public NetRivalInfo net;
        public List<NetCardInfo> rival_card_list;
        public NFormationType fmt;
        public byte fmt_lv;
    }

    public List<RivalInstance> SelectMatchList
    {
        get { return m_SelectMatchList; }
        set { m_SelectMatchList = value; }
    }

    public ulong TrySelectMatchSeq { get; set; }

    //-------------------------------
	void Awake()
	{
		// Exposed as a static singleton that OnDestroy resets to null, so callers check it first,
		// as NChallengeManager.Update does.
		sm_Instance = this;

        m_PvpInfo = new NPvpInfo();
        m_PvpEnemyInfo = new NPvpEnemyInfo();

        CreateRankingList();
	}

	// Use this for initialization
	void Start ()
	{
        
	}

    void OnDestroy()
    {
        sm_Instance = null;
    }

    public void Clear()
    {
        // Resetting to DirtyClear reopens every flagged request, so the next Request_ calls send
        // again.
        m_DirtyFlag = NChallengeFlag.DirtyClear;

        // 좀 위험해 보인다.. 수동 삭제 해야 카운트를 없앨 수 있어, 풀링처럼 돌리다 보면 다른 곳에서 생성된게 안없어질 수 있어
        m_PvpInfo.Clear();
        m_PvpEnemyInfo.Clear();

        // 기존값 리셋
        if (m_RankingDic != null)
        {
            // Lists are emptied, but the array and its list objects are kept for reuse.
            foreach (var item in m_RankingDic)
            {
                if (item != null)                
                    item.Clear();
                
            }
        }

        // 저장되어 있던 대결 대상 리스트 삭제
        ClearSelectMatchList();
    }

    public void CreateRankingList()
    {
        // Can be called repeatedly: it allocates only a missing array or missing slots, and
        // existing lists keep their contents.
        if (m_RankingDic == null)
        {
            m_RankingDic = new List<NPvpUserRankInfo>[5];
        }

        for (int idx = 0; idx < m_RankingDic.Length; idx++)
        {
            if (m_RankingDic[idx] == null)
            {
                m_RankingDic[idx] = new List<NPvpUserRankInfo>();
            }
        }
    }

    public bool Request_PvpInfo(bool isForce = false)
    {
        // 갱신해줄 것이 있는지
        bool ret = GetDirtyFlag(NChallengeFlag.PvpInfo);
        // Uses server time when a session exists, otherwise the local clock.
        DateTime nowTime = NSession.sm_Session != null ? NSession.sm_Session.GetServerTimeNow() : DateTime.Now;
        // During a season the info is also refreshed once more than
        // NConstants.PVP_INFO_REFRESH_TIME seconds have passed, or on isForce. Outside a season
        // isForce has no effect and only the dirty flag decides. Because NChallengeManager.Update
        // calls this every frame, out of season the flag limits it to one request until the flag
        // is cleared.
        if (m_PvpInfo != null && m_PvpInfo.IsSeason)
        {
            if ((nowTime - m_LastReqInfoTime).TotalSeconds > NConstants.PVP_INFO_REFRESH_TIME)
            {
                ret = true;
            }

            if (isForce)
            {
                ret = true;
            }
        }

        if (ret)
        {
            // Recording the time and setting the flag before starting the coroutine stops the next
            // frame's call from sending a second request.
            m_LastReqInfoTime = nowTime;
            SetDirtyFlag(NChallengeFlag.PvpInfo);

            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpInfo(isForce));

            // Returns true once a refresh is decided, even when no session exists to send it.
            return true;
        }

        return false;
    }

    public void OnProcess_PvpInfo(WebPacket.PvpInfo.Response recvData)
    {
        if (recvData == null)
            return;

        // The season win and lose counts below are filled from the same win_count and lose_count
        // as the overall counts.
        m_PvpInfo.m_PvpOverallRank = (long)recvData.my_rank;
        m_PvpInfo.m_PvpTireRank = (long)recvData.tier_rank;
        m_PvpInfo.m_WinCount = recvData.win_count;
        m_PvpInfo.m_DrawCount = recvData.draw_count;
        m_PvpInfo.m_LoseCount = recvData.lose_count;
        m_PvpInfo.m_SuccessiveWinCount = recvData.SuccessiveWinCount;
        m_PvpInfo.m_SuccessiveLoseCount = recvData.SuccessiveLoseCount;
        m_PvpInfo.PvpPoint = recvData.pvp_point;
        m_PvpInfo.m_SeasonWinCount = recvData.win_count;
        m_PvpInfo.m_SeasonLoseCount = recvData.lose_count;
        m_PvpInfo.m_SeasonRewardDataId = recvData.SeasonRewardDataId;
        m_PvpInfo.m_SeasonRewardId = recvData.SeasonRewardId;
        m_PvpInfo.m_SeasonRewardDataId2 = recvData.SeasonRewardDataId2;
        m_PvpInfo.m_SeasonRewardId2 = recvData.SeasonRewardId2;

        // IsSeasonJoin is numeric, and any value above zero counts as joined; the result decides
        // below whether registration is reopened.
        m_PvpInfo.m_SeasonJoin = recvData.IsSeasonJoin > 0;

        m_PvpInfo.m_SeasonStartTime = recvData.StartDT;
        m_PvpInfo.m_SeasonEndTime = recvData.EndDT;
        m_PvpInfo.m_SeasonID = recvData.SeasonId;
        m_PvpInfo.m_CalculateEndTime = recvData.CalculateEndDT;

        // 시즌 가입된 상태가 아니라면, 랭킹 정보를 갱신해주어야 한다.
        if (!m_PvpInfo.m_SeasonJoin)
        {
            // 등록을 안 한 상태는 랭킹도 등록 하지 않은 상태이므로 더티 플래그를 날려준다. 등록 가능시 등록하기 위해서
            ClearDirtyFlag(NChallengeFlag.PvpRegist);
        }
    }

    #region Request_PvpRegister

    /// <summary>
    /// Sends the season registration at most once per open flag. It returns early when the player
    /// has already joined or PvpRegist is set, and OnProcess_PvpInfo reopens the flag while the
    /// player has not joined.
    /// </summary>
    public void Request_PvpRegister()
    {
        // 시즌 가입된 상태
        if (m_PvpInfo.m_SeasonJoin)
            return;

        if (GetDirtyFlag(NChallengeFlag.PvpRegist) == false)
            return;

        SetDirtyFlag(NChallengeFlag.PvpRegist);

        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpRegister());
    }

    #endregion

    #region Request_PvpRankLists

    /// <summary>
    /// Returns a copy of the list as an array, so callers can't change the stored ranking; None
    /// gives null.
    /// </summary>
    public NPvpUserRankInfo[] GetRankers(RankingsType flag)
    {
        if (flag == RankingsType.None)
            return null;

        int rankingId = (int)flag;
        return m_RankingDic[rankingId].ToArray();
    }

    // 계급 랭킹 얻기
    public bool Request_PvpTierRank(TierGroup group)
    {
        // Tier, weekly, my-rank and history requests have no flag gate and send on every call.
        // Each returns true even without a session.
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpTierRank(group));

        return true;
    }

    // 실시간 랭킹 정보 얻기
    public bool Request_PvpThisWeeklyRank()
    {
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpThisWeeklyRank());

        return true;
    }

    // 친구 랭킹 정보 얻기
    public bool Request_PvpFriendRank()
    {
        // Friend and hall-of-fame rankings are fetched once per open flag. A later call returns
        // false until ClearDirtyFlag or Clear reopens the flag.
        if (GetDirtyFlag(NChallengeFlag.PvpRankFriend))
        {
            SetDirtyFlag(NChallengeFlag.PvpRankFriend);

            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpFriendRank());

            return true;
        }

        return false;
    }

    // 명예의 전당 랭킹 정보 얻기
    public bool Request_PvpHallOfFameRank()
    {
        if (GetDirtyFlag(NChallengeFlag.PvpRankHOF))
        {
            SetDirtyFlag(NChallengeFlag.PvpRankHOF);

            if (NSession.sm_Session != null)
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpHallOfFameRank());

            return true;
        }

        return false;
    }

    // 내 랭킹 정보 얻기
    public bool Request_PvpMyRank()
    {
        // 무조건 갱신하자
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpMyRank());

        return true;
    }

    /// <summary>
    /// 랭킹 정보 갱신
    /// </summary>
    /// <param name="flag"></param>
    /// <param name="net_infos"></param>
    public void OnRecv_PvpRankingLists(RankingsType flag, NetPvpRankingInfo[] net_infos)
    {
        // Makes sure the array and slot exist before indexing.
        CreateRankingList();

        if (flag == RankingsType.None)
            return;

        int rankingId = (int)flag;
        // The list is cleared before the input check, so a null or empty reply leaves that ranking
        // empty.
        m_RankingDic[rankingId].Clear();

        if (net_infos == null || net_infos.Length <= 0)
            return;

        // Sorts the caller's array in place by rank, ascending. CaseInsensitiveComparer compares
        // strings ignoring case and other values by their default comparison. A null entry
        // compares equal to anything and is skipped below.
        System.Array.Sort(net_infos, (NetPvpRankingInfo info_a, NetPvpRankingInfo info_b) =>
        {
            if (info_a == null || info_b == null)
                return 0;
            return new System.Collections.CaseInsensitiveComparer().Compare(info_a.rank, info_b.rank);
        }); 

        for (int idx = 0; idx < net_infos.Length; idx++)
        {
            if (net_infos[idx] == null)                
                continue;

            NPvpUserRankInfo rinfo = new NPvpUserRankInfo(net_infos[idx]);
            m_RankingDic[rankingId].Add(rinfo);
        }
    }

    public void OnRecv_Hof(List<NetHallOfFameInfo> hof_list)
    {
        CreateRankingList();

        // Hall of fame always uses slot 3, the same index ClearDirtyFlag empties for PvpRankHOF.
        int rankingId = 3;
        m_RankingDic[rankingId].Clear();

        if (hof_list == null || hof_list.Count <= 0)
            return;

        // Sorts the caller's list in place by season_number, ascending; for example, seasons 3, 1,
        // 2 become 1, 2, 3.
        hof_list.Sort((NetHallOfFameInfo info_a, NetHallOfFameInfo info_b) =>
        {
            if (info_a == null || info_b == null)
                return 0;

            // 시즌 순서대로 정렬
            return new System.Collections.CaseInsensitiveComparer().Compare(info_a.season_number, info_b.season_number);
        }); 

        for (int idx = 0; idx < hof_list.Count; idx++)
        {
            if (hof_list[idx] == null)
                continue;

            // NPvpHofRankInfo is stored in the NPvpUserRankInfo list, so GetRankers returns it
            // through the base type.
            NPvpHofRankInfo rinfo = new NPvpHofRankInfo(hof_list[idx]);

            m_RankingDic[rankingId].Add(rinfo);
        }
    }

    #endregion

    #region Request_PvpHistoryInfo

    public bool Request_PvpHistoryInfo()
    {
        // 내 정보 요청
        if (NSession.sm_Session != null)
            NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpHistoryInfo());

        return true;
    }

    #endregion

    /// <summary>
    /// Shows the tier popup for the current point total after a match. It stops early for no tier
    /// group or Brons_1. When changeOnly is set, it stops early when the tier did not change. The
    /// point total from before the match comes from NStageInstance's result data.
    /// </summary>
    public IEnumerator PlayTierEffect(float waitTime, bool changeOnly)
    {
        // Waits one frame before reading the points.
        yield return null;

        uint last_point = NStageInstance.sm_Instance.ResultGameData.PvpLastPoint;
        uint current_point = sm_Instance.m_PvpInfo.PvpPoint;

        Tier last_tier = NDataManager.FindPvpTierByLP(last_point);
        Tier current_tier = NDataManager.FindPvpTierByLP(current_point);
        TierGroup current_group = NDataManager.FindPvpTierGroupByLP(current_point);
        string tier_name = string.Empty;
        // The tier number is appended only when ConvertTierNum gives a positive value; otherwise
        // the name is the localized group alone.
        if (NPvpInfo.ConvertTierNum(current_tier) > 0)
        {
            tier_name = string.Format("{0} {1}", NUtil.Localize(string.Format("TierGroup_{0}", current_group)), NPvpInfo.ConvertTierNum(current_tier));
        }
        else
        {
            tier_name = NUtil.Localize(string.Format("TierGroup_{0}", current_group));
        }
        if (current_group == TierGroup.None || current_tier == Tier.Brons_1)
        {
            yield break;
        }
        if (changeOnly == true && last_tier == current_tier)
        {
            yield break;
        }

        yield return new WaitForSeconds(waitTime);

        string message_format = string.Empty;
        // Compares Tier enum values, so a higher value counts as going up. Equal tiers leave the
        // format empty, and the message is just the tier name.
        if (current_tier > last_tier)
        {
            message_format = NUtil.Localize("FormatTierChangeUp");
        }
        else if (current_tier < last_tier)
        {
            message_format = NUtil.Localize("FormatTierChangeDown");
        }

        string message = tier_name;
        if (!string.IsNullOrEmpty(message_format))
        {
            message = string.Format(message_format, tier_name);
        }

        // The popup is attached under the object named "UI Camera". If that object is missing, or
        // the group has no prefab below, nothing is shown.
        var uiCamObj = GameObject.Find("UI Camera");

        GameObject tierRes = null;

        // Each tier group maps to its own popup prefab; any other group leaves tierRes null.
        if (current_group == TierGroup.Brons)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierBronze.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }
        else if (current_group == TierGroup.Silver)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierSilver.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }
        else if (current_group == TierGroup.Gold)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierGold.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }
        else if (current_group == TierGroup.Platinum)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierPlat.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }
        else if (current_group == TierGroup.Diamond)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierDia.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }
        else if (current_group == TierGroup.Champion)
        {
            tierRes = AssetLoader.LoadAsset<GameObject>("bundle/gui/challenge/NSceneChallengeTierChell.prefab", true, GameLoad.CachingType.Mortality_LoadStep);
        }

        if (tierRes != null && uiCamObj != null)
        {
            var tierPrefab = NGuiBase.AddChild(uiCamObj, tierRes);
            if (tierPrefab != null)
            {
                var gui = tierPrefab.GetComponent<NSceneChallengeTierGui>();
                if (gui != null)
                {
                    gui.UpdateTier(message);
                }
            }
        }

        yield return null;
    }

    // 대결 대상 리스트
    #region Request_PvpSelectMatch

    public void RecvSelectMatchList(List<NetRivalInfo> infos)
    {
        // 일단 기존 리스트는 지워준다.
        ClearSelectMatchList();

        // After the clear above, a null input leaves the candidates empty, or null if the list was
        // never created.
        if (infos == null)
            return;

        // 새로 리스트 할당
        if (m_SelectMatchList == null)
            m_SelectMatchList = new List<RivalInstance>();

        for (int i = 0; i < infos.Count; i++)
        {
            var net = infos[i];
            if (net == null)
                continue;

            // Only the server info is kept per candidate, and dirty starts false.
            RivalInstance ri = new RivalInstance();
            ri.net = net;
            ri.dirty = false;

            m_SelectMatchList.Add(ri);
        }
    }

    public void ClearSelectMatchList()
    {
        if (m_SelectMatchList != null)
            m_SelectMatchList.Clear();
    }

    /// <summary>
    /// 대결 대상 리스트 요청
    /// isRuby 가 false이면, 클라에 갖고 있는 리스트로 대전시킨다.
    /// </summary>
    /// <param name="isRuby"></param>
    public bool Request_PvpSelectMatch(bool isRuby = false)
    {
        // 대상 리스트 요청
        bool ret = m_SelectMatchList == null || m_SelectMatchList.Count <= 0;
        // Asks the server when no candidates are cached or when isRuby requests a reroll.
        // Otherwise it returns false, and the caller plays against the cached list.
        if (ret || isRuby)
        {
            if (NSession.sm_Session != null)
            {
                byte type = isRuby == true ? (byte)1 : (byte)0; // 0: 리스트 갖고 있는거 또는 기본, 1: 리스트 리롤 요청
                NSession.sm_Session.StartCoroutine(NSession.sm_Session.Process_PvpSelectMatch(type));
            }

            // Returns true even when no session exists to send the request.
            return true;
        }

        return false;
    }

    #endregion
}

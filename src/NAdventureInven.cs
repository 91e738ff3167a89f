/*
 * Keeps per-chapter star-reward and epic spawn-charge state for adventure mode and answers whether
 * a chapter's star reward can be claimed. The state is nested: a dictionary of chapters holds
 * NChapterInfo, whose dictionary of difficulties holds NLODInfo with one received flag per reward
 * and a charge value. Setters create missing chapter and difficulty entries, while getters report
 * a missing chapter as charge 0 and as a reward already taken. GetRewardState combines the stored
 * flag with stage data from NDataManager and clear stars from NUserInstance to pick one of the
 * three RewardState values.
 */
using UnityEngine;
using System.Collections.Generic;


#region 월드맵 만렙 순회시 획득 가능한 별에 대한 관리

public class NAdventureInven : MonoBehaviour
{
    public static NAdventureInven sm_Instance = null;

    //상황에따라 받을수 없어도 받을수 있다고 표시해 주어야 한다.
    public enum RewardState
    {
        ImpossibleTake,         //받을수 없음
        PossibleTake,           //받을수 있음
        AlreadyTake,            //이미 받은 보상
    }

    public class NChapterInfo
    {
        //Dic 방식
        public Dictionary<NLevelOfDifficulty, NLODInfo> LODInfos = new Dictionary<NLevelOfDifficulty, NLODInfo>();


        /// <summary>
        /// Creates an empty NLODInfo on first access, so even read calls such as IsAlreadyReward
        /// add an entry for that difficulty.
        /// </summary>
        public NLODInfo GetLODInfo(NLevelOfDifficulty diff)
        {
            if (false == LODInfos.ContainsKey(diff))
            {
                LODInfos.Add(diff, new NLODInfo());
            }

            return LODInfos[diff];
        }

        public bool IsAlreadyReward(NLevelOfDifficulty diff, int reward_index)
        {
            NLODInfo lodinfo = GetLODInfo(diff);
            if (lodinfo != null)
                return lodinfo.IsReward(reward_index);

            return true;
        }

        public void SetReward(NLevelOfDifficulty diff, int reward_index, bool state)
        {
            NLODInfo lodinfo = GetLODInfo(diff);
            if (lodinfo != null)
            {
                lodinfo.SetReward(reward_index, state);
            }
        }

        //정보 관리 함수
        public int GetEpicSpawnCharge(NLevelOfDifficulty diff)
        {
            NLODInfo lodinfo = GetLODInfo(diff);
            if (lodinfo != null)
            {
                return lodinfo.EpicSpawnCharge;
            }
            return 0;
        }

        public void SetEpicSpawnCharge(NLevelOfDifficulty diff, int charge)
        {
            NLODInfo lodinfo = GetLODInfo(diff);
            if (lodinfo != null)
            {
                lodinfo.EpicSpawnCharge = charge;
            }
        }


        public class NLODInfo
        {
            public List<bool> m_StarReward; //3개 보상을 넘어가는 보상에 대해서 처리가 어렵다.
            private int m_EpicSpawnCharge;

            /// <summary>
            /// The list holds STAR_REWARD_DIVISION_FACTOR flags. Every flag starts true, which
            /// IsAlreadyStarReward reads as already received, until SetReward stores false for that
            /// reward.
            /// </summary>
            public NLODInfo()
            {
                //받은 보상체크
                m_StarReward = new List<bool>();
                int max_reward = NConstantsCS.AdventureDefine.STAR_REWARD_DIVISION_FACTOR;
                for (int i = 0; i < max_reward; ++i)
                {
                    m_StarReward.Add(true);
                }
            }

            public int EpicSpawnCharge
            {
                // Values outside 0..100 are clamped, e.g. 130 is stored as 100 and -5 as 0.
                set { m_EpicSpawnCharge = Mathf.Clamp(value, 0, 100); }
                get { return m_EpicSpawnCharge; }
            }

            public void SetReward(int index, bool state)
            {
                // reward_index 1 maps to flag 0. Index 0, negatives and indexes past the list are
                // ignored.
                int pos = index - 1;        //index가 1부터 시작하므로 1을 빼준다.

                if (pos >= 0 && m_StarReward.Count > pos)
                {
                    m_StarReward[pos] = state;
                }
            }

            public bool IsReward(int index)
            {
                int pos = index - 1;        //index가 1부터 시작하므로 1을 빼준다.

                if (pos >= 0 && m_StarReward.Count > pos)
                {
                    return m_StarReward[pos];
                }
                // Out-of-range indexes report true, the same as an already received reward.
                return true;    //에러방지
            }
        }
    }

    /// <summary>
    /// Maps a chapter number to its reward and charge state; Clear empties it.
    /// </summary>
    protected Dictionary<int, NChapterInfo> m_ChapterStarReward = new Dictionary<int, NChapterInfo>();



    //Start is called just before any of the Update methods is called the first time.
    void Start()
    {

    }
    void Awake()
    {
        sm_Instance = this;
    }
    void OnDestroy()
    {
        sm_Instance = null;
    }

    public void Clear()
    {
        // Drops every chapter, after which every reward reads as already received and every charge
        // as 0.
        m_ChapterStarReward.Clear();
    }

    public int GetEpicSpawnCharge(int chapter, NLevelOfDifficulty diff)
    {
        // An unknown chapter reports a charge of 0 without creating an entry, unlike
        // SetEpicSpawnCharge.
        if (m_ChapterStarReward.ContainsKey(chapter))
        {
            return m_ChapterStarReward[chapter].GetEpicSpawnCharge(diff);
        }

        return 0;
    }

    /// <summary>
    /// Creates the chapter and difficulty entries if needed; NLODInfo clamps the charge to 0..100.
    /// </summary>
    public void SetEpicSpawnCharge(int chapter, NLevelOfDifficulty diff, int charge)
    {
        if (false == m_ChapterStarReward.ContainsKey(chapter))
        {
            m_ChapterStarReward.Add(chapter, new NChapterInfo());
        }

        m_ChapterStarReward[chapter].SetEpicSpawnCharge(diff, charge);
    }

    /// <summary>
    /// Counts the stages listed for this difficulty that belong to the chapter and multiplies by
    /// MAX_CLEAR_STAR, e.g. 10 matching stages give 10 × MAX_CLEAR_STAR. Missing chapter data or no
    /// list for the difficulty gives 0.
    /// </summary>
    public int GetStarMaxCount(int chapter, NLevelOfDifficulty eDiff)
    {
        int star_max = 0;        
        NChapterData chapter_data = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindChapterData(chapter) : null;

        if (chapter_data != null && chapter_data.m_StageList != null && (int)eDiff < chapter_data.m_StageList.Length && null != chapter_data.m_StageList[(int)eDiff])
        {
            foreach (NStageData data in chapter_data.m_StageList[(int)eDiff])
            {
                if (data.m_Chapter == chapter)
                {
                    star_max++;
                }
            }
        }

        return star_max * NConstantsCS.AdventureDefine.MAX_CLEAR_STAR;
    }

    /// <summary>
    /// Returns the star count needed for one reward, taken from the difficulty's reward table:
    /// Normal reads m_StarReward02, Epic reads m_StarReward03 and every other difficulty reads
    /// m_StarReward01. array_index is a 0-based position, unlike the 1-based reward_index
    /// elsewhere. An index past the table or a missing chapter gives 0.
    /// </summary>
    public int GetNeedStarCount(int chapter, NLevelOfDifficulty eDiff, int array_index)
    {
        int star = 0;
        NChapterData chapter_data = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindChapterData(chapter) : null;
        if (chapter_data != null)
        {
            switch (eDiff)
            {
                case NLevelOfDifficulty.Normal:
                    if (array_index < chapter_data.m_StarReward02.Count && chapter_data.m_StarReward02[array_index] != null)
                    {
                        star = chapter_data.m_StarReward02[array_index].star;
                    }
                    break;
                case NLevelOfDifficulty.Epic:
                    if (array_index < chapter_data.m_StarReward03.Count && chapter_data.m_StarReward03[array_index] != null)
                    {
                        star = chapter_data.m_StarReward03[array_index].star;
                    }
                    break;
                default:
                    if (array_index < chapter_data.m_StarReward01.Count && chapter_data.m_StarReward01[array_index] != null)
                    {
                        star = chapter_data.m_StarReward01[array_index].star;
                    }
                    break;
            }

        }

        return star;
    }

    //스타 보상에 대해서 각 챕터별로 
    public RewardState GetRewardState(int chapter, NLevelOfDifficulty eDiff, int reward_index, out string error_message)
    {
        // Stays empty on the PossibleTake path. The already-taken check runs before any star
        // counting, so a received reward reports AlreadyTake whatever the star total.
        error_message = string.Empty;
        //이미 받은 보상인가?
        if (IsAlreadyStarReward(chapter, eDiff, reward_index))
        {
            error_message = NUtil.Localize("ERROR_RAID_REWARD_ALREADY_RECV_REWARD");
            return RewardState.AlreadyTake;
        }

        int slot_count = 0;
        int star_count = 0;     //플레이어 별갯수
        int chapter_star = 0;   //챕터별 필요한 별 갯수

        NChapterData chapter_data = NDataManager.sm_Instance != null ? NDataManager.sm_Instance.FindChapterData(chapter) : null;

        if (chapter_data != null)
        {
            if (chapter_data.m_StageList != null && (int)eDiff < chapter_data.m_StageList.Length && null != chapter_data.m_StageList[(int)eDiff])
            {
                // Adds up the player's clear stars over every stage of this chapter in the chosen
                // difficulty.
                foreach (NStageData data in chapter_data.m_StageList[(int)eDiff])
                {
                    if (data.m_Chapter == chapter)
                    {
                        slot_count++;
                        if (NUserInstance.sm_Instance != null)
                        {
                            star_count += NUserInstance.sm_Instance.GetStageClearStar(data.m_StageIndex);
                        }
                    }
                }
            }

            // reward_index is 1-based, so reward 1 reads table entry 0; 0 or negatives are treated
            // as reward 1.
            int reward_slot = reward_index - 1;
            if (reward_slot < 0)
            {
                reward_slot = 0;
            }

            switch (eDiff)
            {
                case NLevelOfDifficulty.Normal:
                    if (reward_slot < chapter_data.m_StarReward02.Count && chapter_data.m_StarReward02[reward_slot] != null)
                    {
                        chapter_star = chapter_data.m_StarReward02[reward_slot].star;
                    }
                    break;
                case NLevelOfDifficulty.Epic:
                    if (reward_slot < chapter_data.m_StarReward03.Count && chapter_data.m_StarReward03[reward_slot] != null)
                    {
                        chapter_star = chapter_data.m_StarReward03[reward_slot].star;
                    }
                    break;
                default:
                    if (reward_slot < chapter_data.m_StarReward01.Count && chapter_data.m_StarReward01[reward_slot] != null)
                    {
                        chapter_star = chapter_data.m_StarReward01[reward_slot].star;
                    }
                    break;
            }

        }

        // Example: a reward needing 15 stars with 12 earned returns ImpossibleTake with 15 in the
        // message. Without chapter data both counts stay 0 and the reward reports PossibleTake.
        if (star_count < chapter_star)
        {
            error_message = string.Format(NUtil.Localize("ERROR_ADVENTRUE_CAN_NOT_STAR_REWARD"), chapter_star);
            return RewardState.ImpossibleTake;
        }

        return RewardState.PossibleTake;
    }

    //각 챕터에 대한 스타 보상을 받았는지 확인
    public bool IsAlreadyStarReward(int chapter, NLevelOfDifficulty eDiff, int reward_index)
    {
        if (m_ChapterStarReward.ContainsKey(chapter))
        {
            return m_ChapterStarReward[chapter].IsAlreadyReward(eDiff, reward_index);
        }

        return true;    //이미 받은 보상
    }

    //보상 받는 타이밍에 대한 내용
    //chapter은 챕터 세팅(ex 챕터 5, 챕터 4)
    //reward_index(챕터별 보상 순서대로 1,2,3)
    public void SetStarRewardState(int chapter, NLevelOfDifficulty diff, int reward_index, bool reward)
    {
        // Creates the chapter entry on demand so the flag can be stored for a chapter not seen
        // before.
        if (false == m_ChapterStarReward.ContainsKey(chapter))
        {
            m_ChapterStarReward.Add(chapter, new NChapterInfo());
        }

        m_ChapterStarReward[chapter].SetReward(diff, reward_index, reward);
    }
}


#endregion

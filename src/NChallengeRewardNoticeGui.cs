/*
 * Shows pending PvP reward notices one at a time. UpdateGui with a list appends to the m_Rewards
 * queue and displays its head. UpdateGui with a single record removes that record from the queue
 * and fills the emblem, tier number, rank number and message from it. OnClick_Next shows the new
 * head, or closes when the queue is empty. The reward type number chooses which labels are visible
 * and which localized format builds the message.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NChallengeRewardNoticeGui : NGuiBase
{
    /// <summary>
    /// Queue of notices not yet shown; the head is the next one to display, and each record is
    /// removed when it is displayed.
    /// </summary>
    private List<NRewardPvpData> m_Rewards = new List<NRewardPvpData>();

    public UISprite m_GroupEmblem;
    public UILabel m_TireNum;
    public UILabel m_RankNum;
    public UILabel m_Message;

    bool m_Update = false;

    public NChallengeRewardNoticeGui()
    {
    }

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
    }

    public void OnClick_Next()
    {
        // Displayed records are already removed, so a non-empty queue means more notices remain;
        // otherwise the dialog closes.
        if (m_Rewards.Count > 0)
        {
            UpdateGui(m_Rewards[0]);
        }
        else
        {
            OnClick_Close();
        }
    }

    public void UpdateGui(List<NRewardPvpData> datas)
    {
        if (datas == null || datas.Count <= 0)
        {
            return;
        }

        // Appends, so new notices wait behind pending ones. Calling again before Next redisplays
        // the current head.
        m_Rewards.AddRange(datas);

        if (m_Rewards.Count > 0)
        {
            UpdateGui(m_Rewards[0]);
        }
    }

    public void UpdateGui(NRewardPvpData data)
    {
        if (data == null || data.m_RewardData == null)
        {
            // A record without reward data is dropped, and the next one is shown only if it was
            // actually queued and others remain; otherwise the previous display stays unchanged.
            if (m_Rewards.Remove(data) && m_Rewards.Count > 0)
            {
                UpdateGui(m_Rewards[0]);
            }
            return;
        }

        // Removing the record here lets this method also display records that were never queued.
        if (m_Rewards.Contains(data))
        {
            m_Rewards.Remove(data);
        }

        List<NRewardData.RewardInfo> Info = data.m_RewardData.GetRewardAll();

        int MaxTrophy = 0;
        // Find returns the first RubyInven entry; its min value is the amount shown with the
        // Item_NS_Ruby label, or 0 when there is none.
        NRewardData.RewardInfo Trophy = Info.Find(s => { return s.reposit == NRewardReposit.RubyInven; });
        if (Trophy != null)
        {
            MaxTrophy = Trophy.min;
        }

        int MaxPvpTrophy = 0;
        // The first TrophyInven entry's min value. When it is 0 or below, the shorter format
        // without a trophy amount is used.
        NRewardData.RewardInfo PvpTrophy = Info.Find(s => { return s.reposit == NRewardReposit.TrophyInven; });
        if (PvpTrophy != null)
        {
            MaxPvpTrophy = PvpTrophy.min;
        }

        string RewardMessage = string.Empty;

        // Tier and tier group come from the reward's minimum points.
        TierGroup currentTierGroup = NDataManager.FindPvpTierGroupByLP(data.m_PointMin);
        Tier currentTier = NDataManager.FindPvpTierByLP(data.m_PointMin);
        int iTire = NPvpInfo.ConvertTierNum(currentTier);

        string GroupEmblem = string.Empty;
        string TireEmblem = string.Empty;
        NPvpInfo.GetTierNames(currentTierGroup, currentTier, out GroupEmblem, out TireEmblem);

        if (m_GroupEmblem != null)
        {
            // The group emblem is visible only for types 2 and 3; below, the rank number is
            // visible only for types 1 and 4.
            m_GroupEmblem.gameObject.SetActive(data.m_RewardType == 2 || data.m_RewardType == 3);
            m_GroupEmblem.spriteName = GroupEmblem;
        }

        if (m_TireNum != null)
        {
            if (currentTierGroup == TierGroup.Champion)
                m_TireNum.text = string.Empty;
            else
            {
                m_TireNum.gameObject.SetActive(iTire != 0);
                m_TireNum.text = iTire.ToString();
            }
        }

        if (m_RankNum)
        {
            m_RankNum.gameObject.SetActive(data.m_RewardType == 1 || data.m_RewardType == 4);
        }
        
        // Any other type leaves the message empty, which clears the message label.
        switch (data.m_RewardType)
        {
            case 1:
            case 4:
                {
                    string RankString = string.Empty;
                    if (data.m_RewardType == 1)
                    {
                        // Example: min 1 and max 1 give "1"; min 4 and max 10 give "4~10".
                        if (data.m_RankMax == data.m_RankMin)
                        {
                            RankString = string.Format("{0}", data.m_RankMin);
                        }
                        else
                        {
                            RankString = string.Format("{0}~{1}", data.m_RankMin, data.m_RankMax);
                        }

                        if (MaxPvpTrophy <= 0)
                        {
                            RewardMessage = string.Format(NUtil.Localize("Format_RankRewardNotice"), RankString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy);
                        }
                        else
                        {
                            RewardMessage = string.Format(NUtil.Localize("Format_RankRewardNotice02"), RankString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy, NUtil.Localize("Item_NS_Trophy"), MaxPvpTrophy);
                        }
                    }
                    else if(data.m_RewardType == 4)
                    {
                        // Type 4 shows m_RankMax as a percentage, so 10 shows "10%", while the
                        // message format receives the plain number.
                        RankString = string.Format("{0}%", data.m_RankMax);

                        if (MaxPvpTrophy <= 0)
                        {
                            RewardMessage = string.Format(NUtil.Localize("Format_RankPerRewardNotice01"), data.m_RankMax, NUtil.Localize("Item_NS_Ruby"), MaxTrophy);
                        }
                        else
                        {
                            RewardMessage = string.Format(NUtil.Localize("Format_RankPerRewardNotice02"), data.m_RankMax, NUtil.Localize("Item_NS_Ruby"), MaxTrophy, NUtil.Localize("Item_NS_Trophy"), MaxPvpTrophy);
                        }
                    }

                    if (m_RankNum)
                        m_RankNum.text = RankString;
                }
                break;
            case 2:
                {
                    string TierName = NUtil.Localize(string.Format("TierGroup_{0}", currentTierGroup.ToString()));
                    string TierString = string.Empty;
                    // Champion shows only the group name. Other groups add the tier number after a
                    // space, for example "Gold 3".
                    if (currentTierGroup == TierGroup.Champion)
                        TierString = TierName;
                    else
                        TierString = string.Format("{0} {1}", TierName, iTire);

                    if (MaxPvpTrophy <= 0)
                    {
                        RewardMessage = string.Format(NUtil.Localize("Format_GradeRewardNotice"), TierString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy);
                    }
                    else
                    {
                        RewardMessage = string.Format(NUtil.Localize("Format_GradeRewardNotice02"), TierString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy, NUtil.Localize("Item_NS_Trophy"), MaxPvpTrophy);
                    }
                }
                break;
            case 3:
                {
                    string TierName = NUtil.Localize(string.Format("TierGroup_{0}", currentTierGroup.ToString()));
                    // The name and number are joined without a space, and Champion is not treated
                    // separately here.
                    string TierString = string.Format("{0}{1}", TierName, iTire);

                    if (MaxPvpTrophy <= 0)
                    {
                        RewardMessage = string.Format(NUtil.Localize("Format_FirstGradeRewardNotice"), TierString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy);
                    }
                    else
                    {
                        RewardMessage = string.Format(NUtil.Localize("Format_FirstGradeRewardNotice02"), TierString, NUtil.Localize("Item_NS_Ruby"), MaxTrophy, NUtil.Localize("Item_NS_Trophy"), MaxPvpTrophy);
                    }
                }
                break;
        }
        
        if (m_Message != null)
        {
            m_Message.text = RewardMessage;
        }
    }
}

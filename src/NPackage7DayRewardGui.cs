/*
 * Shows one day's reward slot in the seven-day attendance view. UpdateGui clears the complete,
 * fail and get-button states. For the seven-day event index it then lets UpdateRewardRuby mark the
 * slot from the user's attendance info and check list. Finally it fills the reward widgets, with
 * reward i going to card widget i and item widget i. The attendance info found during marking is
 * kept, so OnClick_Get can start the attendance-check coroutine for that index.
 */
using System.Collections.Generic;

using UnityEngine;

public class NPackage7DayRewardGui : MonoBehaviour
{
    public UIGrid m_Grid;
    public GameObject m_ObjComplete;
    public GameObject m_ObjFail;
    public UIButton m_BtnGet;
    public GameObject m_ObjPos;
    public Vector3 m_GetPos;
    public Vector3 m_DefaultPos;
    public GameObject m_PosFx;

    /// <summary>
    /// Parallel widget lists indexed by reward order. A reward past a list's length gets no widget
    /// of that kind.
    /// </summary>
    public List<NUpdateCardInstInfo> m_RewardCardList = new List<NUpdateCardInstInfo>();
    public List<NUpdateItemInfo> m_RewardItemList = new List<NUpdateItemInfo>();

    /// <summary>
    /// Set by the marking methods and may be null. OnClick_Get does nothing while it is null.
    /// </summary>
    private NetAttendenceInfo m_NetAttendenceInfo;

    /// <summary>
    /// Keeps the complete and fail markers opposite to each other.
    /// </summary>
    private void SetComplete(bool complete)
    {
        if (m_ObjComplete != null)
        {
            m_ObjComplete.SetActive(complete);
        }

        if (m_ObjFail != null)
        {
            m_ObjFail.SetActive(!complete);
        }
    }

    /// <summary>
    /// For today's step, this moves the dialog highlight here. It then shows the get button at the
    /// get position, or the complete marker once today is rewarded. For earlier steps it scans the
    /// user's check list for this index: each matching entry first marks fail, and an entry with
    /// the same day marks complete and stops the scan. Later steps keep the reset state.
    /// </summary>
    private void UpdateRewardFree(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData)
    {
        // Needs NUserInstance.sm_Instance to be non-null.
        m_NetAttendenceInfo = NUserInstance.sm_Instance.FindAttendenceInfo(AttendanceIndex);

        if (m_NetAttendenceInfo != null)
        {
            if (stepData.m_Day == m_NetAttendenceInfo.Day)
            {
                if (m_PosFx != null && (uint)AttendanceIndex == NShopPackageInven.ATTENDENCE_7DAY_EVENT)
                {
                    NPackage7DayDlg.sm_Instance.SetSelectFx(m_PosFx.transform.position);
                }

                if (m_NetAttendenceInfo.TodayRewarded == false)
                {
                    if (m_BtnGet != null)
                    {
                        m_BtnGet.gameObject.SetActive(true);
                    }

                    if (m_ObjPos != null)
                    {
                        m_ObjPos.transform.localPosition = m_GetPos;
                    }
                }
                else
                {
                    if (m_ObjComplete != null)
                    {
                        m_ObjComplete.SetActive(true);
                    }
                }
            }
            else if (stepData.m_Day < m_NetAttendenceInfo.Day)
            {
                foreach (NetAttendenceCheckInfo data in NUserInstance.sm_Instance.m_AttendenceCheckList)
                {
                    if (AttendanceIndex == data.AttendenceIndex)
                    {
                        SetComplete(false);
                        if (stepData.m_Day == data.Day)
                        {
                            SetComplete(true);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Handles only steps up to the user's current day. A check-list entry for this index with the
    /// same day marks the slot complete. Example: with Day 4, Attendence 3, TodayRewarded false and
    /// no entry for day 3, step 3 gets the highlight and the get button. Steps 1 and 2 are marked
    /// complete if listed, and steps 5 to 7 stay reset.
    /// </summary>
    private void UpdateRewardRuby(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData)
    {
        m_NetAttendenceInfo = NUserInstance.sm_Instance.FindAttendenceInfo(AttendanceIndex);

        if (m_NetAttendenceInfo != null)
        {
            if (stepData.m_Day <= m_NetAttendenceInfo.Day)
            {
                bool isCheck = false;
                foreach (NetAttendenceCheckInfo data in NUserInstance.sm_Instance.m_AttendenceCheckList)
                {
                    if (AttendanceIndex == data.AttendenceIndex)
                    {
                        isCheck = false;
                        if (stepData.m_Day == data.Day)
                        {
                            isCheck = true;
                            SetComplete(true);
                            break;
                        }
                    }
                }

                // The highlight follows the attendance count, not Day, so it can sit on a
                // different step than the current day.
                if (stepData.m_Day == m_NetAttendenceInfo.Attendence)
                {
                    if (m_PosFx != null)
                    {
                        NPackage7DayDlg.sm_Instance.SetSelectFx(m_PosFx.transform.position);
                    }
                }

                if (isCheck == false && stepData.m_Day == m_NetAttendenceInfo.Attendence && m_NetAttendenceInfo.TodayRewarded == false)
                {
                    if (m_BtnGet != null)
                    {
                        m_BtnGet.gameObject.SetActive(true);
                    }

                    if (m_ObjPos != null)
                    {
                        m_ObjPos.transform.localPosition = m_GetPos;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Markers and button are hidden first, so a reused slot drops its old state. The position is
    /// then reset before UpdateRewardRuby may move it to the get position. A null step leaves
    /// everything hidden.
    /// </summary>
    public void UpdateGui(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData)
    {
        if (m_ObjComplete != null)
        {
            m_ObjComplete.SetActive(false);
        }
        if (m_ObjFail != null)
        {
            m_ObjFail.SetActive(false);
        }

        if (m_BtnGet != null)
        {
            m_BtnGet.gameObject.SetActive(false);
        }

        if (stepData == null)
        {
            return;
        }

        if (m_ObjPos != null)
        {
            m_ObjPos.transform.localPosition = m_DefaultPos;
        }

        // Other attendance indices get only the reward widgets, with no status marking.
        if ((uint)AttendanceIndex == NShopPackageInven.ATTENDENCE_7DAY_EVENT)
        {
            UpdateRewardRuby(AttendanceIndex, stepData);
        }

        // Every card widget is hidden before filling. Item widgets are not hidden here; each one
        // is reassigned or cleared per reward.
        foreach (NUpdateCardInstInfo card in m_RewardCardList)
        {
            if (card == null)
            {
                continue;
            }

            card.gameObject.SetActive(false);
        }

        NRewardData rewardData = stepData.m_RewardData;
        if (rewardData != null)
        {
            for (int iter = 0; iter < rewardData.m_Rewards.Count; iter++)
            {
                NRewardData.NRewardBase reward = rewardData.m_Rewards[iter];

                NCardData repoCard = null;
                NItemData repoItem = null;
                int count = 0;

                // Wealth data for the reward's store is the default. Item and card stores then
                // replace or add their first entry. The count is the reward's minimum count.
                repoItem = NConstants.GetWealthData(reward.Reposit);
                count = reward.GetCount(NRewardData.NRewardBase.CountType.Min);

                switch (reward.Reposit)
                {
                    case NRewardReposit.ItemInven:
                        NItemData[] tempitem = reward.GetItems();
                        if (tempitem != null && tempitem.Length > 0)
                        {
                            // Only the first item of a multi-item reward is displayed.
                            repoItem = tempitem[0];
                        }
                        break;
                    case NRewardReposit.CardInven:
                        NCardData[] tempcard = reward.GetCards();
                        if (tempcard != null && tempcard.Length > 0)
                        {
                            repoCard = tempcard[0];
                        }
                        break;

                    case NRewardReposit.GoldInven:
                    case NRewardReposit.RubyInven:
                    case NRewardReposit.FlagInven:
                    case NRewardReposit.CrystalInven:
                    case NRewardReposit.DiamondInven:
                    case NRewardReposit.HonorInven:
                    case NRewardReposit.LightKeyInven:
                    case NRewardReposit.ScalesInven:
                    case NRewardReposit.SealInven:
                    case NRewardReposit.TrophyInven:
                        repoItem = NConstants.GetWealthData(reward.Reposit);
                        break;
                }

                NUpdateCardInstInfo cardUI = null;
                NUpdateItemInfo itemUI = null;

                if (iter < m_RewardCardList.Count)
                {
                    cardUI = m_RewardCardList[iter];
                }

                if (iter < m_RewardItemList.Count)
                {
                    itemUI = m_RewardItemList[iter];
                }

                // Item data is checked before card data. When it is set, the card widget at this
                // position is cleared and disabled instead.
                if (repoItem != null)
                {
                    if (cardUI != null)
                    {
                        cardUI.InitCardInfo();
                        cardUI.enabled = false;
                    }
                    if (itemUI != null)
                    {
                        NItemInstance inst = new NItemInstance(repoItem);
                        inst.m_ItemCount = count;

                        // Currency-like types print as a count, and lottery types and None print
                        // as name only. Any other type uses IsCountItem to choose.
                        switch (inst.GetItemType())
                        {
                            case NItemType.Crystal:
                            case NItemType.Flag:
                            case NItemType.Gold:
                            case NItemType.Ruby:
                            case NItemType.Diamond:
                            case NItemType.Honor:
                            case NItemType.Scales:
                                {
                                    // AC - 100 처럼 출력되도록 수정
                                    itemUI.m_NameType = NUpdateItemInfo.NamePrintType.Count;
                                }
                                break;

                            case NItemType.HighCardLottery:
                            case NItemType.HighItemLottery:
                            case NItemType.NorCardLottery:
                            case NItemType.NorItemLottery:
                            case NItemType.ChoiceItemLottery:
                            case NItemType.ChoiceCardLottery:
                            case NItemType.PeriodChoiceCardLottery:
                            case NItemType.AttendChoiceCardLottery:
                            case NItemType.PeriodChoiceItemLottery:
                            case NItemType.PeriodCardLottery:
                            case NItemType.PeriodItemLottery:
                            case NItemType.None:
                                {
                                    // 이름으로 출력되도록 수정
                                    itemUI.m_NameType = NUpdateItemInfo.NamePrintType.NameOnly;
                                }
                                break;

                            default:
                                {
                                    itemUI.m_NameType = inst.IsCountItem() ? NUpdateItemInfo.NamePrintType.Count : NUpdateItemInfo.NamePrintType.NameOnly;
                                }
                                break;
                        }

                        itemUI.gameObject.SetActive(true);
                        itemUI.enabled = true;
                        itemUI.Item_Inst = inst;
                    }
                }
                else if (repoCard != null)
                {
                    if (itemUI != null)
                    {
                        itemUI.InitItemInfo();
                        itemUI.enabled = false;
                    }
                    if (cardUI != null)
                    {
                        cardUI.gameObject.SetActive(true);
                        cardUI.enabled = true;
                        cardUI.Card_Data = repoCard;
                    }
                }
                else
                {
                    // When neither item nor card data is found, both widgets at this position are
                    // cleared and disabled.
                    if (itemUI != null)
                    {
                        itemUI.InitItemInfo();
                        itemUI.enabled = false;
                    }
                    if (cardUI != null)
                    {
                        cardUI.InitCardInfo();
                        cardUI.enabled = false;
                    }
                }
            }
        }

        if (m_Grid != null)
        {
            // Reposition lays the grid out now, and repositionNow also asks the grid to do it
            // again on its next update.
            m_Grid.repositionNow = true;
            m_Grid.Reposition();
        }
    }

    /// <summary>
    /// The coroutine runs on this component, so destroying the slot stops it.
    /// </summary>
    public void OnClick_Get()
    {
        if (m_NetAttendenceInfo != null)
            StartCoroutine(NSession.sm_Session.Process_AttendenceCheck(m_NetAttendenceInfo.AttendenceIndex));
    }
}

/*
 * Shows one day of an attendance package: a day label, reward icons and the same three-way claim
 * control used by the achievement rows. UpdateGui with arguments stores the day's step data,
 * product and attendance index, builds the icons, and then runs UpdateRewardRuby. UpdateRewardRuby
 * reads the user's attendance info and check list to choose Take_Not, Take_End or Take. The
 * parameterless UpdateGui reruns that check from the stored values. Init is an achievement-based
 * path that clears the icons and sets the claim state from the adventure package on the root.
 * OnClick_Get starts the session's attendance check coroutine for the info found by the last state
 * check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NPackageAttendanceConditionGui : MonoBehaviour
{
    public UILabel m_TxName;
    public GameObject m_ObjGet;
    public GameObject m_ObjGetDisable;
    public UILabel m_TxGetComplete;
    public UIGrid m_GridReward;
    public NPackageRewardGui m_rewardGuiPrefab;

    private NAchieveData m_ArchiveData;
    private int m_Index;
    /// <summary>
    /// m_AttendanceIndex and m_AttendanceStepData are stored by UpdateGui(uint, ...) so that the
    /// parameterless UpdateGui can recompute the claim state later.
    /// </summary>
    private uint m_AttendanceIndex;
    private NAttendanceData.NAttendanceStepData m_AttendanceStepData;
    /// <summary>
    /// Set on every UpdateRewardRuby call; while it is null, OnClick_Get does nothing.
    /// </summary>
    private NetAttendenceInfo m_NetAttendenceInfo;
    private NProductData m_ProductData;
    private List<NPackageRewardGui> m_rewardList = new List<NPackageRewardGui>();

    void Awake()
    {
    }

    private void UpdateRewardRuby(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData)
    {
        // Take_Not is kept when there is no attendance info or when this step's day is later than
        // the info's Day.
        SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_Not);

        m_NetAttendenceInfo = NUserInstance.sm_Instance.FindAttendenceInfo(AttendanceIndex);
        // For example, with Day 3, the steps for days 1 to 3 go on to the checks below, and day 4
        // stays Take_Not.
        if (m_NetAttendenceInfo != null && stepData.m_Day <= m_NetAttendenceInfo.Day)
        {
            bool atttendanceCheck = false;

            // 7일 완료 보너스를 구매했다면 모두 받을 수 있도록 되어 있어야 함
            bool isBought7Day = false;
            // When IsEnableBuyAttendence7DayRuby returns true for this product, the check-list
            // scan is skipped, so this method sets no Take_End.
            if (NShopPackageInven.sm_Instance != null && m_ProductData != null)
            {
                isBought7Day = NShopPackageInven.sm_Instance.IsEnableBuyAttendence7DayRuby(m_ProductData.m_ProductIndex);
            }

            if (!isBought7Day)
            {
                // A check entry with the same attendance index and this step's day marks the day
                // as already claimed: Take_End is set and the scan stops.
                foreach (NetAttendenceCheckInfo netInfo in NUserInstance.sm_Instance.m_AttendenceCheckList)
                {
                    if (AttendanceIndex == netInfo.AttendenceIndex)
                    {
                        atttendanceCheck = false;
                        if (stepData.m_Day == netInfo.Day)
                        {
                            // 이미 받은 일일 보상
                            atttendanceCheck = true;
                            SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_End);
                            break;
                        }
                    }
                }
            }

            // Take requires that no claimed entry was found, that this step's day equals the
            // info's Attendence value and that TodayRewarded is false. For example, Attendence 2
            // with no reward today enables only the day-2 row.
            if (!atttendanceCheck && stepData.m_Day == m_NetAttendenceInfo.Attendence && m_NetAttendenceInfo.TodayRewarded == false)
            {
                // 받을 수 있는 상태
                SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take);
            }
        }
    }

	public	void	UpdateGui()
	{
        if (m_AttendanceStepData != null)
        {
            UpdateRewardRuby(m_AttendanceIndex, m_AttendanceStepData);
        }	
	}

    public void UpdateGui(uint AttendanceIndex, NAttendanceData.NAttendanceStepData stepData, NProductData productData)
    {
        // m_Index holds the step's day number.
        m_Index = stepData.m_Day;
        m_AttendanceIndex = AttendanceIndex;
        m_AttendanceStepData = stepData;
        m_ProductData = productData;

        if (m_TxName != null)
        {
            m_TxName.text = string.Format(NUtil.Localize("Event_Package_Day_Count"), m_AttendanceStepData.m_Day);
        }

        NRewardData n_RewardData = stepData.m_RewardData;
        // This path adds icons without first destroying earlier ones; m_rewardList is cleared only
        // in Init.
        if (n_RewardData != null)
        {
            UpdateReward(n_RewardData);
        }
        
        m_GridReward.repositionNow = true;
        m_GridReward.Reposition();

        // The claim state is set after the grid layout, from the same step data just stored.
        UpdateRewardRuby(AttendanceIndex, stepData);
    }

    /// <summary>
    /// Follows the same steps as the achievement row's Init: it destroys spawned icons, builds
    /// icons from reward index 0, and takes the claim state from the root's adventure package index
    /// and the achievement instance.
    /// </summary>
    public void Init(NAchieveData archiveData)
    {
        if (m_rewardGuiPrefab != null)
        {
            m_rewardGuiPrefab.gameObject.SetActive(false);
        }

        for (int i = 0; i < m_rewardList.Count; i++)
        {
            NPackageRewardGui rewardGui = m_rewardList[i];
            if (rewardGui != null)
            {
                GameObject.Destroy(rewardGui.gameObject);
            }
        }
        m_rewardList.Clear();

        if (archiveData == null)
            return;

        m_ArchiveData = archiveData;

        NRewardData n_RewardData = archiveData.GetRewardData(0);
        if (n_RewardData != null)
        {
            UpdateReward(n_RewardData);
        }

        m_GridReward.repositionNow = true;
        m_GridReward.Reposition();

        m_TxName.text = string.Empty;

        if (m_ObjGet != null)
        {
            m_ObjGet.SetActive(true);
        }

        if (m_ObjGetDisable != null)
        {
            m_ObjGetDisable.SetActive(false);
        }

        if (m_TxGetComplete != null)
        {
            m_TxGetComplete.gameObject.SetActive(false);
        }

        SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_Not);

        // Needs NPackageAdvantureGui to have registered itself on the root beforehand.
        int packageIndex = NSceneShopPackageRootGui.sm_Instance.PackageAdvantureGui.Index;
        NetCashProductInfo netInfo = NShopInven.sm_Instance.FindCashProductInfo(packageIndex);
        if (netInfo != null)
        {
            NAchieveInven.AchieveInstance achieveInstance = NAchieveInven.sm_Instance.FindAchieveInstances(m_ArchiveData.m_AchieveDataIndex);
            if (achieveInstance != null)
            {
                if (achieveInstance.State == NAchieveState.Complete)
                {
                    SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take);
                }
                else if (achieveInstance.State == NAchieveState.Rewarded)
                {
                    SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_End);
                }
            }
        }
        else
        {
            SetGetButtonState((int)NUiCommon.EProductTakeButtonState.Take_Not);
        }
    }

    /// <summary>
    /// Hides all three visuals, then Take shows m_ObjGet, Take_Not shows m_ObjGetDisable, and any
    /// other value shows the completion label.
    /// </summary>
    void SetGetButtonState(int state)
    {
        if (m_ObjGet != null)
        {
            m_ObjGet.SetActive(false);
        }

        if (m_ObjGetDisable != null)
        {
            m_ObjGetDisable.SetActive(false);
        }

        if (m_TxGetComplete != null)
        {
            m_TxGetComplete.gameObject.SetActive(false);
        }

        switch ((NUiCommon.EProductTakeButtonState)state)
        {
            case NUiCommon.EProductTakeButtonState.Take:
                {
                    if (m_ObjGet != null)
                        m_ObjGet.SetActive(true);
                }
                break;

            case NUiCommon.EProductTakeButtonState.Take_Not:
                {
                    if (m_ObjGetDisable != null)
                        m_ObjGetDisable.SetActive(true);
                }
                break;

            default:
                {
                    if (m_TxGetComplete != null)
                        m_TxGetComplete.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// A positive representative index gives one icon for the whole reward. Otherwise there is one
    /// icon per m_Rewards entry, e.g. two entries give two clones.
    /// </summary>
    void UpdateReward(NRewardData rewardData)
    {
        if (rewardData != null)
        {
            NItemData representativeItemData = null;
            NRewardData.NRewardBase rewardUnit = null;


            if (rewardData.m_RepresentativeItemIndex > 0 && NDataManager.sm_Instance != null)
            {
                representativeItemData = NDataManager.sm_Instance.FindItemData(rewardData.m_RepresentativeItemIndex);

                // The representative item stands for the whole reward in one icon.
                GameObject rewardGuiObj = NGuiBase.AddChild(m_GridReward.gameObject, m_rewardGuiPrefab.gameObject, false);
                if (rewardGuiObj != null)
                {
                    rewardGuiObj.SetActive(true);
                    NPackageRewardGui rewardGui = rewardGuiObj.GetComponent<NPackageRewardGui>();
                    if (rewardGui != null)
                    {
                        rewardGui.Init(rewardData);
                        m_rewardList.Add(rewardGui);
                    }
                }
            }
            else
            {
                for (int i = 0; i < rewardData.m_Rewards.Count; i++)
                {
                    rewardUnit = rewardData.m_Rewards[i];

					GameObject rewardGuiObj = NGuiBase.AddChild(m_GridReward.gameObject, m_rewardGuiPrefab.gameObject, false);
                    if (rewardGuiObj != null)
                    {
                        rewardGuiObj.SetActive(true);
                        NPackageRewardGui rewardGui = rewardGuiObj.GetComponent<NPackageRewardGui>();
                        if (rewardGui != null)
                        {
                            rewardGui.Init(rewardUnit);
                            m_rewardList.Add(rewardGui);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the attendance info found by the last UpdateRewardRuby call; the visuals are not
    /// changed here.
    /// </summary>
    public void OnClick_Get()
    {
        if (m_NetAttendenceInfo != null)
        {
            StartCoroutine(NSession.sm_Session.Process_AttendenceCheck(m_NetAttendenceInfo.AttendenceIndex));
        }
    }
}
